/*
 * Starts the game from its first scene and checks that it passes through the musicsfx, splash and
 * mainmenu scenes and greets the saved player, and that a save.sav cut off partway still loads its
 * settings and the one player written in full.
 */
using System.IO;
using Newtonsoft.Json;
using TMPro;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstSceneReachesTheMainMenuWithTheSavedPlayer()
    {
        Save("Ana");
        string said = Start() + Do("wait 20");
        Assert.Contains("scene musicsfx", said);
        Assert.Contains("scene splash", said);
        Assert.Contains("scene mainmenu", said);
        Assert.Equal("Welcome, Ana!", Find<TextMeshPro>("edWelcome").text);
        Assert.NotNull(Find("Cursor(Clone)"));
    }

    [Fact]
    public void ACutSaveStartsWithTheSettingsAndPlayersItHolds()
    {
        SaveData save = Save("Ana", "Bob");
        save.MusicVolume = 0.3f;
        save.ActivePlayerIndex = 1;
        string json = JsonConvert.SerializeObject(save);
        // The text stops 20 characters after the first "Bob", which leaves the second player's
        // entry incomplete.
        File.WriteAllText(Path.Combine(Data, "save.sav"), json.Substring(0, json.IndexOf("Bob") + 20)); // a write cut short

        string said = Start() + Do("wait 20");
        Assert.Contains("scene mainmenu", said);
        Assert.Equal("Welcome, Ana!", Find<TextMeshPro>("edWelcome").text);
        Assert.Equal(0.3f, Main.main.SaveData.MusicVolume);
        Assert.Single(Main.main.SaveData.playerList);
    }
}
