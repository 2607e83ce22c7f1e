// save.sav holds the settings and every player's progress; Main.Save and losing focus write it; a restart reads it.
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class SavingTests : GameTest
{
    [Fact]
    public void SettingsAndProgressSavedAreReadBackAtTheNextStart()
    {
        Save("Ana", "Bob");
        Start("mainmenu");
        // The options form lowers the music one step, changes the card back and closes with btOk;
        // after the restart these show up as a music volume of 0.6 and card deck 2.
        Do("wait 4", "click btOptions", "wait 1", "click btMusicDown", "click btCardBack", "click Main/formOptions(Clone)/btOk", "wait 1");
        // The active player's data is changed in memory here, and nothing reaches the file until
        // the focus loss below.
        PlayerSaveData ana = Main.main.player.SaveData;
        ana.Gold = 750;
        ana.Boosters.JokerUnlocked = true;
        ana.Boosters.Joker = 2;
        ana.Level(1).Locked = false;
        ana.Level(1).Completed = true;
        ana.Level(1).Stars = 3;
        ana.ActiveLevel = 2;
        ana.BookItems[0].QtdeFound = 3;
        ana.PlayerDialog.Dialogs.Add("dialog1");
        Do("focus off");

        Start();
        Do("wait 20");
        Assert.Equal("Welcome, Ana!", Find<TextMeshPro>("edWelcome").text);
        // The volume is a float, so it is compared to three decimal places.
        Assert.Equal(0.6f, Main.main.SaveData.MusicVolume, 3);
        Assert.Equal(2, Main.main.SaveData.CardDeck);
        Assert.Equal(2, Main.main.SaveData.playerList.Count);
        PlayerSaveData read = Main.main.player.SaveData;
        Assert.Equal(750, read.Gold);
        Assert.True(read.Boosters.JokerUnlocked);
        Assert.Equal(2, read.Boosters.Joker);
        Assert.True(read.Level(1).Completed && !read.Level(1).Locked);
        Assert.Equal(3, read.Level(1).Stars);
        Assert.Equal(2, read.ActiveLevel);
        Assert.Equal(3, read.BookItems[0].QtdeFound);
        Assert.Equal(new[] { "dialog1" }, read.PlayerDialog.Dialogs);
    }

    /// <summary>
    /// The first row is a player with focus on, which must leave the file unwritten; the second is
    /// no player with focus off, which must write it.
    /// </summary>
    [Theory]
    [InlineData(true, true, false)]
    [InlineData(false, false, true)]
    public void OnlyLosingFocusWritesTheSave(bool players, bool focus, bool written)
    {
        if (players)
            Save("Ana");
        Start("mainmenu");
        Do("wait 1");
        if (players)
            Main.main.player.SaveData.Gold = 123;
        Do(focus ? "focus on" : "focus off");

        string file = Path.Combine(Data, "save.sav");
        Assert.Equal(players || written, File.Exists(file)); // the settings are written before any player exists
        // With a player the file exists either way, so only the gold read back by Saved tells the
        // rows apart: 123 after a focus loss, 0 after focus on.
        if (players)
            Assert.Equal(written ? 123 : 0, Saved().playerList[0].SaveData.Gold);
    }
}
