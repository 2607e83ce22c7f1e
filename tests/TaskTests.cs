// The level's tasks on the task board (texts counting, completion with jingle and bonus, failing, no mistakes).
using System.Linq;
using System.Reflection;
using Xunit;

public class TaskTests : LevelTest
{
    /// <summary>
    /// Returns the task texts in BoardTasksList order, so the asserts can pick a task by its index.
    /// </summary>
    static string[] Labels()
    {
        return BoardTasks.instance.BoardTasksList.Select(t => t.label.text).ToArray();
    }

    [Fact]
    public void TasksShowOnTheBoardCountUpAndCompleteWithAJingleAndABonus()
    {
        Play(2);
        Do("wait 3");
        Assert.Equal(new[]
        {
            "Play 3 cards in a row (0/3)", "Play 1 cards in ascending order in a row (0/1)",
            "Play 1 cards in descending order in a row (0/1)", "Score at least 500 points (0)", "Clear all the cards of the table",
        }, Labels());
        Assert.Equal("Cards in a row: 0/3", BoardTasks.instance.labelTop.text);

        Card[] free = Free();
        // The first match counts 1 of 3 in a row without a jingle; the second also brings the
        // ascending task to 1/1, which plays the jingle.
        Assert.DoesNotContain("Jingle", Match(free[0]));
        Do("wait 0.1");
        Assert.Equal("Play 3 cards in a row (1/3)", Labels()[0]);
        Assert.Contains("sound Objective Completed Jingle", Match(free[1]));
        Do("wait 0.1");
        // An underlined label marks a completed task, and the last test checks for the same "<u>"
        // prefix.
        Assert.Equal("<u>Play 1 cards in ascending order in a row (1/1)</u>", Labels()[1]);
        Assert.True(Active("Level/hud_upleft/BoardTasks/Glow"));
        Do("wait 4");
        // 100 + 110 + 600 makes 810, the figure the score task shows once the score passes 500.
        Assert.Equal(100 + 110 + 600, Board.Stats.Score);
        Assert.Equal("<u>Score at least 500 points (810)</u>", Labels()[3]);
    }

    [Fact]
    public void AMistakeUnderNoMistakesShowsTheMistakeFormOnceAndTheUnfinishedTaskFailsTheLevel()
    {
        Play(1);
        // A no-mistakes task is added to the board before the first move.
        BoardTask.NewTask(TaskType.NoMistakes);
        Do("wait 3");
        Miss(Free()[0]);
        Do("wait 0.1");
        Assert.True(Active("formMistake"));
        Do("wait 1", "click formMistake/btClose", "wait 1");
        Assert.False(Active("formMistake"));
        Miss(Free()[0]); // a second mistake: the count must not come back to "none"
        Do("wait 0.1");
        Assert.False(Active("formMistake"));

        // Runs up to 60 turns of half a second, each matching the first free card if there is one,
        // until either end form shows.
        for (int i = 0; i < 60 && !Active("formLevelFailed") && !Active("formLevelCompleted"); i++)
        {
            Card[] free = Free();
            if (free.Length > 0)
                Match(free[0]);
            Do("wait 0.5");
        }
        Assert.Empty(Board.Mesa);
        // The table is cleared through the last round, yet the unfinished no-mistakes task must
        // fail the level and keep the completed form hidden.
        Assert.Equal("d", Board.SubLevel); // after round c
        Assert.True(Active("formLevelFailed"));
        Assert.False(Active("formLevelCompleted"));
    }

    // Each kind against its goal in the level's config: one short, then reached (true where the goal is a flag).
    [Theory]
    [InlineData(TaskType.ClearAllCards, "ClearAllCards", "LevelCompleted")]
    [InlineData(TaskType.CardsInaRow, "CardsInARow", "CardsInARow")]
    [InlineData(TaskType.CardsInaRowAscending, "CardsInARowAscending", "CardsInARowAscending")]
    [InlineData(TaskType.CardsInaRowDescending, "CardsInARowDescending", "CardsInARowDescending")]
    [InlineData(TaskType.ClubsInaRow, "ClubsInaRow", "ClubsInaRow")]
    [InlineData(TaskType.HeartsInaRow, "HeartsInaRow", "HeartsInaRow")]
    [InlineData(TaskType.SpadesInaRow, "SpadesInaRow", "SpadesInaRow")]
    [InlineData(TaskType.DiamondsInaRow, "DiamondsInaRow", "DiamondsInaRow")]
    [InlineData(TaskType.BlackCardsInaRow, "BlackCardsInaRow", "BlackCardsInaRow")]
    [InlineData(TaskType.RedCardsInaRow, "RedCardsInaRow", "RedCardsInaRow")]
    [InlineData(TaskType.NoMistakes, "NoErrors", "NoMistakes")]
    [InlineData(TaskType.NoClubs, "NoClubsInaRow", "NoClubsInaRow")]
    [InlineData(TaskType.NoHearts, "NoHeartsInaRow", "NoHeartsInaRow")]
    [InlineData(TaskType.NoSpades, "NoSpadesInaRow", "NoSpadesInaRow")]
    [InlineData(TaskType.NoDiamonds, "NoDiamondsInaRow", "NoDiamondsInaRow")]
    [InlineData(TaskType.NoFacedCards, "NoFacedCardsInaRow", "NoFacedCardsInaRow")]
    [InlineData(TaskType.FacedCards, "FacedCardsInaRow", "FacedCardsInaRow")]
    [InlineData(TaskType.MinPoints, "MinScore", "Score")]
    [InlineData(TaskType.AlternatingColors, "AlterningColorsInaRow", "AlterningColorsInaRow")]
    public void EachTaskKindCompletesWhenItsCountReachesTheGoal(TaskType kind, string goal, string count)
    {
        // Level 1 supplies the board whose task goals and statistics are set by reflection below.
        Play(1);
        // Fields are found by name, the goal on CardBoardTasks and the count on
        // CoardBoardStatistics; row names differ from the kind's where the fields do, as
        // NoMistakes uses NoErrors and NoMistakes. A name that is not found gives null, and the
        // next line then throws.
        FieldInfo goalField = typeof(CardBoardTasks).GetField(goal), countField = typeof(CoardBoardStatistics).GetField(count);
        bool flag = goalField.FieldType == typeof(bool);
        // Flag goals are set to true and number goals to 2, boxed as an int.
        goalField.SetValue(Board.Config.Tasks, flag ? (object)true : 2);
        BoardTask.NewTask(kind);
        // The new task is taken as the last one in the list.
        BoardTask task = BoardTasks.instance.BoardTasksList.Last();
        // This puts the count one short of the goal: false for a flag, 1 for a number.
        countField.SetValue(Board.Stats, flag ? (object)false : 1);
        // After a tenth of a second no jingle may sound, and the task stays open.
        Assert.DoesNotContain("Jingle", Do("wait 0.1"));
        Assert.False(task.Completed);
        // Reaching the goal, true or 2, must play the jingle within a tenth of a second and
        // underline the task's label.
        countField.SetValue(Board.Stats, flag ? (object)true : 2);
        Assert.Contains("sound Objective Completed Jingle", Do("wait 0.1"));
        Assert.StartsWith("<u>", task.label.text);
    }
}
