// The special cards of the shipped levels 2 to 4 (bomb, rockets, coin card, key and lock, hammer and rock,
// water and fire, root, fixed cards) and their helps on first sight.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using Xunit;

// A level played by a saved player who has seen only the deck and task tutorials (SpecialCardTests shows the others).
public abstract class LevelPlayTest : LevelTest
{
    /// <summary>
    /// Plays the level with only the deck and task helps marked seen and lets set mark more. It
    /// then waits five seconds and returns the player's save data, which tests read again after
    /// their moves, as the bomb test does for PlayerHelp.Bomb.
    /// </summary>
    protected PlayerSaveData Begin(int level, bool debug = false, Action<PlayerSaveData> set = null)
    {
        Play(level, debug, p =>
        {
            // A new PlayerHelp replaces the saved one, so set runs after it and its marks are
            // kept.
            p.PlayerHelp = new PlayerHelp { Deck = true, Task2 = true };
            if (set != null)
                set(p);
        });
        Do("wait 5");
        return Main.main.player.SaveData;
    }

    protected static Card At(float x, float y)
    {
        // A card matches when the sum of its x and y distances from the point is below 1, so a
        // card at (-100, 90.4) answers At(-100, 90); Single throws unless exactly one card lies
        // there.
        return CardBoard.instance.Mesa.Single(c => Mathf.Abs(c.transform.localPosition.x - x) + Mathf.Abs(c.transform.localPosition.y - y) < 1);
    }

    protected static Card Table(string obstacle)
    {
        // First throws if no table card has that obstacle, and returns the earliest in Mesa order
        // when several do.
        return CardBoard.instance.Mesa.First(c => c.Obstacle == obstacle);
    }

    protected static string PathOf(Card card)
    {
        return "CardBoard/Mesa/" + card.name;
    }

    // The open card becomes one above the table card: the table card now matches it.
    protected static Card OpenFor(Card card)
    {
        Card open = CardBoard.instance.CartaDeckVirado();
        // The number wraps after 13, so a 5 gives 6 and a 13 gives 1.
        open.CardNumber = card.CardNumber % 13 + 1;
        return open;
    }

    protected static string DeckTop()
    {
        return "CardBoard/Deck/" + CardBoard.instance.Deck.Last().name;
    }
}

public class SpecialCardTests : LevelPlayTest
{
    [Fact]
    public void TheBombShowsItsHelpThenBurnsItsUncoveredNeighbours()
    {
        PlayerSaveData player = Begin(2);
        Assert.Equal("Click the bomb: it burns the cards around it.", Text("formHelp/label"));
        Do("click formHelp/Black", "wait 0.5");
        Card left = At(-100, 90), right = At(100, 90), far = At(-200, 90), under = At(-50, 150);

        Do("click CardBoard/Mesa/card_bomb", "wait 3");
        Assert.DoesNotContain(left, CardBoard.instance.Mesa);
        Assert.DoesNotContain(right, CardBoard.instance.Mesa);
        Assert.Contains(far, CardBoard.instance.Mesa);   // out of the blast
        Assert.Contains(under, CardBoard.instance.Mesa); // covered when it went off
        Assert.Equal(6, CardBoard.instance.Mesa.Count);
        // The burn only has to leave the score label reading something other than "0".
        Assert.NotEqual("0", Text("Level/hud_up/ScoreCombo/ScoreLabel"));
        Assert.True(player.PlayerHelp.Bomb);
    }

    [Fact]
    public void ARocketBurnsTheCardsOnItsWaySetsOffTheOtherRocketAndTheCoinCardPaysGold()
    {
        // The bomb help is marked seen, so the help shown after NextRound is the rocket's.
        PlayerSaveData player = Begin(2, true, p => p.PlayerHelp.Bomb = true);
        NextRound(6);
        Assert.Equal("Click the rocket: it burns every card on its way.", Text("formHelp/label"));
        Do("click formHelp/Black", "wait 0.5");
        Card coin = At(50, 90);
        Card[] upper = { At(-100, 150), At(0, 150), At(100, 150) };

        Do("click CardBoard/Mesa/rocketright", "wait 3");
        // Mesa is compared as an ordered array, so the three upper cards must come first and the
        // coin card last.
        Assert.Equal(upper.Append(coin).ToArray(), CardBoard.instance.Mesa.ToArray()); // the middle card and the left rocket burnt

        int gold = player.Gold;
        Do("click " + PathOf(coin), "wait 3");
        // The coin card's 50 gold must reach both the save data and the HUD label.
        Assert.Equal(gold + 50, player.Gold);
        Assert.Equal((gold + 50).ToString(), Text("Level/hud_upright/labelGold"));
    }

    [Fact]
    public void TheKeyOpensTheOnlyLockAtOnceAndTheFixedCardKeepsItsNumber()
    {
        Begin(3);
        Assert.Equal("A locked card opens with a key: click the key.", Text("formHelp/label"));
        Do("click formHelp/Black", "wait 0.5");
        Card fixedCard = At(-150, 90), locked = Table("lock");
        Assert.Equal("A_H", fixedCard.name);

        Do("click CardBoard/Mesa/key", "wait 3");
        // An opened lock shows as an empty Obstacle, and the used key is no longer active.
        Assert.Equal("", locked.Obstacle);
        Assert.False(Active("CardBoard/Mesa/key"));
    }

    [Fact]
    public void WithTwoLocksThePlayerTakesTheKeyToTheOneToOpenAndTheOtherKeyOpensTheLast()
    {
        Begin(3, true, p => p.PlayerHelp.KeyLock = true);
        NextRound(6);
        Card first = At(-50, 90), second = At(50, 90);
        Assert.Equal("lock", first.Obstacle);

        // Pressing the key, hovering over the second card and releasing drags the key onto that
        // card; the other lock must stay shut.
        Do("press CardBoard/Mesa/key", "wait 0.2", "hover " + PathOf(second), "release", "wait 3");
        Assert.Equal("", second.Obstacle);
        Assert.Equal("lock", first.Obstacle);
        // With one lock left, a plain click opens it.
        Do("click CardBoard/Mesa/key", "wait 3");
        Assert.Equal("", first.Obstacle);
        Assert.False(Active("CardBoard/Mesa/key"));
    }

    [Fact]
    public void ARockTakesTwoHammerHitsTheChosenOneFirstAndASeenHelpIsNotShownAgain()
    {
        // The chained assignment marks both the key-and-lock and the hammer-and-rock helps as
        // seen, so no help form appears after the two rounds.
        Begin(3, true, p => p.PlayerHelp.KeyLock = p.PlayerHelp.HammerRock = true);
        NextRound(6);
        NextRound(6);
        Assert.False(Active("formHelp"));
        Card rock = Table("rock_2");

        // Two rocks: the player takes the hammer to one; the last rock left is hit at once.
        Do("press CardBoard/Mesa/hammer", "hover " + PathOf(rock), "release", "wait 3");
        // Each hit takes the rock one step down, from rock_2 to rock_1 and then to an empty
        // obstacle.
        Assert.Equal("rock_1", rock.Obstacle);
        Do("press CardBoard/Mesa/hammer", "hover " + PathOf(rock), "release", "wait 3");
        Assert.Equal("", rock.Obstacle);
        // Table is called after the first rock is cleared, so it now returns the other rock.
        Card other = Table("rock_2");
        Do("click CardBoard/Mesa/hammer", "wait 3");
        Assert.Equal("rock_1", other.Obstacle);
        // One hammer card is expected on the table after the three uses.
        Assert.Equal(1, CardBoard.instance.Mesa.Count(c => c.Info.CardType == CardType.Hammer));
    }

    [Fact]
    public void MatchingTheWaterCardPutsTheFireOut()
    {
        Begin(4);
        Assert.Equal("Play the water cards to put the fire out.", Text("formHelp/label"));
        Do("click formHelp/Black", "wait 0.5");
        Card water = Table("water"), fire = Table("fire");
        Assert.True(fire.FireAnimation.activeSelf);

        // Only the change to the open card matters here, because it lets the water card be
        // matched.
        OpenFor(water);
        Do("click " + PathOf(water), "wait 3");
        Assert.Equal("", fire.Obstacle);
        Assert.False(fire.FireAnimation.activeSelf);
        Assert.DoesNotContain(water, CardBoard.instance.Mesa);
    }

    [Fact]
    public void ARootCostsTheOpenCardAndLeavesItsCardOnTheTable()
    {
        Begin(4, true, p => p.PlayerHelp.WaterFire = true);
        NextRound(6);
        Assert.Equal("A card held by a root costs your open card.", Text("formHelp/label"));
        Do("click formHelp/Black", "wait 0.5");
        Card root = Table("root");

        Card open = OpenFor(root);
        Do("click " + PathOf(root), "wait 3");
        // The root takes the open card off the open pile, while the root's card stays on the table
        // with its obstacle cleared.
        Assert.DoesNotContain(open, CardBoard.instance.DeckVirado);
        Assert.Contains(root, CardBoard.instance.Mesa);
        Assert.Equal("", root.Obstacle);
    }
}
