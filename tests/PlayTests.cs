// Playing a level (table and deck, the match rule, score, mistakes, combos, rounds, stars, End Turn).
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using Xunit;

// The level scene (or the editor's, whose Test leads to it) for a player on a level who has seen every help (the
// helps are SpecialCardTests'); the cards are random, so a test reads them and sets the open card's number (the game's own
// object) where a rule needs one.
public abstract class LevelTest : GameTest
{
    protected static CardBoard Board { get { return CardBoard.instance; } }
    /// <summary>
    /// The open card is the top of DeckVirado, the one a table card is matched against.
    /// </summary>
    protected static Card Open { get { return CardBoard.instance.CartaDeckVirado(); } }

    protected string Play(int level, bool debug = false, System.Action<PlayerSaveData> set = null, string scene = "level")
    {
        SaveData save = Save("Ana");
        PlayerSaveData data = save.playerList[0].SaveData;
        data.ActiveLevel = level;
        // Every help is marked as seen, so no help form covers the table.
        foreach (FieldInfo help in typeof(PlayerHelp).GetFields())
            help.SetValue(data.PlayerHelp, true);
        if (set != null)
            set(data);
        // The changes come after Save wrote the file, so it is written again before Start reads
        // it.
        File.WriteAllText(Path.Combine(Data, "save.sav"), JsonConvert.SerializeObject(save));
        return Start(scene, debug);
    }

    // The uncovered face-up plain cards of the table, left to right.
    protected static Card[] Free()
    {
        return Board.Mesa.Where(c => c.Info.CardType == CardType.Card && !c.ComCartaEmCima && c.Info.Flipped)
            .OrderBy(c => c.transform.position.x).ToArray();
    }

    // 0 is King, 14 is Ace.
    protected static int Wrap(int number)
    {
        // Keeps numbers in 1..13 for inputs down to -12: Wrap(0) = 12 % 13 + 1 = 13, Wrap(14) = 26
        // % 13 + 1 = 1.
        return (number + 12) % 13 + 1;
    }

    // Makes the card that number, in a suit no other table card of that number has (names stay unique).
    protected static void Make(Card card, int number)
    {
        // Picks the first suit, 0 to 3, that no other table card of that number uses. First throws
        // if all four are taken.
        card.CardNaipe = (Naipe)Enumerable.Range(0, 4).First(n => !Board.Mesa.Any(c => c != card && c.CardNumber == number && (int)c.CardNaipe == n));
        card.CardNumber = number;
    }

    protected string Click(Card card)
    {
        return Do("click CardBoard/Mesa/" + card.name, "wait 0");
    }

    // Plays the card: the open card becomes one below it first.
    protected string Match(Card card)
    {
        // The open card is set one below the table card, wrapping, so an Ace makes it Wrap(0) =
        // 13.
        Open.CardNumber = Wrap(card.CardNumber - 1);
        return Click(card);
    }

    // Clicks the card as a mistake: the open card becomes two below it first.
    protected string Miss(Card card)
    {
        // The open card is set to the table card's number plus two, e.g. 12 gives Wrap(14) = 1. A
        // gap of two never matches, even across the wrap.
        Open.CardNumber = Wrap(card.CardNumber + 2);
        return Click(card);
    }

    protected string ClickDeck()
    {
        // The last card of Deck is its top, the only one clicked here.
        return Do("click CardBoard/Deck/" + Board.Deck.Last().name, "wait 0");
    }

    // The debug build's N clears the table and the next round loads.
    protected string NextRound(float wait = 3)
    {
        // Invariant culture keeps "2.5" from becoming "2,5" on locales with a comma decimal.
        return Do("key N", "wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected static bool Active(string path)
    {
        GameObject go = Find(path);
        // Find returns null for a missing path; that counts as inactive.
        return go != null && go.activeInHierarchy;
    }

    protected static string Text(string path)
    {
        return Find<TextMeshPro>(path).text;
    }
}

public class PlayTests : LevelTest
{
    [Fact]
    public void CardsFlyInAMatchScoresThroughTheFlyingTextAndUncoversAWrongCardShakes()
    {
        Play(2);
        // Before any wait, every table card sits at the deal point, ready to fly to its place.
        Assert.All(Board.Mesa, c => Assert.Equal(new Vector2(-550, -270), (Vector2)c.transform.position));
        Do("wait 3");
        Assert.Equal("24", Text("TotalCardsDeck"));
        Assert.Single(Board.DeckVirado);
        // Exactly the uncovered cards end up face up.
        Assert.All(Board.Mesa, c => Assert.Equal(!c.ComCartaEmCima, c.Info.Flipped));
        Card[] free = Free();
        // The under card is covered by the two leftmost free cards; it flips only once both are
        // played.
        Card left = free[0], next = free[1], under = Board.Mesa.Single(c => c.transform.position == new Vector3(-150, 150, -1));
        Assert.Equal(new Vector3(-200, 90, -2), left.transform.position);
        Assert.False(under.Info.Flipped);

        Assert.Contains("sound match1", Match(left));
        Assert.Same(left, Open);
        Assert.Equal("100", Find("PoolLevel").GetComponentsInChildren<ScoreBonusText>().Single().text.text);
        Match(next);
        Do("wait 2.5"); // before the bonus of the task this completes
        // The second match scores 100 plus 10 for the one card of the combo before it: 100 + 110 =
        // 210.
        Assert.Equal("210", Text("ScoreLabel"));
        Assert.True(under.Info.Flipped && !under.ComCartaEmCima);

        Card wrong = Free().Last();
        // A miss counts a mistake and shakes the card, and the card stays on the table.
        Assert.Contains("sound sfx_wrongcard", Miss(wrong));
        Assert.Equal(1, Board.Stats.Mistakes);
        Assert.True(DG.Tweening.DOTween.IsTweening(wrong.transform));
        Assert.Contains(wrong, Board.Mesa);

        Card top = Board.Deck.Last();
        // The top deck card becomes the open card. The count drops only after its move ends.
        Assert.Contains("sound flip+place", ClickDeck());
        Assert.Same(top, Open);
        Do("wait 0.5");
        Assert.Equal("23", Text("TotalCardsDeck"));
    }

    // The open card's number (0 for a Joker) against the table card's: one above or below, Ace and King wrap.
    [Theory]
    [InlineData(13, 1, true)]
    [InlineData(1, 13, true)]
    [InlineData(5, 6, true)]
    [InlineData(7, 6, true)]
    [InlineData(8, 6, false)]
    [InlineData(0, 9, true)]
    public void ATableCardMatchesOneAboveOrBelowAndAJokerMatchesAll(int open, int table, bool matches)
    {
        Play(2);
        Do("wait 3");
        Card card = Free()[0];
        Make(card, table);
        if (open == 0)
        {
            // A Joker needs its sprite redrawn after the type changes.
            Open.Info.CardType = CardType.Joker;
            Open.AdjustCardSprite();
        }
        else
            Open.CardNumber = open;
        Click(card);
        Assert.Equal(matches, Open == card);
        Assert.Equal(matches ? 0 : 1, Board.Stats.Mistakes);
    }

    [Theory]
    [InlineData(20, 290)]
    public void AMatchScores100Plus10ForEachCardOfTheComboBeforeIt(int combo, int points)
    {
        Play(2);
        Do("wait 3");
        // The preset combo makes this match the combo-th card: 100 + 10 × 19 = 290.
        Board.Stats.CardsCombo = combo - 1;
        Match(Free()[0]);
        Do("wait 3");
        Assert.Equal(points, Board.Stats.Score);
        Assert.Equal(combo, Board.Stats.CardsCombo);
    }

    [Theory]
    [InlineData(15, 0)]
    [InlineData(16, 1)]
    [InlineData(20, 2)]
    [InlineData(25, 3)]
    public void ALongComboAddsBonusCardsWhenTheDeckIsClicked(int combo, int bonus)
    {
        Play(2);
        Do("wait 3");
        // Combos up to 15 add nothing, 16 adds 1, 20 adds 2 and 25 adds 3. The deck click spends
        // one card and resets the combo.
        Board.Stats.CardsCombo = combo;
        ClickDeck();
        Do("wait 3");
        Assert.Equal(24 - 1 + bonus, Board.Deck.Count);
        Assert.Equal((24 - 1 + bonus).ToString(), Text("TotalCardsDeck"));
        Assert.Equal(0, Board.Stats.CardsCombo);
    }

    [Fact]
    public void EachLevelOfTheMapLoadsItsConfigAndFirstRound()
    {
        Play(1);
        for (int level = 1; level <= 100; level++)
        {
            // Load returns false for a level it cannot load, and each level must also name an
            // existing background prefab.
            Assert.True(Board.Load(level), "level " + level);
            Assert.Equal(level, Board.Config.Level);
            Assert.Equal(Board.Config.Levels[0].Cards, Board.Mesa.Count(c => c.Info.CardType == CardType.Card));
            Assert.NotNull(Resources.Load("Prefabs/Backgrounds/bk" + Board.Background));
        }
    }

    [Fact]
    public void ClearingTheTableLoadsTheNextRoundWithItsBonusCards()
    {
        // Debug mode is what lets key N clear the table.
        Play(2, true);
        Do("wait 3");
        Assert.Equal("Round 1/3", Text("labelRound"));
        NextRound();
        Assert.Equal("Round 2/3", Text("labelRound"));
        // Round 2 adds 3 bonus cards to the deck, and round 3 adds 2 more.
        Assert.Equal(24 + 3, Board.Deck.Count);
        Assert.Equal(7, Board.Mesa.Count);
        NextRound();
        Assert.Equal("Round 3/3", Text("labelRound"));
        Assert.Equal(24 + 3 + 2, Board.Deck.Count);
    }

    // A level from the editor's folder may have rounds up to f: clearing round f ends the level.
    [Fact]
    public void ClearingRoundFEndsTheLevel()
    {
        string levels = Path.Combine(Data, "levels");
        Directory.CreateDirectory(levels);
        // "" is the first round and b to f the next five; all six copy level 005.
        foreach (string round in new[] { "", "b", "c", "d", "e", "f" })
            File.WriteAllBytes(Path.Combine(levels, "011" + round + ".txt"), Resources.Load<TextAsset>("Levels/005").bytes);
        Play(11, true, null, "editor");
        Assert.Contains("scene level", Do("click Load", "wait 0.5", "click 011", "wait 0.5", "click Test", "wait 4"));
        // Five N presses step from round 1 to round f.
        for (int round = 1; round < 6; round++)
            NextRound(4);
        Assert.Equal("f", Board.SubLevel);

        NextRound(1);
        Assert.True(Board.Stats.LevelCompleted);
    }

    [Fact]
    public void StarsFillAtTheLevelsScoresAndPayGold()
    {
        Play(2);
        Do("wait 3");
        // The score is set directly, one above the two-star mark; no card is played.
        Board.Stats.Score = Board.Config.Score2Star + 1;
        Do("wait 4");
        Assert.Equal("skull_star.enable", Find<tk2dSprite>("Level/hud_up/ScoreCombo/Star1").CurrentSprite.name);
        Assert.Equal("skull_star.enable", Find<tk2dSprite>("Level/hud_up/ScoreCombo/Star2").CurrentSprite.name);
        Assert.Equal("skull_star.disable", Find<tk2dSprite>("Level/hud_up/ScoreCombo/Star3").CurrentSprite.name);
        Assert.Equal(2, Board.Stats.TotalStars);
        Assert.Equal(200, Main.main.player.SaveData.Gold);
    }

    // A level's first table: a deck of 25 beside it and no card twice on the table.
    [Fact]
    public void ATableLoadsWithADeckOf25AndUniqueCards()
    {
        Play(1);
        Assert.Equal(25, Board.Deck.Count);
        Card[] plain = Board.Mesa.Where(c => c.Info.CardType == CardType.Card).ToArray();
        // Suits are 0 to 3, so number × 10 + suit gives each card its own key, e.g. 12 of suit 3
        // gives 123.
        Assert.Equal(plain.Length, plain.Select(c => c.CardNumber * 10 + (int)c.CardNaipe).Distinct().Count());
    }

    // The runs that tasks count, after each card of the sequence (number and suit, C D H S).
    [Theory]
    [InlineData("CardsInARow", "5C 9H 2S", 3)]
    [InlineData("CardsInARowAscending", "QC KD AH 2S 4S", 0)]
    [InlineData("CardsInARowAscending", "QC KD AH 2S", 3)]
    [InlineData("CardsInARowDescending", "2C AD KH 5S 4S", 1)]
    [InlineData("ClubsInaRow", "5C 6C 7H 8C", 1)]
    [InlineData("NoClubsInaRow", "5C 6D 7H 8S", 3)]
    [InlineData("RedCardsInaRow", "5D 6H 7H", 3)]
    [InlineData("BlackCardsInaRow", "5D 6S 7C", 2)]
    [InlineData("FacedCardsInaRow", "JD QS 10C KH", 1)]
    [InlineData("NoFacedCardsInaRow", "JD 10S AC 9H", 3)]
    [InlineData("AlterningColorsInaRow", "5C 6D 7S 8S", 0)]
    [InlineData("AlterningColorsInaRow", "5C 6D 7S 8H", 3)]
    public void PlayedCardsCountTheRuns(string run, string cards, int count)
    {
        // A fresh statistics object, with cards that belong to no board.
        CoardBoardStatistics stats = new CoardBoardStatistics();
        foreach (string name in cards.Split(' '))
        {
            Card card = new GameObject(name).AddComponent<Card>();
            string number = name.Substring(0, name.Length - 1);
            card.Info.CardNumber = number == "A" ? 1 : number == "J" ? 11 : number == "Q" ? 12 : number == "K" ? 13 : int.Parse(number);
            // Suit index follows "CDHS": C 0, D 1, H 2, S 3.
            card.Info.CardNaipe = (Naipe)"CDHS".IndexOf(name[name.Length - 1]);
            stats.SetLastCard(card);
        }
        // The run is read as a public int field named by the row.
        Assert.Equal(count, (int)typeof(CoardBoardStatistics).GetField(run).GetValue(stats));
    }
}
