// Players, options, quit, credits, and Play from the main menu (intro the first time, then the map).
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the main menu and its forms through host commands and checks the scene, the live
/// Main.main.SaveData and the save file. Most tests write a save first, so the menu opens with
/// players. The first test starts with none, so the game opens the create-player form by itself.
/// </summary>
public class MenuTests : GameTest
{
    static string Text(string path)
    {
        return Find<TextMeshPro>(path).text;
    }

    [Fact]
    public void FirstRunCreatesTheTypedPlayerWelcomesAndSavesIt()
    {
        Start();
        // On a first run with no save, the create-player form is up after this wait.
        Do("wait 17");
        Assert.True(Find("formCreatePlayer").activeSelf);

        // "type" enters the text into the focused name field.
        Do("type Ana", "wait 0");
        Assert.Equal("Ana", Text("formCreatePlayer/labelName"));
        Do("click formCreatePlayer/btOk", "wait 1");

        Assert.False(Find("formCreatePlayer").activeSelf);
        Assert.Equal("Welcome, Ana!", Text("edWelcome"));
        Assert.Equal("Ana", Saved().playerList.Single().SaveData.Name);
    }

    [Theory]
    [InlineData("", "Type a name for the player.")]
    [InlineData("Ana", "There is already a player with this name.")]
    public void RefusedNameShowsTheErrorAndAddsNoPlayer(string name, string error)
    {
        Save("Ana");
        Start("mainmenu");
        // With an empty name, the command is "type " followed by nothing, so no text is entered.
        Do("wait 4", "click btPlayers", "wait 1", "click btNew", "wait 1", "type " + name, "click formCreatePlayer/btOk", "wait 1");

        Assert.Equal(error, Text("formError/label"));
        Assert.True(Find("formCreatePlayer").activeSelf);
        // The in-memory list is checked, since a refused name must not be added even before
        // saving.
        Assert.Single(Main.main.SaveData.playerList);
    }

    [Fact]
    public void PlayersListSelectsAndDeletesOnlyAfterConfirmation()
    {
        Save("Ana", "Bob");
        Start("mainmenu");
        // Player2 is Bob, the second name in the save.
        Do("wait 4", "click btPlayers", "wait 1", "click Player2", "click formPlayers/btOk", "wait 1");
        Assert.Equal("Welcome, Bob!", Text("edWelcome"));

        Do("click btPlayers", "wait 1", "click Player1", "click btDelete", "wait 1");
        Assert.Equal("Delete the player Ana?", Text("deleteplayertext"));
        Do("click btNo", "wait 1");
        Assert.Equal(2, Main.main.SaveData.playerList.Count);

        Do("click btDelete", "wait 1", "click btYes", "wait 1");
        Assert.Equal("Bob", Saved().playerList.Single().SaveData.Name);
        // After the deletion Bob moves up to the first slot. The second slot's collider is off, so
        // the host ignores clicks on it.
        Assert.Equal("Bob", Text("formPlayers/Player1"));
        Assert.Contains("Player2 collider off: ignored", Do("click Player2"));
    }

    [Theory]
    [InlineData(5, "btNew", "formCreatePlayer")]
    [InlineData(1, "btDelete", "dialogDeletePlayer")]
    public void NoSixthPlayerAndNeverTheLastDeleted(int players, string button, string form)
    {
        // With five players btNew is disabled, and with one player btDelete is disabled.
        Save(Enumerable.Range(1, players).Select(i => "P" + i).ToArray());
        Start("mainmenu");
        Do("wait 4", "click btPlayers", "wait 1");

        Assert.Contains(button + " disabled: ignored", Do("click " + button, "wait 1"));
        Assert.False(Find(form).activeSelf);
        Assert.Equal(players, Main.main.SaveData.playerList.Count);
    }

    [Fact]
    public void OptionsChangeTheSettingsCancelRestoresOkSaves()
    {
        Save("Ana");
        Start("mainmenu");
        Do("wait 4", "click btOptions", "wait 1",
           "click btFullScreen", "click btMusicDown", "click btSfxUp", "click btCustomCursor", "click btCardBack", "wait 0");

        Assert.False(Screen.fullScreen);
        // Each volume click moves 10 points: music goes from 70% down to 60% and effects from 70%
        // up to 80%.
        Assert.Equal("60%", Text("labelMusicVolume"));
        Assert.Equal("80%", Text("labelSfxVolume"));
        Assert.Null(Find("Cursor(Clone)"));
        Assert.Equal("backcard02", Find<tk2dSprite>("CardBack").CurrentSprite.name);

        // Cancel restores every setting: full screen, both volumes at 0.7, the custom cursor and
        // deck 1.
        Do("click btCancel", "wait 1");
        Assert.True(Screen.fullScreen);
        Assert.Equal(0.7f, Main.main.SaveData.MusicVolume, 3);
        Assert.Equal(0.7f, Main.main.SaveData.SfxVolume, 3);
        Assert.NotNull(Find("Cursor(Clone)"));
        Assert.Equal(1, Main.main.SaveData.CardDeck);

        Do("click btOptions", "wait 1", "click btMusicUp", "click Main/formOptions(Clone)/btOk", "wait 1");
        // One Music Up from 0.7, confirmed with Ok, writes 0.8 to the file.
        Assert.Equal(0.8f, Saved().MusicVolume, 3);
        Assert.Null(Find("formOptions(Clone)"));
    }

    [Fact]
    public void CardBackAndFrontRedrawTheCardsAndCancelPutsThemBack()
    {
        Save("Ana");
        Start("level");
        Do("wait 6", "click btMenu", "wait 1", "click btOptions", "wait 1", "click btCardBack", "click btCardFront");
        // Card.ListCards is cleared by Start, so it holds only this level's cards.
        Card[] cards = Card.ListCards.ToArray();
        Assert.NotEmpty(cards);
        Assert.All(cards, c => Assert.Equal("backcard02", c.backSprite.CurrentSprite.name));
        // Assert.Same checks that each card uses the very same sprite collection, not just an
        // equal one.
        Assert.All(cards, c => Assert.Same(Main.main.Card2, c.frontSprite.Collection));

        Do("click btCancel", "wait 1");
        Assert.All(cards, c => Assert.Equal("backcard01", c.backSprite.CurrentSprite.name));
        Assert.All(cards, c => Assert.Same(Main.main.Card1, c.frontSprite.Collection));
    }

    [Fact]
    public void ExtrasCloseAndQuitAsksAndEndsOnlyOnYes()
    {
        Save("Ana");
        Start("mainmenu");
        Do("wait 4", "click btExtras", "wait 1");
        Assert.True(Find("Main/formExtras(Clone)").activeSelf);
        Do("click Main/formExtras(Clone)/btClose", "wait 1");
        Assert.False(Find("Main/formExtras(Clone)").activeSelf);

        Do("click btQuit", "wait 1");
        Assert.True(Find("formQuitGame(Clone)").activeSelf);

        // No leaves the game running and destroys the quit dialog; only Yes sets Host.Finished.
        Do("click btNo", "wait 1");
        Assert.False(Host.Finished);
        Assert.Null(Find("formQuitGame(Clone)"));

        Do("click btQuit", "wait 1", "click btYes");
        Assert.True(Host.Finished);
    }

    [Theory]
    [InlineData("click LabelVersion")]
    [InlineData("wait 33")]
    public void CreditsShowTheVersionAndGoBackOnAClickOrAtTheEnd(string leave)
    {
        Save("Ana");
        Start("mainmenu");
        Assert.Contains("scene credits", Do("wait 4", "click btCredits", "wait 1"));
        Assert.Equal("Version 1.1", Text("LabelVersion"));

        // Both ways out, a click on the version label or waiting the credits out, return to the
        // main menu.
        Assert.Contains("scene mainmenu", Do(leave, "wait 1"));
    }

    [Theory]
    [InlineData("click btSkip")]
    [InlineData("wait 60")]
    public void FirstPlayShowsTheIntroThenTheMapAndLaterTheMapAtOnce(string leave)
    {
        Save("Ana");
        Start("mainmenu");
        Assert.Contains("scene intro", Do("wait 4", "click btPlay", "wait 2"));
        Assert.Contains("scene map", Do("wait 1", leave, "wait 1"));
        Assert.False(Saved().playerList[0].SaveData.NeedShowIntro);

        // After the intro has been seen once, going back and pressing Play again loads the map
        // without it.
        string said = Do("wait 4", "click btMenu", "wait 1", "click btBack", "wait 5", "click btPlay", "wait 2");
        Assert.DoesNotContain("scene intro", said);
        Assert.Equal("map", Application.loadedLevelName);
    }
}
