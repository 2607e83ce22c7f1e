// The level's menu (options, hide HUD, map) and the cheat keys G and N.
using Xunit;

/// <summary>
/// Checks the in-level menu and the G and N cheat keys by driving a level scene through host
/// commands. Each test starts through Begin with the bomb help marked seen, and reads the HUD
/// labels and object positions by path.
/// </summary>
public class LevelMenuTests : LevelPlayTest
{
    [Fact]
    public void TheMenuOpensTheOptionsHidesTheHudAndGoesToTheMapSaving()
    {
        Begin(2, false, p => p.PlayerHelp.Bomb = true);
        Do("click Level/hud_upright/btMenu", "wait 1");
        Assert.True(Active("formMenu"));
        Do("click formMenu/btClose", "wait 0.5");
        Assert.False(Active("formMenu"));
        int gold = Main.main.player.SaveData.Gold;
        Do("click Level/hud_upright/btMoreGold", "wait 0.1");
        // Pressing btMoreGold here adds 100 even in a build that is not a debug build.
        Assert.Equal((gold + 100).ToString(), Text("Level/hud_upright/labelGold"));

        Do("click Level/hud_upright/btMenu", "wait 1", "click formMenu/btOptions", "wait 1.5");
        Assert.True(Active("Main/formOptions(Clone)"));
        Do("click Main/formOptions(Clone)/btOk", "wait 1");
        Assert.False(Active("Main/formOptions(Clone)"));

        Do("click formMenu/btHideHud", "wait 2.5");
        Assert.False(Active("formMenu"));
        Assert.Equal(660, Find("Level/hud_up").transform.position.y, 1);        // up and out of the 720 high screen
        Assert.Equal(-960, Find("Level/hud_lower").transform.position.y, 1);    // the booster bar down and out
        Assert.Equal(-940, Find("Level/hud_lowerleft").transform.position.x, 1);
        Assert.Equal(-870, Find("CardBoard/Deck").transform.position.y, 1);

        // Leaving through the menu's Map button still saves the level as played.
        Assert.Contains("scene map", Do("click Level/hud_upright/btMenu", "wait 1", "click formMenu/btMap", "wait 3"));
        Assert.True(Saved().playerList[0].SaveData.Level(2).Played);
    }

    /// <summary>
    /// The rows cover neither switch, cheats alone, and debug alone; only the first must leave gold
    /// and the round unchanged.
    /// </summary>
    [Theory]
    [InlineData(false, false, false)]
    [InlineData(false, true, true)]
    [InlineData(true, false, true)]
    public void GAddsGoldAndNClearsTheTableOnlyWithCheatsOrADebugBuild(bool debug, bool cheats, bool works)
    {
        PlayerSaveData player = Begin(2, debug, p => p.PlayerHelp.Bomb = true);
        // Using |= only turns cheat mode on; it never clears a value the configuration already
        // had.
        Main.main.MainConfig.CheatMode |= cheats;
        int gold = player.Gold;
        Do("key G");
        Do("wait 0.1");
        Assert.Equal(works, player.Gold > gold);
        // The label must follow the gold whether or not G added any.
        Assert.Equal(player.Gold.ToString(), Text("Level/hud_upright/labelGold"));

        Do("key N");
        Do("wait 0.1");
        // When N is refused, the table stays on round 1.
        Assert.Equal(works ? "Round 2/3" : "Round 1/3", Text("Level/hud_up/labelRound"));
        Assert.Equal(works ? 7 : 9, CardBoard.instance.Mesa.Count); // round b's table, or still round a's
    }
}
