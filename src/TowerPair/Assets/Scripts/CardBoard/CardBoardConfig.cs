/*
 * Holds per-level setup data (card counts, task goals, star score thresholds) and saves and
 * rebuilds the card layout held by the CardBoard singleton. GetSaveData and GetPresetData write
 * each card's current local position and rotation into its Info and collect those entries.
 * FinishLoading then clears the board and re-adds the table cards from Mesa. It then rerolls their
 * values with FazShuffle and, when asked, refills, resizes, shuffles and aligns the deck.
 * CoardBoardStatistics counts combos and streaks, and SetLastCard compares each played card with
 * the one before it.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class CardBoardInfo
{
    public string Level;
    public int Cards;
}

[System.Serializable]
public class CardBoardTasks
{
    /// <summary>
    /// A new task set starts with clearing every card required; the other goals start at zero or
    /// false.
    /// </summary>
    public bool ClearAllCards = true;
    public bool NoErrors;
    public int MinScore;

    /// <summary>
    /// These target fields share their names with the streak counters in CoardBoardStatistics.
    /// </summary>
    public int CardsInARow;
    public int CardsInARowAscending;
    public int CardsInARowDescending;
    public int ClubsInaRow;
    public int HeartsInaRow;
    public int SpadesInaRow;
    public int DiamondsInaRow;
    public int RedCardsInaRow;
    public int BlackCardsInaRow;
    public int NoClubsInaRow;
    public int NoHeartsInaRow;
    public int NoSpadesInaRow;
    public int NoDiamondsInaRow;
    public int NoFacedCardsInaRow;
    public int FacedCardsInaRow;
    public int AlterningColorsInaRow;
}

[System.Serializable]
public class CardBoardConfig
{
    public int Level = -1;

    public int TotalCards;

    public List<CardBoardInfo> Levels = new List<CardBoardInfo>();

    public CardBoardTasks Tasks = new CardBoardTasks();

    public int Score1Star;
    public int Score2Star;
    public int Score3Star;

    public bool CanCalculateScore = true;

    /// <summary>
    /// Searches Levels by exact name match. If no entry matches, it appends a new one with Cards at
    /// 0 and returns it, so the result is never null and a second call with the same name returns
    /// the same entry.
    /// </summary>
    public CardBoardInfo GetLevel(string _LevelName)
    {
        foreach (CardBoardInfo info in Levels)
        {
            if (info.Level == _LevelName) return info;
        }

        CardBoardInfo oInfo = new CardBoardInfo();
        oInfo.Level = _LevelName;
        Levels.Add(oInfo);
        return oInfo;
    }
}

[System.Serializable]
public class CardBoardSave
{
    public int Background = 1;
    /// <summary>
    /// Only Mesa and Background reach the JSON. Deck and DeckVirado exist only in memory, and
    /// FinishLoading rebuilds the deck from scratch instead of reading it back.
    /// </summary>
    public List<CardSave> Mesa = new List<CardSave>();
    [JsonIgnore]
    public List<CardSave> Deck = new List<CardSave>();
    [JsonIgnore]
    public List<CardSave> DeckVirado = new List<CardSave>();


    /// <summary>
    /// Entries are appended without clearing the lists first, so calling this twice on the same
    /// instance adds every card twice.
    /// </summary>
    public void GetSaveData()
    {
        Background = CardBoard.instance.Background;

        foreach (Card oCard in CardBoard.instance.Deck)
        {

            oCard.Info.Position = oCard.transform.localPosition;
            oCard.Info.Rotation = oCard.transform.localEulerAngles;

            Deck.Add(oCard.Info);
        }

        foreach (Card oCard in CardBoard.instance.Mesa)
        {
            oCard.Info.Position = oCard.transform.localPosition;
            oCard.Info.Rotation = oCard.transform.localEulerAngles;

            Mesa.Add(oCard.Info);
        }

        foreach (Card oCard in CardBoard.instance.DeckVirado)
        {
            oCard.Info.Position = oCard.transform.localPosition;
            oCard.Info.Rotation = oCard.transform.localEulerAngles;

            DeckVirado.Add(oCard.Info);
        }
    }

    /// <summary>
    /// Stores only the cards currently in the selection area, as table entries.
    /// </summary>
    public void GetPresetData()
    {
        foreach (Card oCard in SelectionArea.instance.CardsInSelection)
        {
            oCard.Info.Position = oCard.transform.localPosition;
            oCard.Info.Rotation = oCard.transform.localEulerAngles;

            Mesa.Add(oCard.Info);
        }
    }

    public void FinishLoading(bool ResetDeck = true)
    {
        CardBoard.instance.Background = Background;
        // The board is emptied before any saved card is added, so the rebuilt layout never mixes
        // with the old one.
        CardBoard.instance.RemoveAllCards(ResetDeck);

        foreach (CardSave oCardInfo in Mesa)
        {
            // A card whose type is Bomb or later in the enum order is checked against the player's
            // found items while a level is playing. The key is the active level, the position
            // truncated to int, and the type name; for example, x 3.7 and y -2.2 give "_3_-2_". A
            // match turns the entry into a plain random card.
            if (oCardInfo.CardType >= CardType.Bomb && Level.instance && Level.instance.Playing && Main.main.player.SaveData.LevelItemsFound.Contains(Main.main.player.SaveData.ActiveLevel + "_" + (int)oCardInfo.Position.x + "_" + (int)oCardInfo.Position.y + "_" + oCardInfo.CardType.ToString()))
            {
                oCardInfo.CardType = CardType.Card;
                // Random.Range with ints excludes its upper bound, so the suit is 0 to 3 and the
                // number is 1 to 13.
                oCardInfo.CardNaipe = (Naipe)UnityEngine.Random.Range(0, 4);
                oCardInfo.CardNumber = UnityEngine.Random.Range(1, 14);
            }

            Card oCard = CardBoard.instance.AddCard(CardPosition.Mesa, oCardInfo.CardType, oCardInfo.CardNumber, oCardInfo.CardNaipe, oCardInfo.Flipped, oCardInfo.Obstacle, oCardInfo.FixedCard);
            oCard.transform.localPosition = oCardInfo.Position;
            oCard.transform.localEulerAngles = oCardInfo.Rotation;
        }

        // This runs only after every table card exists, because the duplicate check looks at the
        // whole Mesa list.
        FazShuffle(ResetDeck);

        if (ResetDeck)
        {
            // Adds to the deck each number from 1 to 13 of each suit from Club through Spade that
            // is not already on the table, so the table and deck start without shared pairs.
            for (int i = 1; i <= 13; i++)
            {
                for (Naipe n = Naipe.Club; n <= Naipe.Spade; n++)
                {
                    bool Exist = false;
                    foreach (Card c in CardBoard.instance.Mesa)
                    {
                        if (c.CardNumber == i && c.CardNaipe == n)
                        {
                            Exist = true;
                        }
                    }

                    if (!Exist)
                    {
                        CardBoard.instance.AddCard(CardPosition.Deck, CardType.Card, i, n);
                    }
                }
            }

            System.Random rng = new System.Random();
            // Only the scene named "level" forces the deck to exactly 25 cards. For example, 42
            // missing pairs means 17 cards are removed at random and destroyed.
            if (Application.loadedLevelName == "level")
            {
                //Ajusta os cards do baralho para que tenha sempre 25 cards.
                while (CardBoard.instance.Deck.Count > 25)
                {
                    int indexCard = UnityEngine.Random.Range(0, CardBoard.instance.Deck.Count);
                    Card oCard = CardBoard.instance.Deck[indexCard];

                    CardBoard.instance.Deck.Remove(oCard);

                    Object.Destroy(oCard.gameObject);
                }

                // Padding cards are drawn at random and may repeat pairs already in the deck or on
                // the table.
                while (CardBoard.instance.Deck.Count < 25)
                {
                    Naipe oNaipe = Naipe.Club;
                    // A roll of 1 keeps Club; the rolls 2, 3 and 4 map to the other three suits.
                    int n = UnityEngine.Random.Range(1, 5);
                    if (n == 2) oNaipe = Naipe.Diamond;
                    if (n == 3) oNaipe = Naipe.Heart;
                    if (n == 4) oNaipe = Naipe.Spade;

                    CardBoard.instance.AddCard(CardPosition.Deck, CardType.Card, UnityEngine.Random.Range(1, 14), oNaipe);
                }
            }

            //Embaralha
            Utils.Shuffle(CardBoard.instance.Deck, rng);

            // Aligning after the shuffle places the cards to match their new list order.
            CardBoard.instance.AlignCardsDeck();
        }
    }

    /// <summary>
    /// Rerolls number and suit for table cards that are plain, not fixed, and carry either no
    /// obstacle or one from the listed set. Each reroll repeats until no other table card holds the
    /// same pair, and the skipped cards still count in that check.
    /// </summary>
    void FazShuffle(bool ResetDeck)
    {
        //Troca numero dos cards da mesa
        foreach (Card oCard in CardBoard.instance.Mesa)
        {
            if (oCard.Info.CardType != CardType.Card)
                continue;

            if (oCard.Info.FixedCard)
                continue;

            if (oCard.Info.Obstacle != "" && oCard.Info.Obstacle != "lock" && oCard.Info.Obstacle != "water" && oCard.Info.Obstacle != "fire" && oCard.Info.Obstacle != "root" && oCard.Info.Obstacle != "rock_2")
                continue;

            // Cards numbered -1 keep their value.
            if (oCard.CardNumber == -1)
                continue;

            bool Exist = true;
            while (Exist)
            {
                oCard.CardNaipe = (Naipe)UnityEngine.Random.Range(0, 4);
                oCard.CardNumber = UnityEngine.Random.Range(1, 14);

                Exist = false;
                foreach (Card oCard2 in CardBoard.instance.Mesa)
                {
                    if (oCard2 == oCard)
                        continue;

                    if (oCard2.CardNaipe == oCard.CardNaipe && oCard2.CardNumber == oCard.CardNumber)
                    {
                        Exist = true;
                    }
                }
            }
        }
    }

    public void FinishLoadingPreset()
    {
        // Walking from the end keeps the remaining indices valid if MoveBackToDeck takes the card
        // out of this list.
        for (int i = SelectionArea.instance.CardsInSelection.Count - 1; i >= 0; i--)
        {
            Card oCard = SelectionArea.instance.CardsInSelection[i];
            oCard.MoveBackToDeck();
        }
        SelectionArea.instance.CardsInSelection.Clear();

        // Only the saved position and rotation are used. Each slot gets the deck's last card with
        // its own number and suit, so the deck must hold at least as many cards as Mesa or the
        // index goes out of range.
        foreach (CardSave oCardInfo in Mesa)
        {
            //Pega o ultimo card do deck
            Card oCard = CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 1];
            CardBoard.instance.Mesa.Add(oCard);
            CardBoard.instance.Deck.Remove(oCard);

            oCard.CardPosition = CardPosition.Mesa;
            oCard.transform.localPosition = oCardInfo.Position;
            oCard.transform.localEulerAngles = oCardInfo.Rotation;

            // The moved cards become the new selection, so GetPresetData can capture them again.
            SelectionArea.instance.CardsInSelection.Add(oCard);
        }
    }

    /// <summary>
    /// Rebuilds the player's saved power-up cards with FixedCard forced off. Each card is placed in
    /// world space at the next free power-up slot, unlike table cards, which use local coordinates.
    /// </summary>
    public void RecreatePlayerPowerUps()
    {
        foreach (CardSave oCardInfo in Main.main.player.SaveData.PowerUps)
        {
            Card oCard = CardBoard.instance.AddCard(CardPosition.DeckPowerUps, oCardInfo.CardType, oCardInfo.CardNumber, oCardInfo.CardNaipe, oCardInfo.Flipped, oCardInfo.Obstacle, false);
            oCard.transform.position = CardBoard.instance.DeckPowerUpsFreePosition();
        }
    }
}

[System.Serializable]
public class CoardBoardStatistics
{
    [SerializeField]
    int _cardsCombo;

    /// <summary>
    /// Setting the combo also raises MaxCombo as a high-water mark that this class never lowers;
    /// for example, setting 3, then 5, then 2 leaves MaxCombo at 5.
    /// </summary>
    public int CardsCombo
    {
        get
        {
            return _cardsCombo;
        }

        set
        {
            _cardsCombo = value;
            if (_cardsCombo > MaxCombo) MaxCombo = _cardsCombo;
        }
    }

    public int MaxCombo;
    public float WaterCards;
    public float FirePower;
    public int Score;
    public int TotalStars;
    public int PlusCardsAnimating;
    public bool LevelCompleted;

    public int CardsInARow;
    public int CardsInARowAscending;
    public int CardsInARowDescending;
    public int ClubsInaRow;
    public int HeartsInaRow;
    public int SpadesInaRow;
    public int DiamondsInaRow;
    public int RedCardsInaRow;
    public int BlackCardsInaRow;
    public int NoClubsInaRow;
    public int NoHeartsInaRow;
    public int NoSpadesInaRow;
    public int NoDiamondsInaRow;
    public int NoFacedCardsInaRow;
    public int FacedCardsInaRow;
    public int AlterningColorsInaRow;

    public Card LastCard;
    public Card TemCardBomb;
    public Card TemCardRocket;
    public List<Card> TemCardKeyLock = new List<Card>();

    public List<Card> TemHammerRock = new List<Card>();

    public List<Card> TemWaterFire = new List<Card>();

    public List<Card> TemVine = new List<Card>();

    public int Mistakes;
    public bool NoMistakes;

    /// <summary>
    /// Called once per played card. CardsInARow always increases, even for null, while every other
    /// streak resets to 0 when the card is null. Ascending counts 13 followed by 1 as a step, and
    /// descending counts 1 followed by 13. For example, a 7 then an 8 adds 1 to ascending and
    /// resets descending.
    /// </summary>
    public void SetLastCard(Card _card)
    {
        CardsInARow++;

        if (_card != null && LastCard != null)
        {
            if ((_card.CardNumber == LastCard.CardNumber + 1) || (_card.CardNumber == 1 && LastCard.CardNumber == 13))
            {
                CardsInARowAscending++;
            }
            else
            {
                CardsInARowAscending = 0;
            }
        }
        else
        {
            CardsInARowAscending = 0;
        }

        if (_card != null && LastCard != null)
        {
            if ((_card.CardNumber == LastCard.CardNumber - 1) || (_card.CardNumber == 13 && LastCard.CardNumber == 1))
            {
                CardsInARowDescending++;
            }
            else
            {
                CardsInARowDescending = 0;
            }
        }
        else
        {
            CardsInARowDescending = 0;
        }

        if (_card != null && _card.CardNaipe == Naipe.Club)
        {
            ClubsInaRow++;
        }
        else
        {
            ClubsInaRow = 0;
        }

        if (_card != null && _card.CardNaipe != Naipe.Club)
        {
            NoClubsInaRow++;
        }
        else
        {
            NoClubsInaRow = 0;
        }

        if (_card != null && _card.CardNaipe == Naipe.Diamond)
        {
            DiamondsInaRow++;
        }
        else
        {
            DiamondsInaRow = 0;
        }

        if (_card != null && _card.CardNaipe != Naipe.Diamond)
        {
            NoDiamondsInaRow++;
        }
        else
        {
            NoDiamondsInaRow = 0;
        }

        if (_card != null && _card.CardNaipe == Naipe.Heart)
        {
            HeartsInaRow++;
        }
        else
        {
            HeartsInaRow = 0;
        }

        if (_card != null && _card.CardNaipe != Naipe.Heart)
        {
            NoHeartsInaRow++;
        }
        else
        {
            NoHeartsInaRow = 0;
        }

        if (_card != null && _card.CardNaipe == Naipe.Spade)
        {
            SpadesInaRow++;
        }
        else
        {
            SpadesInaRow = 0;
        }

        if (_card != null && _card.CardNaipe != Naipe.Spade)
        {
            NoSpadesInaRow++;
        }
        else
        {
            NoSpadesInaRow = 0;
        }

        if (_card != null && (_card.CardNaipe == Naipe.Club || _card.CardNaipe == Naipe.Spade))
        {
            BlackCardsInaRow++;
        }
        else
        {
            BlackCardsInaRow = 0;
        }

        if (_card != null && (_card.CardNaipe == Naipe.Diamond || _card.CardNaipe == Naipe.Heart))
        {
            RedCardsInaRow++;
        }
        else
        {
            RedCardsInaRow = 0;
        }

        // Numbers 1 to 10 count as non-face cards, and anything above 10 counts as a face card.
        if (_card != null && _card.CardNumber <= 10)
        {
            NoFacedCardsInaRow++;
        }
        else
        {
            NoFacedCardsInaRow = 0;
        }

        if (_card != null && _card.CardNumber > 10)
        {
            FacedCardsInaRow++;
        }
        else
        {
            FacedCardsInaRow = 0;
        }

        // The streak grows only when the previous card has the other colour, so three alternating
        // cards in a row give a value of 2.
        if (_card != null && LastCard != null)
        {
            if (((_card.CardNaipe == Naipe.Club || _card.CardNaipe == Naipe.Spade) && (LastCard.CardNaipe == Naipe.Diamond || LastCard.CardNaipe == Naipe.Heart)) ||
                ((_card.CardNaipe == Naipe.Diamond || _card.CardNaipe == Naipe.Heart) && (LastCard.CardNaipe == Naipe.Club || LastCard.CardNaipe == Naipe.Spade)))
            {
                AlterningColorsInaRow++;
            }
            else
            {
                AlterningColorsInaRow = 0;
            }
        }
        else
        {
            AlterningColorsInaRow = 0;
        }

        // A null card is stored as well, so the next call has no previous card and resets the
        // comparison streaks.
        LastCard = _card;
    }
}
