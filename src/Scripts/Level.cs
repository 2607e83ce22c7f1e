/*
 * Runs one play session of a card level. On start it records the active level in save data, loads
 * that level into the shared CardBoard, shuffles and deals the deck, and builds the background and
 * board tasks. Each fixed step it refreshes the HUD labels and drops a hammer or key selection
 * once the mouse is released. While Playing is set and no modal dialog or UI block is active, it
 * clears leftover bomb and rocket cards, moves to the next sublevel when the table is empty, and
 * shows or hides the end-turn button. When no sublevel is left, CompletouLevel checks the tasks,
 * may spawn a one-time item, flies the leftover deck cards to the score and starts a coroutine
 * that opens the completed dialog.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Other scripts reach the running session through the static instance, so only one Level is
/// expected to be enabled at a time.
/// </summary>
public class Level : MonoBehaviour
{
    public GameObject btEditor;
    public GameObject btEndTurn;
    public GameObject btEndCombo;

    //Pecas do HUD
    public GameObject hud_up; 
    public GameObject hud_upleft;
    public GameObject hud_upright;
    public GameObject hud_lowerleft;    
    public GameObject hud_lower;

    public GameObject HudCombo;    

    public TextMeshPro lbLevel;

    public GameObject CoinGameObject;
    public GameObject ScoreGameObject;

    /// <summary>
    /// Set in Awake and set back to null in OnDisable, so other code sees null once this component
    /// is disabled.
    /// </summary>
    public static Level instance;

    public float ComboMultiplier = 1f;
    public float ComboMultiplierMax = 3f;

    /// <summary>
    /// Grows by Time.deltaTime on each FixedUpdate step, but only while PlayingSemNenhumDialog is
    /// true, so time spent with dialogs open or the UI blocked is not counted.
    /// </summary>
    public float TimePlaying;

    /// <summary>
    /// dialogLevelFailed is shown both from EndTurn and from CompletouLevel when the board tasks
    /// are not all completed.
    /// </summary>
    public formLevelCompleted dialogLevelCompleted;
    public formLevelFailed dialogLevelFailed; 
    public formNewBooster dialogNewBooster;
    public formTryBooster dialogTryBooster;
    public formHelp dialogHelp;

    public GameObject formMenu;

    /// <summary>
    /// Set true in Start and false in EndTurn, CompletouLevel and OnDisable; the board checks in
    /// FixedUpdate run only while it is true.
    /// </summary>
    public bool Playing;

    public TextMeshPro TotalCardsDeck;
    public TextMeshPro labelGold;
    public BuyBooster BuyBooster;
    public TextMeshPro labelLevel;
    public TextMeshPro labelRound;
    public TextMeshPro labelRoundStart;

    /// <summary>
    /// Set when a mouse button was released during a fixed step while a hammer or key was selected;
    /// the next step then releases the focused card and clears the selection.
    /// </summary>
    bool ClicouNoFrameAnterior;

    /// <summary>
    /// Used by SpawnIngredint, which moves it to the last card position before spawning the item.
    /// </summary>
    public MapSprite MapSprite;

    public formMistake dialogMistake; 

    public void Awake()
    {
        Level.instance = this;
        // The editor button is visible only when the board was opened for testing from the editor.
        btEditor.gameObject.SetActive(CardBoard.TestingFromEditor);
    }

    public void OnDisable()
    {
        Playing = false;
        Level.instance = null;
    }

    void Start()
    {
        Playing = true;

        // Any leftover CoinBonus.TotalCoinBonus is zeroed, because the empty-board check in
        // FixedUpdate and ShowLevelCompletedDialog both wait while it is above zero.
        if (CoinBonus.TotalCoinBonus > 0)
        {
            CoinBonus.TotalCoinBonus = 0;
            Debug.Log("Coin Bonus - Reseted to Fix Problem");
        }
        // The event name carries the level number, so level 5 sends "LevelPlayed 5" with the
        // current gold as a parameter.
        Analytics.CustomEvent("LevelPlayed " + Main.main.player.SaveData.ActiveLevel, new Dictionary<string, object>()
        {
            { "gold", Main.main.player.SaveData.Gold }
        });

        Main.main.player.SaveData.ActiveLevelFileName = Main.main.player.SaveData.ActiveLevel; //Nem todos os levels estão no mapa, para evitar ficar buggado eu salvo o nome original do level
        // The Played flag is set on the entry for ActiveLevelFileName, the same value the board
        // loads below.
        Main.main.player.SaveData.Level(Main.main.player.SaveData.ActiveLevelFileName).Played = true;
        

        CardBoard.instance.Level = Main.main.player.SaveData.ActiveLevelFileName;

        // An empty sublevel string loads the base board; NextLevelIfExists later reloads the same
        // Level with the sublevel letters "b" to "g".
        CardBoard.instance.Load(CardBoard.instance.Level, string.Empty, true);

        CardBoard.instance.Playing = true;



        

        // System.Random() with no seed uses a time-based seed, so the deck order differs between
        // plays.
        System.Random rng = new System.Random();
        // The deck is shuffled before it is aligned and dealt, so the dealt cards come from the
        // shuffled order.
        CardBoard.instance.Deck.Shuffle(rng);
        CardBoard.instance.AlignCardsDeck();
        CardBoard.instance.FlyCardsFromDeck();

        
                
        StartInterface();
                       
        // The board checks in FixedUpdate need this list to be empty, so clearing it here lets
        // them start.
        Utils.ModalDialogs.Clear();


        //Trava para nao passar nem mesmo olhando
        if (Main.main.player.SaveData.ActiveLevel == 1)
        {
            //Esconder cartas do deck            
            TotalCardsDeck.transform.parent.gameObject.SetActive(false);
            // After the shuffle, the last two deck entries get card numbers 2 and 1, whatever the
            // random order put there. This needs at least two cards in the deck, or the index is
            // out of range.
            CardBoard.instance.Deck[CardBoard.instance.Deck.Count-1].CardNumber = 2;
            CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 2].CardNumber = 1;
        }

        // Tasks are created after Load, so they are built for the board that was just loaded.
        BoardTasks.instance.CreateTasks();


    }

    

    void StartInterface()
    {
        // The button starts hidden; FixedUpdate pops it in once the deck is empty.
        btEndTurn.gameObject.SetActive(false);

        // The prefab path is built from CardBoard.Background, so a value of 3 loads
        // "Prefabs/Backgrounds/bk3". The clone is then parented under the board's background
        // object.
        GameObject clone = (GameObject) Instantiate(Resources.Load("Prefabs/Backgrounds/bk" + CardBoard.instance.Background));
        clone.transform.parent = CardBoard.instance.BackgroundGameObject.transform;

    }

    void FixedUpdate()
    {
        // Cards that have started their fly-to-score shrink are subtracted, so the label drops
        // while they animate: 10 cards with 3 animating shows 7.
        TotalCardsDeck.text = (CardBoard.instance.Deck.Count - CardBoard.instance.Stats.PlusCardsAnimating).ToString();
        labelGold.text = Main.main.player.SaveData.Gold.ToString();
        labelLevel.SetText(LocalizationManager.GetTermTranslation("levelnumber"), Main.main.player.SaveData.ActiveLevel);
        // The round is capped at TotalRounds, so an active round of 6 out of 5 is shown as 5/5.
        labelRound.SetText(LocalizationManager.GetTermTranslation("roundnumber"), Mathf.Min(CardBoard.instance.ActiveRound(), CardBoard.instance.TotalRounds()), CardBoard.instance.TotalRounds());

        // ========= REMOVER USING HAMMER CASO O USUARIO APENAS CLIQUE NA TELA ==========
        if (ClicouNoFrameAnterior)
        {
            // The focused card is released first. UsingHammer is then tested again, so the sprite
            // reset and clearing run only if it is still set after CardRelease.
            if (CardBoard.instance.UsingHammer)
            {
                if (CardBoard.instance.FocusedCard)
                    CardBoard.instance.FocusedCard.CardRelease();                

                if (CardBoard.instance.UsingHammer)
                {
                    CardBoard.instance.UsingHammer.AdjustCardSprite();
                    CardBoard.instance.UsingHammer = null;
                } 
            }

            // Same steps as the hammer branch, applied to the key selection.
            if (CardBoard.instance.UsingKey)
            {
                if (CardBoard.instance.FocusedCard)
                    CardBoard.instance.FocusedCard.CardRelease();

                if (CardBoard.instance.UsingKey)
                {
                    CardBoard.instance.UsingKey.AdjustCardSprite();
                    CardBoard.instance.UsingKey = null;
                }
            }
        }
        // A release of the left, right or middle button while a tool is selected only sets the
        // flag, so the clearing above happens one fixed step later. In that release step the else
        // branch, with its immediate cancel, is skipped.
        if ((Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2)) && (CardBoard.instance.UsingHammer || CardBoard.instance.UsingKey))
        {
            ClicouNoFrameAnterior = true;
        }
        else
        {
            ClicouNoFrameAnterior = false;
 
            //  ========= CANCELA USING HAMMER AO SOLTAR A TECLA ==========
            if ((CardBoard.instance.UsingKey || CardBoard.instance.UsingHammer) && !Input.GetMouseButton(0))
            {
                if (CardBoard.instance.UsingKey)
                {
                    CardBoard.instance.UsingKey.AdjustCardSprite();
                        CardBoard.instance.UsingKey = null;
                }

                if (CardBoard.instance.UsingHammer)
                {
                    CardBoard.instance.UsingHammer.AdjustCardSprite();
                    CardBoard.instance.UsingHammer = null;
                }
            }
        }

        // The cheat keys in CheckSkipLevel are read when CheatMode is on, or in a development
        // build.
        if (Main.main.MainConfig.CheatMode)
            CheckSkipLevel();
        else if (Debug.isDebugBuild)
            CheckSkipLevel();

        // Everything below needs Playing set, no UI block ticks left and no modal dialog open.
        if (PlayingSemNenhumDialog())
        {
            // temCardNormal becomes true at the first card on the table whose type is Normal; the
            // loop stops there.
            bool temCardNormal = false;

            for (int i = 0; i < CardBoard.instance.Mesa.Count; i++)
            {
                Card card = CardBoard.instance.Mesa[i];
                
                if (card.Info.CardType == CardType.Normal)
                {
                    temCardNormal = true;
                    break;
                }
            }

            // When no Normal card is left and no coin bonus is pending, the remaining bomb and
            // rocket cards are cashed in. The next sublevel starts only once the table is empty.
            if (!temCardNormal && CoinBonus.TotalCoinBonus <= 0)
            {
                if (CardBoard.instance.Mesa.Count > 0)
                {
                    for (int i = 0; i < CardBoard.instance.Mesa.Count; i++)
                    {
                        Card card = CardBoard.instance.Mesa[i];
						
						// The IsTweening check keeps the shrink, score text and sound from
						// starting again on every fixed step while a card is already shrinking.
						// Card types other than bomb and rocket are left on the table.
						if (!DOTween.IsTweening(card.transform))
						{
							switch (card.Info.CardType)
							{
								case CardType.Bomb:
								case CardType.RocketDown:
								case CardType.RocketLeft:
								case CardType.RocketRight:
								case CardType.RocketUp:
									ScoreBonusText.Spawn(150, card.transform.position);                        
									// Mata runs only when the 0.25 s shrink completes.
									card.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack).OnComplete(() => { card.Mata(); });
									MasterAudio.PlaySound("card_flip_bonus");
									break;
							}
						}
                    }
                }
                else
                    NextLevelIfExists();                                                                            
            }

            

            TimePlaying += Time.deltaTime;

            
            // When the deck runs out, the end-turn button is shown at 0.01 scale and bounces to
            // full size over 0.5 s.
            if (!btEndTurn.activeSelf && CardBoard.instance.Deck.Count <= 0)
            {               
                btEndTurn.gameObject.SetActive(true);
                btEndTurn.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                LeanTween.scale(btEndTurn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBounce);
                MasterAudio.PlaySound("sfx-pop");
            }

            // If cards return to the deck, the button shrinks to zero over 0.2 s. The isTweening
            // check also waits for a running pop-in to finish first. SetActive(false) runs in the
            // completion callback, so activeSelf stays true and this branch is not entered again
            // while the shrink runs.
            if (btEndTurn.activeSelf && CardBoard.instance.Deck.Count > 0 && !LeanTween.isTweening(btEndTurn))
            {      
                LeanTween.scale(btEndTurn, Vector3.zero, 0.2f).setEase(LeanTweenType.easeOutSine).setOnComplete(() => 
                {                    
                    btEndTurn.gameObject.SetActive(false);
                });
                
                MasterAudio.PlaySound("sfx-pop");
            }
        }
    }

    /// <summary>
    /// G adds 100 gold. N calls Mata(false) on every table card, and on sublevel "c" it also marks
    /// each board task completed.
    /// </summary>
    public void CheckSkipLevel()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            Main.main.player.SaveData.Gold += 100; 
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            // The loop walks a copy of Mesa, so it is unaffected if Mata changes Mesa.
            List<Card> cardsPraMatar = new List<Card>();

            cardsPraMatar.AddRange(CardBoard.instance.Mesa);

            for (int i = cardsPraMatar.Count-1; i >=0; i--)
            {
                Card card = cardsPraMatar[i];
                card.Mata(false);
            }

            if(CardBoard.instance.SubLevel == "c")
            {
                foreach(BoardTask task in BoardTasks.instance.BoardTasksList)
                    task.Completed = true;                    
            }
        }
    }

    /// <summary>
    /// Steps SubLevel forward one letter, from "" to "b" up to "g". Any other value, "g" included,
    /// is left unchanged before the reload.
    /// </summary>
    private void NextLevelIfExists()
    {
        if (CardBoard.instance.SubLevel == string.Empty)
            CardBoard.instance.SubLevel = "b";
        else if (CardBoard.instance.SubLevel == "b")
            CardBoard.instance.SubLevel = "c";
        else if (CardBoard.instance.SubLevel == "c")
            CardBoard.instance.SubLevel = "d";
        else if (CardBoard.instance.SubLevel == "d")
            CardBoard.instance.SubLevel = "e";
        else if (CardBoard.instance.SubLevel == "e")
            CardBoard.instance.SubLevel = "f";
        else if (CardBoard.instance.SubLevel == "f")
            CardBoard.instance.SubLevel = "g";


        // Load returns whether the sublevel exists. On success the UI is blocked for one tick and
        // the new cards are dealt. On failure, for example level 12 with no "c" board, the level
        // is finished through CompletouLevel.
        if (CardBoard.instance.Load(CardBoard.instance.Level, CardBoard.instance.SubLevel, false))
        {
            Main.main.SetBlockedUITickCount(1); //Para nao poder clicar no meio da animacao
            CardBoard.instance.FlyCardsFromDeck();
        }
        else
        {
            CompletouLevel();
        }

        // Outside level 1, entering sublevel "b" gives PlusCardsBonus(3, 0f) and entering "c"
        // gives PlusCardsBonus(2, 0f).
        if(Main.main.player.SaveData.ActiveLevel != 1)
        {
            if (CardBoard.instance.SubLevel == "b")
                CardBoard.instance.PlusCardsBonus(3, 0f);

            if (CardBoard.instance.SubLevel == "c")
                CardBoard.instance.PlusCardsBonus(2, 0f);
        }
    }

    /// <summary>
    /// True only while BlockedUITickCount is zero or less, no modal dialog is listed and Playing is
    /// set.
    /// </summary>
    private bool PlayingSemNenhumDialog()
    {
        return (Main.main.BlockedUITickCount <= 0 && Utils.ModalDialogs.Count <= 0) && Playing; 
    }

    
    public void Undo()
    {
        MasterAudio.PlaySound("flip+place");
        // The undo itself is done by CardBoard; this method only adds the sound.
        CardBoard.instance.UndoCardFromDeckVirado();
    }

    public void Editor()
    {
        Application.LoadLevel("editor");
    }

    /// <summary>
    /// Playing is cleared before the dialog is shown, so FixedUpdate stops the board checks at
    /// once.
    /// </summary>
    public void EndTurn()
    {
        Playing = false;

        dialogLevelFailed.Show();

       
    }

    /// <summary>
    /// When testing from the editor it goes back to the editor scene without saving. Otherwise it
    /// saves, then loads the map scene.
    /// </summary>
    public void Map()
    {
        if (CardBoard.TestingFromEditor)
        {
            Application.LoadLevel("editor");
        }
        else
        {
            Main.main.Save();
            Loading.instance.LoadLevel("map", LoadingStyle.ScreenLoading);
        }
    }

    public void Options()
    {
        Utils.ShowDialog(Main.main.formOptions, 0, 1, false);
    }

    public void Menu()
    {
        Utils.ShowDialog(formMenu, 0f, 1f, true);        
    }

    /// <summary>
    /// Closes the menu opened by Menu.
    /// </summary>
    public void CloseMenu()
    {
        Utils.CloseDialog(formMenu, 0f);
    }

    /// <summary>
    /// Each HUD piece starts moving after a 1 s delay and moves for 1 s. The deck and the top
    /// pieces use relative offsets. hud_lower instead gets an absolute local target, worked out
    /// from its world y minus 600.
    /// </summary>
    public void HideHud()
    {
        MasterAudio.PlaySound("sfx_menu_out", 1f, null, 1f);

        hud_lower.transform.DOLocalMoveY(hud_lower.transform.position.y - 600f, 1f).SetDelay(1f).SetEase(Ease.InSine);
        CardBoard.instance.DeckGameObject.transform.DOLocalMoveY(-600f, 1f).SetDelay(1f).SetEase(Ease.InSine).SetRelative();
        hud_up.transform.DOLocalMoveY(300f, 1f).SetDelay(1f).SetEase(Ease.InSine).SetRelative();
        hud_upleft.transform.DOLocalMoveY(300f, 1f).SetDelay(1f).SetEase(Ease.InSine).SetRelative();
        hud_upright.transform.DOLocalMoveY(300f, 1f).SetDelay(1f).SetEase(Ease.InSine).SetRelative();
        hud_lowerleft.transform.DOLocalMoveX(-300f, 1f).SetDelay(1f).SetEase(Ease.InSine).SetRelative();
    }

    public void MoreGold()
    {
        Main.main.player.SaveData.Gold += 100;
    }

    /// <summary>
    /// Ends play and records the stats. Reaching the last sublevel wins only if every board task is
    /// completed after CheckTasks; otherwise the failed dialog is shown and nothing else runs.
    /// </summary>
    private void CompletouLevel()
    {
        Playing = false;

        CardBoard.instance.Stats.LevelCompleted = true;

        if (CardBoard.instance.Stats.Mistakes == 0)
            CardBoard.instance.Stats.NoMistakes = true;

        BoardTasks.instance.CheckTasks();

        if (!BoardTasks.instance.AllCompleted())
        {
            dialogLevelFailed.Show(); 
            return;
        }

        // Delay is the number of seconds before the leftover deck cards start to fly. It becomes
        // 3.5 when an item spawns, which leaves time for the item animation.
        float Delay = 0;

        // Each listed level number has one item name. The item spawns only the first time that
        // level is completed; unlisted levels keep Delay at 0.
        switch(CardBoard.instance.Level)
        {
            case 3:
                if (SpawnIngredint("object_01"))
                    Delay = 3.5f;
                break;

            case 4:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 6:
                if (SpawnIngredint("object_02"))
                    Delay = 3.5f;
                break;

            case 7:
                if (SpawnIngredint("ingred_01"))
                    Delay = 3.5f;
                break;

            case 9:
                if (SpawnIngredint("ingred_04"))
                    Delay = 3.5f;
                break;

            case 10:
                if (SpawnIngredint("object_03"))
                    Delay = 3.5f;
                break;

            case 12:
                if (SpawnIngredint("ingred_06"))
                    Delay = 3.5f;
                break;

            case 13:
                if (SpawnIngredint("ingred_08"))
                    Delay = 3.5f;
                break;

            case 14:
                if (SpawnIngredint("object_04"))
                    Delay = 3.5f;
                break;

            case 15:
                if (SpawnIngredint("ingred_07"))
                    Delay = 3.5f;
                break;

            case 16:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 17:
                if (SpawnIngredint("object_05"))
                    Delay = 3.5f;
                break;

            case 18:
                if (SpawnIngredint("ingred_05"))
                    Delay = 3.5f;
                break;

            case 20:
                if (SpawnIngredint("object_06"))
                    Delay = 3.5f;
                break;

            case 22:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 23:
                if (SpawnIngredint("object_07"))
                    Delay = 3.5f;
                break;

            case 24:
                if (SpawnIngredint("ingred_08"))
                    Delay = 3.5f;
                break;

            case 26:
                if (SpawnIngredint("object_08"))
                    Delay = 3.5f;
                break;

            case 27:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 28:
                if (SpawnIngredint("ingred_05"))
                    Delay = 3.5f;
                break;

            case 29:
                if (SpawnIngredint("ingred_01"))
                    Delay = 3.5f;
                break;

            case 30:
                if (SpawnIngredint("object_09"))
                    Delay = 3.5f;
                break;

            case 32:
                if (SpawnIngredint("ingred_04"))
                    Delay = 3.5f;
                break;

            case 34:
                if (SpawnIngredint("object_10"))
                    Delay = 3.5f;
                break;

            case 36:
                if (SpawnIngredint("ingred_07"))
                    Delay = 3.5f;
                break;

            case 37:
                if (SpawnIngredint("object_11"))
                    Delay = 3.5f;
                break;

            case 38:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 39:
                if (SpawnIngredint("ingred_06"))
                    Delay = 3.5f;
                break;

            case 40:
                if (SpawnIngredint("object_12"))
                    Delay = 3.5f;
                break;

            case 42:
                if (SpawnIngredint("ingred_05"))
                    Delay = 3.5f;
                break;

            case 43:
                if (SpawnIngredint("object_13"))
                    Delay = 3.5f;
                break;

            case 45:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 46:
                if (SpawnIngredint("ingred_04"))
                    Delay = 3.5f;
                break;

            case 47:
                if (SpawnIngredint("object_14"))
                    Delay = 3.5f;
                break;

            case 48:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 49:
                if (SpawnIngredint("ingred_06"))
                    Delay = 3.5f;
                break;

            case 50:
                if (SpawnIngredint("object_15"))
                    Delay = 3.5f;
                break;

            case 52:
                if (SpawnIngredint("ingred_01"))
                    Delay = 3.5f;
                break;

            case 54:
                if (SpawnIngredint("object_16"))
                    Delay = 3.5f;
                break;

            case 55:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 56:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 57:
                if (SpawnIngredint("object_17"))
                    Delay = 3.5f;
                break;

            case 59:
                if (SpawnIngredint("ingred_05"))
                    Delay = 3.5f;
                break;

            case 60:
                if (SpawnIngredint("object_18"))
                    Delay = 3.5f;
                break;

            case 62:
                if (SpawnIngredint("ingred_10"))
                    Delay = 3.5f;
                break;

            case 63:
                if (SpawnIngredint("object_19"))
                    Delay = 3.5f;
                break;

            case 65:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 66:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 67:
                if (SpawnIngredint("object_20"))
                    Delay = 3.5f;
                break;

            case 69:
                if (SpawnIngredint("ingred_08"))
                    Delay = 3.5f;
                break;

            case 70:
                if (SpawnIngredint("object_21"))
                    Delay = 3.5f;
                break;

            case 72:
                if (SpawnIngredint("ingred_04"))
                    Delay = 3.5f;
                break;

            case 74:
                if (SpawnIngredint("object_22"))
                    Delay = 3.5f;
                break;

            case 75:
                if (SpawnIngredint("ingred_11"))
                    Delay = 3.5f;
                break;

            case 76:
                if (SpawnIngredint("object_23"))
                    Delay = 3.5f;
                break;

            case 77:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 78:
                if (SpawnIngredint("ingred_05"))
                    Delay = 3.5f;
                break;

            case 80:
                if (SpawnIngredint("object_24"))
                    Delay = 3.5f;
                break;

            case 82:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 83:
                if (SpawnIngredint("object_25"))
                    Delay = 3.5f;
                break;

            case 85:
                if (SpawnIngredint("ingred_06"))
                    Delay = 3.5f;
                break;

            case 86:
                if (SpawnIngredint("object_26"))
                    Delay = 3.5f;
                break;

            case 88:
                if (SpawnIngredint("ingred_09"))
                    Delay = 3.5f;
                break;

            case 89:
                if (SpawnIngredint("ingred_04"))
                    Delay = 3.5f;
                break;

            case 90:
                if (SpawnIngredint("object_27"))
                    Delay = 3.5f;
                break;

            case 92:
                if (SpawnIngredint("ingred_03"))
                    Delay = 3.5f;
                break;

            case 93:
                if (SpawnIngredint("object_28"))
                    Delay = 3.5f;
                break;

            case 95:
                if (SpawnIngredint("object_29"))
                    Delay = 3.5f;
                break;

            case 97:
                if (SpawnIngredint("object_30"))
                    Delay = 3.5f;
                break;

            case 98:
                if (SpawnIngredint("ingred_02"))
                    Delay = 3.5f;
                break;

            case 99:
                if (SpawnIngredint("ingred_01"))
                    Delay = 3.5f;
                break;

            case 100:
                if (SpawnIngredint("object_31"))
                    Delay = 3.5f;
                break;

        }

        // From level 2 on, each leftover deck card, last to first, flies to the score object at z
        // -550, spins and grows, then shrinks and adds 50 score. Each card starts 0.2 s after the
        // one before: with Delay 3.5 and three cards they start at 3.5, 3.7 and 3.9, and Delay
        // ends at 4.1.
        if (Main.main.player.SaveData.ActiveLevel > 1)
        {
            for (int i = CardBoard.instance.Deck.Count - 1; i >= 0; i--)
            {
                Card card = CardBoard.instance.Deck[i];

                
                card.transform.DOMove(new Vector3(instance.ScoreGameObject.transform.position.x, instance.ScoreGameObject.transform.position.y, -550), 1f).SetDelay(Delay).SetEase(Ease.OutCirc);
                card.transform.DORotate(new Vector3(720f, 720f, 720f), 1f).SetDelay(Delay).SetRelative();
                card.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.5f).SetDelay(Delay).SetEase(Ease.OutCirc);
                card.transform.DOScale(new Vector3(0f, 0f, 0f), 0.5f).SetDelay(0.5f + Delay).SetEase(Ease.OutCirc).OnStart(() => {
                    MasterAudio.PlaySound("card_flip_bonus");
                    // The counter is raised as each card starts shrinking, which lowers the deck
                    // label in FixedUpdate.
                    CardBoard.instance.Stats.PlusCardsAnimating++;
                }).OnComplete(() => { CardBoard.instance.Stats.Score += 50; });

                Delay += 0.2f;
            }
        }


        // The UI stays blocked for 1 + Delay, 5.1 in the three-card example, which covers the last
        // card's animation.
        Main.main.SetBlockedUITickCount(1 + Delay); //Para nao poder clicar no meio da animacao
        // The dialog waits Delay + 1 s when deck cards remain, or Delay + 0.5 s when the deck is
        // empty. StartCoroutine by name passes this float as _Delay.
        StartCoroutine("ShowLevelCompletedDialog", CardBoard.instance.Deck.Count > 0 ? Delay + 1: Delay+0.5f);

    }

    /// <summary>
    /// Checa se é o primeiro gesso desse item, caso seja spawna um gesso e retorna true
    /// </summary>
    private bool SpawnIngredint(string name)
    {
        // The key joins the level number and item name, so level 3 with "object_01" gives
        // "Level3_object_01". It is stored before the spawn, so a later completion of the same
        // level returns false and adds no delay.
        if (!Main.main.player.SaveData.LevelItemsFound.Contains("Level" + CardBoard.instance.Level + "_" + name))
        {
            Main.main.player.SaveData.LevelItemsFound.Add("Level" + CardBoard.instance.Level + "_" + name);
            // The sprite is moved to the last card position before Spawn is called with that same
            // position.
            MapSprite.transform.position = CardBoard.instance.LastCardPosition;
            MapSprite.Spawn(CardBoard.instance.LastCardPosition, name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// After the given delay, it checks once per frame and waits until the coin bonus reaches zero
    /// and no task needs waiting. Only then does it show the completed dialog with the number of
    /// cards still on the table.
    /// </summary>
    public IEnumerator ShowLevelCompletedDialog(float _Delay)
    {
        yield return new WaitForSeconds(_Delay);

        while (CoinBonus.TotalCoinBonus > 0)
            yield return null;

        while (BoardTasks.instance.NeedWait())
            yield return null;
        
        dialogLevelCompleted.Show(CardBoard.instance.Mesa.Count);
        yield break;

    }
}
