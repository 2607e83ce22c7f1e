/*
 * Drives the level editor through scripted presses, hovers and clicks, then checks the table, the
 * files saved under the levels and presets folders of Data, and the trips between the editor and
 * level scenes. Table turns the table into a list of strings, so a layout can be compared before
 * and after a save, a load or a test play. Place puts a deck card on the table as a drag does,
 * without the mouse. Later tests copy or reload levels through CardBoard.Load, which returns false
 * when a round has no file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
    string Levels(string file)
    {
        // Passing an empty file name gives the levels folder itself.
        return Path.Combine(Data, "levels", file);
    }

    // The cards on the table: position, rotation, obstacle, fixed.
    static List<string> Table()
    {
        // Each card becomes one string of position, z rotation, obstacle and fixed flag, so two
        // tables compare by value and in order.
        return CardBoard.instance.Mesa.Select(c => c.transform.localPosition + " " + c.transform.localEulerAngles.z + " " + c.Obstacle + " " + c.Info.FixedCard).ToList();
    }

    // A deck card put on the table at (x, y) as a drag does.
    static Card Place(string name, float x, float y)
    {
        Card card = Find<Card>(name);
        // A press followed by a release, then a position at z -1, the depth a dragged card gets
        // (A_C ends at (0, 0, -1) in the first test).
        card.CardDown();
        card.CardRelease();
        card.transform.localPosition = new Vector3(x, y, -1);
        return card;
    }

    [Fact]
    public void CardsDraggedToTheTableAreSavedWithTheirRoundsTestedInPlayAndBack()
    {
        Save("Ana");
        Start("mainmenu", true);
        Assert.Contains("scene editor", Do("wait 3.5", "click btLevelEditor", "wait 1"));
        Vector3 mouse = Find("MoveRight").transform.position; // (580, 215): off the grid
        // Drags A_C onto Table and 2_C onto MoveRight.
        Do("press A_C", "hover Table", "wait 0.1", "release", "press 2_C", "hover MoveRight", "wait 0.1", "release");
        Assert.Equal(new Vector3(0, 0, -1), Find("A_C").transform.position);
        Vector3 snapped = Find("2_C").transform.position;
        // The y value snaps to a multiple of 10 within 5 of the mouse (215 gives 210 or 220),
        // while x stays at the mouse's 580.
        Assert.Equal(0, snapped.y % 10);
        Assert.True(Math.Abs(snapped.y - mouse.y) <= 5 && snapped.x == 580);
        // 52 cards less the two placed leaves 50 in the deck.
        Assert.Equal(50, CardBoard.instance.Deck.Count);

        // Saving to slot 5 writes both 005.cfg.txt and 005.txt.
        Do("click Save", "wait 0.6", "click formSaveLevel/Buttons/5", "wait 0.6");
        Assert.True(File.Exists(Levels("005.cfg.txt")) && File.Exists(Levels("005.txt")));
        Assert.Equal("Level <color=#FFFFFF>005</color> saved", Find<TextMeshPro>("Message").text);
        List<string> round1 = Table();

        // Round b: a table of its own, saved when round 1 is chosen again.
        Do("click Round2", "wait 0.1");
        Assert.Empty(CardBoard.instance.Mesa);
        // Choosing round 1 again writes round b to 005b.txt and brings round 1's table back.
        Do("press 3_C", "hover Table", "wait 0.1", "release", "click Round1", "wait 0.1");
        Assert.True(File.Exists(Levels("005b.txt")));
        Assert.Equal(round1, Table());
        Assert.Equal("base_yellow", Find<tk2dSlicedSprite>("Round2").CurrentSprite.name);

        Assert.Contains("scene level", Do("click Test", "wait 3"));
        Assert.Equal("Level 5", Find<TextMeshPro>("labelLevel").text);
        Assert.True(Find("btEditor").activeInHierarchy);
        // Only the first space-separated field of each card's line is compared.
        Assert.Equal(round1.Select(t => t.Split(' ')[0]), Table().Select(t => t.Split(' ')[0]));

        // Coming back from play returns to the editor on level 5 with round 1's table.
        Assert.Contains("scene editor", Do("click btEditor", "wait 0.5"));
        Assert.Equal(5, CardBoard.instance.Level);
        Assert.Equal(round1, Table());
    }

    [Fact]
    public void ASavedLevelAndItsRoundLoadBackAsSaved()
    {
        Start("editor", true);
        Card fixedCard = Place("7_H", 100, 50);
        fixedCard.Info.FixedCard = true;
        fixedCard.transform.localEulerAngles = new Vector3(0, 0, 15);
        Place("A_C", -100, 50).Obstacle = "rock_2";
        Place("K_S", 0, -60).Obstacle = "lock";
        // SaveOk saves level 8 without going through the slot form.
        CardBoard.instance.Level = 8;
        LevelEditor.instance.SaveOk();
        List<string> saved = Table();

        LevelEditor.instance.New();
        Do("wait 0"); // the old cards go at the frame's end
        CardBoard.instance.Level = 8;
        // SubLevel "b" makes the next save round b of level 8.
        CardBoard.instance.SubLevel = "b";
        Place("2_D", 0, 0).Obstacle = "water";
        LevelEditor.instance.SaveOk();

        LevelEditor.instance.New();
        Assert.Empty(CardBoard.instance.Mesa);
        Assert.True(CardBoard.instance.Load(8));
        Assert.Equal(saved, Table());
        Assert.Equal("7_H", CardBoard.instance.Mesa[0].name); // a fixed card keeps its number, the others are dealt anew
        Assert.Equal(52, CardBoard.instance.Mesa.Count + CardBoard.instance.Deck.Count);
        // 4 matches round 1's three cards plus round b's one.
        Assert.Equal(4, CardBoard.instance.Config.TotalCards);

        Assert.True(CardBoard.instance.Load(8, "b"));
        Assert.Equal("water", Assert.Single(CardBoard.instance.Mesa).Obstacle);
    }

    [Fact]
    public void ARoundThatDoesNotExistEndsTheLevelAndContinueReturnsToTheEditor()
    {
        Save("Ana");
        Start("editor", true);
        Place("5_C", 0, 0);
        CardBoard.instance.Level = 11;
        LevelEditor.instance.SaveOk();

        Assert.Contains("scene level", Do("click Test", "wait 4"));
        Do("key N", "wait 0.5");
        Assert.True(CardBoard.instance.Stats.LevelCompleted);
        Do("wait 8");
        Assert.True(Find("formLevelCompleted").activeInHierarchy);
        Assert.Contains("scene editor", Do("click btContinue", "wait 0.5"));
        Assert.Equal(11, CardBoard.instance.Level);
        // Round b was never saved, so it doesn't load.
        Assert.False(CardBoard.instance.Load(11, "b"));
    }

    [Fact]
    public void TheRectangleSelectionIsFlippedSavedAsAPresetAndLoadedBack()
    {
        Start("editor", true);
        Do("press A_C", "hover Table", "wait 0.1", "release", "press 2_C", "hover Round1", "wait 0.1", "release");
        // A rectangle from Table to Round2 selects both cards before the flip.
        Do("press Table", "hover Round2", "wait 0.1", "release", "click FlipX");
        Assert.Equal("X Flipped", Find<TextMeshPro>("Message").text);
        Assert.Equal(new Vector3(-200, 0, -1), Find("A_C").transform.localPosition); // in place: A_C and 2_C swap sides
        Assert.Equal(new Vector3(0, 300, -1), Find("2_C").transform.localPosition);
        Do("click FlipY");
        // FlipY swaps their heights in the same way: A_C goes from y 0 to 300, and 2_C from 300 to
        // 0.
        Assert.Equal(new Vector3(-200, 300, -1), Find("A_C").transform.localPosition);
        Assert.Equal(new Vector3(0, 0, -1), Find("2_C").transform.localPosition);
        List<string> flipped = Table();

        Do("click SavePreset", "wait 0.1");
        Assert.True(File.Exists(Path.Combine(Data, "presets", "01.txt")));
        // Sending everything back to the deck empties the table and restores all 52 cards.
        Do("click ModeBackToDeck");
        Assert.Empty(CardBoard.instance.Mesa);
        Assert.Equal(52, CardBoard.instance.Deck.Count);

        Do("click Presets/Buttons/01");
        Assert.Equal(flipped, Table());
        Assert.Equal(2, SelectionArea.instance.CardsInSelection.Count);

        // Duplicate: the copies take the cards' places, the cards move one step right.
        Do("click Duplicate");
        List<Vector3> places = CardBoard.instance.Mesa.Select(c => c.transform.localPosition).ToList();
        Assert.Equal(4, places.Count);
        // The originals move 100 to the right: -200 becomes -100, and 0 becomes 100.
        Assert.All(new[] { new Vector3(-200, 300, -1), new Vector3(-100, 300, -1), new Vector3(0, 0, -1), new Vector3(100, 0, -1) },
            p => Assert.Contains(p, places));
    }

    [Fact]
    public void ASelectedItemSentBackToTheDeckLeavesTheSelection()
    {
        Start("editor", true);
        Directory.CreateDirectory(Levels(""));
        foreach (string file in new[] { "002.cfg.txt", "002.txt" })
            File.WriteAllBytes(Levels(file), Resources.Load<TextAsset>("Levels/" + file.Replace(".txt", "")).bytes);
        Assert.True(CardBoard.instance.Load(2));
        Do("press Table", "hover Round2", "wait 0.1", "release");
        Assert.Contains(SelectionArea.instance.CardsInSelection, c => c.Info.CardType == CardType.Bomb);

        Do("click ModeBackToDeck", "wait 0.1");
        Assert.All(SelectionArea.instance.CardsInSelection, c => Assert.True(c)); // the bomb is gone, not kept destroyed
    }

    [Fact]
    public void TheSelectionIsDraggedByTheMouseAndInvertZReversesItsDepths()
    {
        Start("editor", true);
        Card[] cards = { Place("A_C", -100, 100), Place("2_C", -50, 200), Place("3_C", 0, 150) };
        float[] z = { -1, -3, -2 };
        // Place left z at -1, so adding z + 1 gives -1, -3 and -2.
        for (int i = 0; i < 3; i++)
            cards[i].transform.localPosition += new Vector3(0, 0, z[i] + 1);
        Do("press Table", "hover Round2", "wait 0.1", "release");
        Assert.Equal(3, SelectionArea.instance.CardsInSelection.Count);

        Vector3[] before = cards.Select(c => c.transform.position).ToArray();
        Do("press MoveSelection", "hover Presets", "wait 0.1", "release", "wait 0.1");
        Vector3 moved = cards[0].transform.position - before[0];
        Assert.NotEqual(Vector3.zero, moved);
        // The other cards move by the same offset as the first.
        Assert.All(new[] { 1, 2 }, i => Assert.Equal(before[i] + moved, cards[i].transform.position));

        Do("click InvertZ");
        // The shallowest and deepest cards swap depths (-1 and -3), and the middle card keeps -2.
        Assert.Equal(new float[] { -3, -1, -2 }, cards.Select(c => c.transform.position.z));
    }
}
