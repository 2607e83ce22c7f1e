// The level's end (completed form, progress recorded and saved, next level, ingredient; failed form).
using System.Linq;
using Xunit;

/// <summary>
/// Drives a level to its end through the example host, then checks the completed and failed forms
/// and what the save file holds afterward. Each test starts from LevelTest.Play with the save
/// adjusted by a callback, then issues host commands and reads both the printed output and the
/// scene objects. The completed cases start a debug build because Clear ends the rounds with the N
/// key.
/// </summary>
public class LevelEndTests : LevelTest
{
    /// <summary>
    /// Waits for the deal to settle, then clears the table three times with NextRound. It returns
    /// everything printed, so callers can look for sounds such as found_item.
    /// </summary>
    string Clear()
    {
        return Do("wait 3") + NextRound() + NextRound() + NextRound();
    }

    [Fact]
    public void CompletingShowsTheResultAndContinueRecordsUnlocksSavesAndReturnsToTheMap()
    {
        // UnlockedLevel is already 3, so completing level 3 should move both ActiveLevel and
        // UnlockedLevel on to 4.
        Play(3, true, p => p.UnlockedLevel = 3);
        Assert.Contains("sound found_item", Clear());
        Assert.Equal("object_01", Find<tk2dSprite>("Level/MapSprite/Sprite").CurrentSprite.name);
        Do("wait 9");
        Assert.True(Active("formLevelCompleted"));
        // The form's labels are compared with the live statistics before Continue, while the board
        // still exists.
        Assert.Equal(Board.Stats.Score.ToString(), Text("formLevelCompleted/labelScore"));
        Assert.Equal("0", Text("formLevelCompleted/labelCards"));
        Assert.Equal(Main.main.player.SaveData.Gold.ToString(), Text("formLevelCompleted/labelGold"));
        int stars = Board.Stats.TotalStars;
        Assert.True(stars > 0);

        // Continue writes the save and loads the map, so Saved() reads the file rather than
        // memory.
        Assert.Contains("scene map", Do("click btContinue", "wait 2"));
        PlayerSaveData saved = Saved().playerList[0].SaveData;
        LevelProgress done = saved.Level(3);
        Assert.True(done.Completed);
        Assert.Equal(stars, done.Stars);
        Assert.Equal(0, done.Cards);
        Assert.True(done.Time > 0);
        Assert.Equal(4, saved.ActiveLevel);
        Assert.Equal(4, saved.UnlockedLevel);
        Assert.False(saved.Level(4).Locked);
        Assert.True(saved.Level(4).NeedShowUnlockedAnimation);
        Assert.Contains("Level3_object_01", saved.LevelItemsFound);
    }

    [Fact]
    public void ReplayingALevelFindsItsIngredientNoMoreAndUnlocksNothingAgain()
    {
        // Level 4 is already unlocked, level 5 is reached and the ingredient is already found, so
        // nothing should move forward or be added.
        Play(3, true, p =>
        {
            p.UnlockedLevel = 5;
            p.Level(4).Locked = false;
            p.LevelItemsFound.Add("Level3_object_01");
        });
        Assert.DoesNotContain("found_item", Clear() + Do("wait 5"));
        Do("click btContinue", "wait 2");
        PlayerSaveData saved = Saved().playerList[0].SaveData;
        Assert.Equal(4, saved.ActiveLevel);
        Assert.Equal(5, saved.UnlockedLevel);
        Assert.False(saved.Level(4).NeedShowUnlockedAnimation);
        // The Single overload with a value requires exactly one matching entry, so the ingredient
        // is not recorded twice.
        Assert.Single(saved.LevelItemsFound, "Level3_object_01");
    }

    [Theory]
    [InlineData("btRetry", "level")]
    [InlineData("btMap", "map")]
    public void AFailedLevelOffersRetryAndTheMap(string button, string scene)
    {
        Play(2);
        Do("wait 3");
        // Drawing the whole deck without matching leaves nothing to play, so End Turn fails the
        // level.
        while (Board.Deck.Count > 0)
            ClickDeck();
        Do("wait 1", "click btEndTurn", "wait 1");
        Assert.True(Active("formLevelFailed"));
        Assert.Contains("scene " + scene, Do("click formLevelFailed/" + button, "wait 2"));
        Assert.True(Saved().playerList[0].SaveData.Level(2).Played);
        // After Retry a fresh deal counts 25 again: the remaining deck plus the open card.
        if (scene == "level")
            Assert.Equal(25, Board.Deck.Count + Board.DeckVirado.Count);
    }
}
