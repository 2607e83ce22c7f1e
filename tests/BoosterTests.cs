// Wild cards unlock boosters; the eight boosters used and counted down; the buy form; the first mistake's offer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a level through Begin with a setup of the save data, drives it with Do's
/// scripted clicks and waits, and then checks the scene (texts, active objects, sprites) together
/// with the PlayerSaveData that Begin returned.
/// </summary>
public class BoosterTests : LevelPlayTest
{
    /// <summary>
    /// Path prefix of the booster bar: each booster's button is Bar plus its name, with ItemSprite
    /// and the count label Qtde/labelQtde under it.
    /// </summary>
    const string Bar = "Level/hud_lower/LevelBoosters/BoostersDialog/";
    /// <summary>
    /// The click that applies the chosen booster; the sword instead takes a click on its target
    /// card.
    /// </summary>
    const string Use = "click Level/hud_lower/LevelBoosters/BoosterUseInfo";

    // Level 2, its bomb help seen, every booster unlocked with one of each.
    PlayerSaveData PlayWithBoosters()
    {
        return Begin(2, false, p =>
        {
            // FirstMistake true is the state the first mistake's offer leaves behind (see the last
            // test), and after that state a mistake opens no formTryBooster.
            p.PlayerHelp.Bomb = p.PlayerHelp.FirstMistake = true;
            // Sets every public field of PlayerBoosters by its type: the bool fields get true and
            // all the others get the int 1.
            foreach (FieldInfo f in typeof(PlayerBoosters).GetFields())
                f.SetValue(p.Boosters, f.FieldType == typeof(bool) ? (object)true : 1);
        });
    }

    [Fact]
    public void AWildCardUnlocksItsBoosterWhichShufflesTheTableThenTheBuyFormOpens()
    {
        PlayerSaveData player = Begin(4, false, p => p.PlayerHelp.WaterFire = true);
        // Before the wild card is taken, the locked shuffle slot shows q_mark.
        Assert.Equal("q_mark", Find<tk2dSprite>(Bar + "shuffle/ItemSprite").CurrentSprite.name);
        // Taking the wild card from the table opens formNewBooster, which names the booster it
        // unlocks.
        Do("click CardBoard/Mesa/card_shuffle", "wait 1");
        Assert.Equal("Shuffle", Text("formNewBooster/labelBooster"));

        // Once the form is closed, the card has left the table and the slot shows the booster's
        // own sprite with a count of 1.
        Do("click formNewBooster/btClose", "wait 2");
        Assert.False(Active("formNewBooster"));
        Assert.False(Active("CardBoard/Mesa/card_shuffle"));
        Assert.Equal("shuffle", Find<tk2dSprite>(Bar + "shuffle/ItemSprite").CurrentSprite.name);
        Assert.Equal("1", Text(Bar + "shuffle/Qtde/labelQtde"));

        Do("click " + Bar + "shuffle", "wait 0.6");
        Assert.Equal("Click to shuffle the table.", Text("Level/hud_lower/LevelBoosters/BoosterUseInfo/BoosterUseInfoText"));
        Vector3[] places = CardBoard.instance.Mesa.Select(c => c.transform.position).ToArray();
        string[] before = CardBoard.instance.Mesa.Select(c => c.name).ToArray();
        Do(Use, "wait 3.5");
        // For each recorded place, finds the one card now within a distance of 1 (x plus y) of it.
        // Single fails when a place is empty or holds two cards, so the shuffle must keep every
        // place filled once.
        string[] after = places.Select(p => CardBoard.instance.Mesa.Single(c => Mathf.Abs(c.transform.position.x - p.x) + Mathf.Abs(c.transform.position.y - p.y) < 1).name).ToArray();
        // At least two places must hold a different card. A shuffle that moves anything swaps at
        // least two cards, and a shuffle that leaves every card where it was fails here.
        Assert.True(before.Zip(after, (b, a) => b != a).Count(changed => changed) >= 2);
        Assert.Equal("0", Text(Bar + "shuffle/Qtde/labelQtde"));
        Assert.Equal(0, player.Boosters.Shuffle);

        // With none of the booster left, a click on it opens the buy form instead, where one
        // shuffle costs 150.
        Do("click " + Bar + "shuffle", "wait 0.6");
        Assert.Equal("Shuffle", Text("formBuyBooster/BoosterTitle"));
        Assert.Equal("150", Text("formBuyBooster/btBuy1/SpriteCoin/labelPrice"));
    }

    [Fact]
    public void AWildCardOfAnUnlockedBoosterGoesStraightToTheBar()
    {
        PlayerSaveData player = Begin(4, false, p =>
        {
            p.PlayerHelp.WaterFire = p.Boosters.JokerUnlocked = true;
            p.Boosters.Joker = 2;
        });
        // The joker was already unlocked, so the wild card adds one to the 2 held and opens no
        // form.
        Do("click CardBoard/Mesa/card_joker", "wait 2");
        Assert.False(Active("formNewBooster"));
        Assert.Equal(3, player.Boosters.Joker);
        Assert.Equal("3", Text(Bar + "joker/Qtde/labelQtde"));
    }

    /// <summary>
    /// Seven boosters are tested here; the eighth, shuffle, is covered by the first test.
    /// </summary>
    [Theory]
    [InlineData("extracards")]
    [InlineData("extraslot")]
    [InlineData("joker")]
    [InlineData("undo")]
    [InlineData("crystalball")]
    [InlineData("sword")]
    [InlineData("cannon")]
    public void EachBoosterWorksAndIsCountedDown(string booster)
    {
        PlayWithBoosters();
        CardBoard board = CardBoard.instance;
        int deck = board.Deck.Count;
        Card open = board.CartaDeckVirado(), target = At(100, 90);
        // Undo needs a move to take back, so a deck flip is made first.
        if (booster == "undo")
            Do("click " + DeckTop(), "wait 1");

        Do("click " + Bar + booster, "wait 0.6");
        Do(booster == "sword" ? "click " + PathOf(target) : Use, "wait 5");
        switch (booster)
        {
            // Extra cards adds five cards to the deck.
            case "extracards": Assert.Equal(deck + 5, board.Deck.Count); break;
            case "extraslot": Assert.True(board.Deck2Unlocked && board.DeckVirado2.Count == 1); break;
            case "joker": Assert.Equal(CardType.Joker, board.CartaDeckVirado().Info.CardType); break;
            // Undo takes the flip back: the open card is again the only one on the pile, and the
            // deck has its count from before the flip.
            case "undo": Assert.Equal(new[] { open }, board.DeckVirado.ToArray()); Assert.Equal(deck, board.Deck.Count); break;
            case "crystalball": Assert.All(board.Mesa, c => Assert.True(c.Info.Flipped)); break;
            // Sword and cannon: each removes the target card from the table.
            default: Assert.DoesNotContain(target, board.Mesa); break;
        }
        Assert.Equal("0", Text(Bar + booster + "/Qtde/labelQtde"));
        Assert.False(LevelBoosters.instance.ActiveBooster);
    }

    // The cannon aims at level 2's four free cards in a shuffled order: a fair shuffle puts on average half of
    // their six pairs (3) out of table order, a sort by a random comparer keeps most of the table order (about 2.1).
    [Fact]
    public void TheCannonAimsAtTheFreeCardsInAShuffledOrder()
    {
        PlayWithBoosters();
        // A fixed seed makes the 100 aims and their mean the same on every run.
        UnityEngine.Random.seed = 22;
        List<Card> table = CardBoard.instance.Mesa;
        int times = 100, outOfOrder = 0;
        for (int i = 0; i < times; i++)
        {
            Do("click " + Bar + "cannon", "wait 0.6");
            Card[] aim = LevelBoosters.instance.CardsBoosterVaiAfetar.ToArray();
            Assert.Equal(4, aim.Length);
            // Counts the pairs whose order in the aim differs from their order on the table; four
            // cards give 6 pairs per round.
            for (int a = 0; a < aim.Length; a++)
                for (int b = a + 1; b < aim.Length; b++)
                    if (table.IndexOf(aim[a]) > table.IndexOf(aim[b]))
                        outOfOrder++;
            Do("click Level/hud_lower/LevelBoosters/BoosterInfo/btClose", "wait 0.6");
        }
        // The mean per round must lie between 2.6 and 3.4, which takes in the fair shuffle's 3 and
        // leaves out the biased sort's 2.1.
        Assert.InRange(outOfOrder / (double)times, 2.6, 3.4);
    }

    // Useless deck flips (no table card matches the open card) are counted against a list of four counts, three
    // once the extra slot is unlocked: unlocked on the fourth count, the deck still flips.
    [Fact]
    public void TheExtraSlotUnlockedOnTheFourthCountOfUselessFlipsLeavesTheDeckFlipping()
    {
        PlayWithBoosters();
        CardBoard board = CardBoard.instance;
        for (int i = 0; i < 3; i++) // the level's first flip took the first count; these take the second (two) and third
        {
            // Gives the open card the first number from 1 to 13 that no uncovered table card
            // neighbours. A difference of 12 counts as a neighbour, so ace and king meet. For
            // example, with free cards 5 and 9, the number is 1, since 4 and 8 are neither 1 nor
            // 12.
            board.CartaDeckVirado().CardNumber = Enumerable.Range(1, 13).First(n =>
                board.Mesa.All(c => c.ComCartaEmCima || Math.Abs(c.CardNumber - n) != 1 && Math.Abs(c.CardNumber - n) != 12));
            Do("click " + DeckTop(), "wait 1");
        }
        // None of these flips counts as a mistake.
        Assert.Equal(0, board.Stats.Mistakes);
        Do("click " + Bar + "extraslot", "wait 0.6", Use, "wait 3");
        int deck = board.Deck.Count;

        Do("click " + DeckTop(), "wait 1");
        // After the unlock, one flip takes two cards off the deck, and the second pile grows from
        // the one card the booster dealt to two.
        Assert.Equal(deck - 2, board.Deck.Count);
        Assert.Equal(2, board.DeckVirado2.Count);
    }

    /// <summary>
    /// Each row gives the gold before, the button, the number bought and the gold left. The prices
    /// follow from these: 150 for one, 280 for two, 650 for five. 600 gold is short of 650, so it
    /// buys nothing.
    /// </summary>
    [Theory]
    [InlineData(1000, "btBuy1", 1, 850)]
    [InlineData(1000, "btBuy2", 2, 720)]
    [InlineData(1000, "btBuy5", 5, 350)]
    [InlineData(600, "btBuy5", 0, 600)]
    public void TheBuyFormBuysWithGoldOrSaysThereIsNotEnough(int gold, string button, int bought, int left)
    {
        PlayerSaveData player = Begin(4, false, p =>
        {
            p.PlayerHelp.WaterFire = p.Boosters.ShuffleUnlocked = true;
            p.Gold = gold;
        });
        Do("click " + Bar + "shuffle", "wait 0.6", "click formBuyBooster/" + button, "wait 1");
        Assert.Equal(bought, player.Boosters.Shuffle);
        Assert.Equal(left.ToString(), Text("Level/hud_upright/labelGold"));
        Assert.Equal(bought.ToString(), Text(Bar + "shuffle/Qtde/labelQtde"));
        // The form stays open only when nothing was bought.
        Assert.Equal(bought == 0, Active("formBuyBooster"));
        // The not-enough-coins label is shown by a scale of one and hidden by a scale of zero.
        Assert.Equal(bought == 0 ? Vector3.one : Vector3.zero,
            Find("formBuyBooster/" + button + "/SpriteCoin/labelNotEnoughCoins").transform.localScale);
    }

    // The gold a purchase uses rises from the booster and fades; the popup comes back from the pool readable.
    [Fact]
    public void ASecondPurchaseShowsTheGoldItUsedAgain()
    {
        Begin(4, false, p =>
        {
            p.PlayerHelp.WaterFire = p.Boosters.ShuffleUnlocked = p.Boosters.JokerUnlocked = true;
            p.Gold = 1000;
        });
        // The wait lets the first purchase's gold popup run its course.
        Do("click " + Bar + "shuffle", "wait 0.6", "click formBuyBooster/btBuy1", "wait 3.5");
        Do("click " + Bar + "joker", "wait 0.6", "click formBuyBooster/btBuy1", "wait 1");
        GoldUse used = Assert.Single(Find("PoolLevel").GetComponentsInChildren<GoldUse>());
        // The popup shows the second purchase's 250 rather than the first's 150, at full alpha, so
        // a reused popup must have its text and fade reset.
        Assert.Equal("250", used.label.text);
        Assert.Equal(1f, used.label.color.a);
    }

    [Fact]
    public void TheFirstMistakeOffersTheUndoBoosterOnlyOnce()
    {
        PlayerSaveData player = Begin(2, false, p =>
        {
            p.PlayerHelp.Bomb = p.Boosters.UndoUnlocked = true;
            p.Boosters.Undo = 1;
        });
        Card playable = At(-200, 90);
        // With a playable table card left, flipping the deck counts as a mistake.
        OpenFor(playable);
        Do("click " + DeckTop(), "wait 2.5");
        Assert.Equal(1, CardBoard.instance.Stats.Mistakes);
        Assert.Equal("A mistake! The undo booster takes your last move back.", Text("formTryBooster/label"));
        // The offered undo booster is first in the bar's list.
        Assert.Same(LevelBooster.BoosterUndo, LevelBoosters.instance.Boosters[0]);
        Assert.True(player.PlayerHelp.FirstMistake);

        // Using the undo booster closes the offer.
        Do("click " + Bar + "undo", "wait 1");
        Assert.False(Active("formTryBooster"));
        Do("click Level/hud_lower/LevelBoosters/BoosterInfo/btClose", "wait 1");
        OpenFor(playable);
        Do("click " + DeckTop(), "wait 2.5");
        // The second mistake is counted, but no offer opens, because FirstMistake is already set.
        Assert.Equal(2, CardBoard.instance.Stats.Mistakes);
        Assert.False(Active("formTryBooster"));
    }
}
