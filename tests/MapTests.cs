// The map (stones, selecting and playing, story dialogs, the book, menu, the demo limit, the ending).
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the map scene: story dialogs, the recipe book, the level stones, the map menu, the
/// demo limit and the ending. Reach builds a player through the main menu. It loads a one-player
/// save and edits the live PlayerSaveData before Play, so the map reads those values. It returns
/// that same object so tests can watch the map change it. Other tests start from the save alone.
/// Text and Active look up scene objects by path, and Saved() rereads the file to confirm what was
/// written.
/// </summary>
public class MapTests : GameTest
{
    // The main menu's Play for a player who just unlocked `level` (the ones before completed with 3, 2, 1... stars)
    // and has seen the intro, the book's help and the dialogs given.
    PlayerSaveData Reach(int level, bool demo, params string[] dialogs)
    {
        Save("Ana");
        // Starting in the main menu with the demo flag lets a test compare demo and full builds.
        Start("mainmenu", false, demo);
        PlayerSaveData player = Main.main.player.SaveData;
        player.NeedShowIntro = false;
        player.PlayerHelp.Book = true;
        player.PlayerDialog.Dialogs.AddRange(dialogs);
        for (int n = 1; n < level; n++)
        {
            player.Level(n).Locked = false;
            player.Level(n).Completed = true;
            // Stars fall with the level number and never go below one: level 1 gets 3, level 2
            // gets 2, and level 3 and later get 1.
            player.Level(n).Stars = System.Math.Max(1, 4 - n);
        }
        player.Level(level).Locked = false;
        player.Level(level).NeedShowUnlockedAnimation = true; // as Player.NextLevel leaves it
        player.ActiveLevel = player.UnlockedLevel = level;
        // NeedShowIntro is false, so Play goes straight to the map instead of the intro.
        Assert.Contains("scene map", Do("wait 4", "click btPlay", "wait 1"));
        return player;
    }

    static string Text(string path)
    {
        // A path with no TextMeshPro makes Find<T> return null, and the test then fails with a
        // null reference rather than an assertion.
        return Find<TextMeshPro>(path).text;
    }

    static bool Active(string path)
    {
        GameObject go = Find(path);
        // A missing object counts as inactive instead of throwing. activeInHierarchy is also false
        // when any parent is inactive.
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void FirstVisitTellsTheStoryThenTheBookPagesAndItsFirstCloseUnlocksLevel1()
    {
        Save("Ana");
        Start("map");
        Do("wait 4");
        Assert.Equal("Lucia, my dear, the old recipe book is lost.", Text("MapDialog/label"));
        // Three OK clicks, with pauses between them, step through the opening story dialog.
        Do("click MapDialog/btOk", "wait 1.5", "click MapDialog/btOk", "wait 1.5", "click MapDialog/btOk", "wait 2");
        Assert.False(Active("MapDialog"));
        Assert.Equal("The book keeps the ingredients you find. Open it to see them.", Text("formMapHelp/label"));
        Assert.False(Active("Map/ScrollArea/Levels/Level1/labelButton"));
        // The host reports a click on a button scaled to zero as ignored.
        Assert.Contains("btPlay scaled to nothing: ignored", Do("click Map/btPlay", "wait 1")); // level 1 still locked

        Do("click btBook", "wait 1");
        Assert.Equal("Sugar", Text("formBook/Book/Page1/LeftPage/ingred_02/labelName"));
        Do("click btRight", "wait 0");
        Assert.True(Active("formBook/Book/Page2") && !Active("formBook/Book/Page1"));
        // The wait after the book's first close lets level 1's unlock play out.
        Do("click btLeft", "click btClose", "wait 7");

        Assert.True(Active("Map/ScrollArea/Levels/Level1/labelButton"));
        Assert.True(Active("Map/ScrollArea/Levels/Level1/Glow"));
        PlayerSaveData saved = Saved().playerList[0].SaveData;
        Assert.False(saved.Level(1).Locked);
        Assert.Contains("dialog1", saved.PlayerDialog.Dialogs);
        Assert.Contains("scene level", Do("click Level1", "wait 1"));
    }

    [Fact]
    public void StonesShowLockedUnlockedOnceAndStarsAndAClickSelectsASecondPlays()
    {
        PlayerSaveData player = Reach(3, false, "dialog1", "dialog2");
        string levels = "Map/ScrollArea/Levels/";
        Assert.False(Active(levels + "Level3/labelButton"));

        // The wait lets level 3's unlock animation run, after which its flag is cleared.
        Do("wait 8");
        Assert.Equal(new Vector2(83, 100), Find<tk2dSlicedSprite>(levels + "Level3/Lapide").dimensions);
        Assert.True(Active(levels + "Level3/labelButton") && Active(levels + "Level3/Glow"));
        Assert.False(player.Level(3).NeedShowUnlockedAnimation);
        Assert.False(Active(levels + "Level4/labelButton"));
        // The locked stone is shorter than the unlocked one: 56 high against 100.
        Assert.Equal(new Vector2(83, 56), Find<tk2dSlicedSprite>(levels + "Level4/Lapide").dimensions);
        // Level 1 was given 3 stars and level 2 only 2, so only level 1's third skull is lit.
        Assert.Equal("skull_star.enable", Find<tk2dSprite>(levels + "Level1/Caveira3").CurrentSprite.name);
        Assert.Equal("skull_star.disable", Find<tk2dSprite>(levels + "Level2/Caveira3").CurrentSprite.name);
        Assert.True(Active(levels + "Level2/LapideQuebrada") && !Active(levels + "Level2/Lapide"));

        // Clicking a locked stone leaves the active level as it was.
        Do("click Level4", "wait 0");
        Assert.Equal(3, player.ActiveLevel);
        // A first click on another stone only selects it; clicking the selected stone loads the
        // level.
        Assert.DoesNotContain("scene", Do("click Level1", "wait 1"));
        Assert.Equal(1, player.ActiveLevel);
        Assert.True(Active(levels + "Level1/Glow") && !Active(levels + "Level3/Glow"));
        Assert.Contains("scene level", Do("click Level1", "wait 1"));
    }

    [Fact]
    public void AnEmptyBookOpensOnOnePageThatTakesTheFirstItem()
    {
        Save("Ana");
        Start("mainmenu");
        PlayerSaveData player = Main.main.player.SaveData;
        player.NeedShowIntro = false;
        player.PlayerDialog.Dialogs.Add("dialog1");
        player.Level(1).Completed = true;
        player.Level(1).Locked = player.Level(2).Locked = false;
        player.ActiveLevel = player.UnlockedLevel = 2;
        player.BookItems.Clear(); // nothing in the book (as the editor's player starts)
        string said = Do("wait 4", "click btPlay", "wait 4");
        for (int i = 0; i < 6; i++)
            said += Do("click MapDialog/btOk", "wait 4"); // dialog2 puts object_01 in the book
        Assert.False(Active("MapDialog"));

        said += Do("click btBook", "wait 1");
        Assert.Single(Find<Book>("formBook/Book").Pages);
        Assert.True(Active("formBook/Book/Page1/LeftPage/object_01"));
        Assert.False(Active("btLeft") || Active("btRight"));
        Assert.DoesNotContain("Error", said);
    }

    [Theory]
    [InlineData(2, 6, "Thank you! I will keep it.")]
    [InlineData(4, 2, "A page of the recipe book!")]
    public void StoryDialogOfTheLevelShowsInOrderAndGivesItsItems(int level, int lines, string last)
    {
        // Level 4's dialog expects dialog2 to have been seen and object_01 to be in the book.
        PlayerSaveData player = Reach(level, false, level == 4 ? new[] { "dialog1", "dialog2" } : new[] { "dialog1" });
        if (level == 4)
            player.BookItems.Add(new BookItem("object_01", -1, false, 1)); // dialog2 put it in the book
        Do("wait 4");
        // The loop clicks lines − 1 times, so the last line is still showing.
        for (int i = 1; i < lines; i++)
            Do("wait 4", "click MapDialog/btOk", "wait 1");
        Assert.Equal(last, Text("MapDialog/label"));
        Do("click MapDialog/btOk", "wait 1");

        Assert.False(Active("MapDialog"));
        PlayerSaveData saved = Saved().playerList[0].SaveData;
        Assert.Contains("dialog" + level, saved.PlayerDialog.Dialogs);
        // level / 2 names the given item: level 2 gives object_01 and level 4 gives object_02.
        Assert.Contains(saved.BookItems, b => b.Name == "object_0" + level / 2 && b.QtdeFound == 0);
        if (level == 4)
            Assert.Contains(saved.BookItems, b => b.Name == "object_01" && b.QtdeFound == 1); // given to the baker
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DemoStopsPastLevel10(bool demo)
    {
        // Level 11 is past the demo's limit. Clicking Level1 then shows whether the map lets the
        // player go on.
        PlayerSaveData player = Reach(11, demo, "dialog1", "dialog2", "dialog4", "dialog7", "dialog11");
        Do("wait 9", "click Level1", "wait 0");

        Assert.Equal(demo, Active("formDemo"));
        Assert.Equal(demo ? 11 : 1, player.ActiveLevel);
        // In the demo, Play is scaled to zero so it cannot be clicked.
        Assert.Equal(demo ? Vector3.zero : Vector3.one, Find("Map/btPlay").transform.localScale);
        if (demo)
            Assert.Contains("scene credits", Do("click formDemo/btOk", "wait 2"));
    }

    [Fact]
    public void Level101DialogLeadsToTheEndingTheCreditsAndBackToTheMap()
    {
        PlayerSaveData player = Reach(101, false, "dialog1");
        // Three OK clicks and a long wait bring the dialog to its last line.
        Do("wait 8", "click MapDialog/btOk", "wait 1.5", "click MapDialog/btOk", "wait 1.5", "click MapDialog/btOk", "wait 10");
        Assert.Equal("Grandmother will be so happy!", Text("MapDialog/label"));

        Assert.Contains("scene ending", Do("click MapDialog/btOk", "wait 2"));
        Assert.True(player.Ending);
        // The ending sets the active level back to 1.
        Assert.Equal(1, player.ActiveLevel);
        Assert.Contains("scene credits", Do("wait 32"));
        // Credits reached after the ending return to the map, not the main menu.
        Assert.Contains("scene map", Do("click LabelVersion", "wait 2"));
        Assert.False(Active("btBook"));
    }

    [Fact]
    public void MapMenuOpensOptionsAndQuitAndGoesBackToTheMainMenu()
    {
        Reach(1, false, "dialog1");
        Do("wait 8", "click btMenu", "wait 1", "click formMenu/btOptions", "wait 1");
        Assert.True(Active("formOptions(Clone)"));
        // Cancel closes the options, and No then Resume close the quit dialog and the menu.
        Do("click btCancel", "wait 1", "click formMenu/btQuit", "wait 1");
        Assert.True(Active("formQuitGame(Clone)"));
        Do("click btNo", "wait 1", "click btResume", "wait 1");
        Assert.False(Active("formMenu"));

        Assert.Contains("scene mainmenu", Do("click btMenu", "wait 1", "click btBack", "wait 1"));
    }
}
