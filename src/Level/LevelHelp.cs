/*
 * Shows one-time tutorial prompts during a level. On each physics tick it waits until play is
 * running and no UI blocks it, counts down an initial delay, then walks an ordered chain of
 * conditions and shows the first prompt whose saved help flag is still false. A prompt sets its
 * flag in the player's save data as soon as it opens, and the branch returns, so at most one
 * prompt opens per tick. Most prompts pull the relevant board objects forward in z and animate one
 * or two arrow sprites toward them. The callback stored in the dialog's OnHelpClosed undoes both
 * when the dialog closes.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class LevelHelp : MonoBehaviour
{
    /// <summary>
    /// While true, FixedUpdate shows nothing; this class only reads it.
    /// </summary>
    public bool ShowingHelp;
    /// <summary>
    /// Assigned in Awake; if more than one instance wakes, the last one wins.
    /// </summary>
    public static LevelHelp instance;
    public tk2dSprite ArrowHelp;
    /// <summary>
    /// Second arrow, used only by the key-and-lock prompt, which points at two cards at once.
    /// </summary>
    public tk2dSprite ArrowHelp2;
    /// <summary>
    /// Seconds of eligible play before the first prompt. It only counts down on ticks that pass the
    /// gate in FixedUpdate, and nothing in this class sets it back, so once it reaches zero each
    /// later prompt can appear on the very next qualifying tick.
    /// </summary>
    public float WaitHelp = 1;

    void Start()
    {
    }

    public void Awake()
    {
        instance = this;
    }

    void FixedUpdate()
    {
        // Gate: no prompt unless CardBoard reports play is running, no help is flagged as showing,
        // the UI isn't blocked and no modal dialog is open. Returning here also pauses the
        // WaitHelp countdown.
        if (!CardBoard.instance.PlayingAMaisDeUmSegundo() || ShowingHelp || Main.main.BlockedUITickCount > 0 ||
            Utils.ModalDialogs.Count > 0)
            return;

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so with a 0.02 s step the
        // default WaitHelp of 1 runs out after 50 qualifying ticks.
        WaitHelp -= Time.deltaTime;

        if (WaitHelp > 0) return;


        // Golden skull prompt, shown the first time the board reports any star. The branch order
        // from here down is the priority order, and every branch that fires ends the tick with
        // return.
        if (!Main.main.player.SaveData.PlayerHelp.GoldenSkull && CardBoard.instance.Stats.TotalStars > 0)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("help2"), true);
            // The flag is set when the prompt opens, not when it closes, so this condition can't
            // match again on later ticks while the dialog is still up.
            Main.main.player.SaveData.PlayerHelp.GoldenSkull = true;
            ArrowHelp.gameObject.SetActive(true);
            // The arrow sits 50 left of and 30 below the combo display at z -550, rotated 45
            // degrees.
            ArrowHelp.transform.position = new Vector3(ScoreCombo.instance.transform.position.x - 50,
                ScoreCombo.instance.transform.position.y - 30, -550);
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 45);
            // The arrow grows from zero to 0.8 with an overshooting ease, then bobs forever. The
            // relative yoyo loop moves it (-50, -50) from its start over 0.5 s and back again,
            // repeating until killed.
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(-50, -50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            // Brings the combo display to the arrow's depth. The close callback moves it back by
            // +550, and the two offsets must match or the display ends up displaced.
            ScoreCombo.instance.transform.Translate(0, 0, -550);
            // OnHelpClosed is assigned, not added to, so each prompt replaces any earlier
            // callback; the discard only drops the value of the assignment.
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                // Kill every tween on this transform first: the bob loop never ends on its own,
                // and an unfinished grow tween would fight the shrink.
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    // Deactivated only once the 0.3 s shrink completes.
                    ArrowHelp.gameObject.SetActive(false);
                });
                ScoreCombo.instance.transform.Translate(0, 0, 550);
            };
            return;
        }

        // Card comparison prompt, only on active level 1, once the flipped deck has a card and its
        // first card has stopped tweening, so the prompt waits for that card to finish animating.
        if (!Main.main.player.SaveData.PlayerHelp.HelpLowerHigherCard &&
                 CardBoard.instance.DeckVirado.Count > 0 &&
                 !DOTween.IsTweening(CardBoard.instance.DeckVirado[0].transform) &&
                 Main.main.player.SaveData.ActiveLevel == 1)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("help1"), false);
            Main.main.player.SaveData.PlayerHelp.HelpLowerHigherCard = true;
            // Picks the first table card with nothing on top and pulls it forward. If every card
            // is covered, sf stays null and the arrow placement below throws.
            Card sf = null;
            foreach (var card in CardBoard.instance.Mesa)
                if (!card.ComCartaEmCima)
                {
                    card.transform.Translate(0, 0, -550);
                    sf = card;
                    break;
                }

            ArrowHelp.gameObject.SetActive(true);
            // The arrow is offset up and right of the card (+100, +120), rotated 230 degrees, and
            // bobs toward (+50, +50).
            ArrowHelp.transform.position = new Vector3(sf.transform.position.x + 100,
                sf.transform.position.y + 120, -550);
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 230);
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(50, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            // The last card of the flipped deck is pulled forward as well.
            CardBoard.instance.DeckVirado[CardBoard.instance.DeckVirado.Count - 1].transform.Translate(0, 0, -550);
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                // The index is taken when the dialog closes, so the card moved back is whichever
                // card is last at that moment.
                CardBoard.instance.DeckVirado[CardBoard.instance.DeckVirado.Count - 1].transform.Translate(0, 0, 550);
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp.gameObject.SetActive(false);
                });
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.Task1 && CardBoard.instance.Level == 1 &&
                 CardBoard.instance.SubLevel == "b")
        {
            // Task prompt for level 1, sublevel "b". The arrow is placed 200 right of the task
            // board and 430 above the deck, rotated 145 degrees, bobbing toward (-50, +50), and
            // the task board itself is pulled forward.
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("tutorial_task"), true, 100);
            Main.main.player.SaveData.PlayerHelp.Task1 = true;
            ArrowHelp.gameObject.SetActive(true);
            ArrowHelp.transform.position =
                new Vector3(BoardTasks.instance.transform.position.x + 200,
                    CardBoard.instance.DeckGameObject.transform.position.y + 430, -550);
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 145);
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(-50, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            BoardTasks.instance.transform.Translate(0, 0, -550);
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp.gameObject.SetActive(false);
                });
                BoardTasks.instance.transform.Translate(0, 0, 550);
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.Task2 && CardBoard.instance.Level == 4)
        {
            // Same arrow placement and highlight as the first task prompt, shown on level 4 under
            // its own flag.
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("tutorial_task2"), true, 100);
            Main.main.player.SaveData.PlayerHelp.Task2 = true;
            ArrowHelp.gameObject.SetActive(true);
            ArrowHelp.transform.position =
                new Vector3(BoardTasks.instance.transform.position.x + 200,
                    CardBoard.instance.DeckGameObject.transform.position.y + 430, -550);
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 145);
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(-50, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            BoardTasks.instance.transform.Translate(0, 0, -550);
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp.gameObject.SetActive(false);
                });
                BoardTasks.instance.transform.Translate(0, 0, 550);
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.Deck && Main.main.player.SaveData.Level(2).Played)
        {
            // The deck prompt appears once level 2 is recorded as played, on whatever level is
            // running.
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("tutorial_deck"), true, 100);
            Main.main.player.SaveData.PlayerHelp.Deck = true;
            // Shifts the collider on the dialog's first child to z -100 while this prompt is open.
            // The close callback writes back a fixed -0.19, not the value it held before.
            Level.instance.dialogHelp.transform.GetChild(0).GetComponent<BoxCollider>().center =
                new Vector3(0, 0, -100);
            ArrowHelp.gameObject.SetActive(true);
            // The arrow sits 50 left of and 130 above the deck, rotated 270 degrees, bobbing by 50
            // on y.
            ArrowHelp.transform.position =
                new Vector3(CardBoard.instance.DeckGameObject.transform.position.x - 50,
                    CardBoard.instance.DeckGameObject.transform.position.y + 130, -550);
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 270);
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(0, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            CardBoard.instance.DeckGameObject.transform.Translate(0, 0, -550);
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp.gameObject.SetActive(false);
                });
                CardBoard.instance.DeckGameObject.transform.Translate(0, 0, 550);
                Level.instance.dialogHelp.transform.GetChild(0).GetComponent<BoxCollider>().center =
                    new Vector3(0, 0, -0.19f);
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.KeyLock &&
                 CardBoard.instance.Stats.TemCardKeyLock.Count > 0)
        {
            // Key and lock prompt. The loop keeps the first Key-type card and the first card with
            // a "lock" obstacle, and pulls each one forward. Both must exist in the list; if
            // either stays null, the arrow placement below throws.
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("helpkeylock"), true, -200);
            Main.main.player.SaveData.PlayerHelp.KeyLock = true;
            Card Key1 = null;
            Card Lock1 = null;
            foreach (var t in CardBoard.instance.Stats.TemCardKeyLock)
            {
                if (t.Info.CardType == CardType.Key && Key1 == null)
                {
                    Key1 = t;
                    // A single card that matches both tests is shifted twice here and moved back
                    // twice on close, so it still ends at its start.
                    t.transform.Translate(0, 0, -550);
                }

                if (t.Obstacle == "lock" && Lock1 == null)
                {
                    Lock1 = t;
                    t.transform.Translate(0, 0, -550);
                }
            }

            ArrowHelp.gameObject.SetActive(true);
            ArrowHelp.transform.position =
                new Vector3(Key1.transform.position.x, Key1.transform.position.y + 130, -550);
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 270);
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(0, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            // Second arrow over the lock, set up the same way as the first.
            ArrowHelp2.gameObject.SetActive(true);
            ArrowHelp2.transform.position =
                new Vector3(Lock1.transform.position.x, Lock1.transform.position.y + 130, -550);
            ArrowHelp2.transform.localEulerAngles = new Vector3(0, 0, 270);
            ArrowHelp2.transform.localScale = Vector3.zero;
            ArrowHelp2.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp2.transform.DOLocalMove(new Vector3(0, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp.gameObject.SetActive(false);
                });
                DOTween.Kill(ArrowHelp2.transform);
                ArrowHelp2.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp2.gameObject.SetActive(false);
                });
                Key1.transform.Translate(0, 0, 550);
                Lock1.transform.Translate(0, 0, 550);
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.HammerRock &&
                 CardBoard.instance.Stats.TemHammerRock.Count > 0)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("helphammerrock"), true,
                -264);
            Main.main.player.SaveData.PlayerHelp.HammerRock = true;
            // Indexes 7 and 8 are fixed, so the list must hold at least nine entries when this
            // prompt fires or the lookup throws. This prompt shows no arrow.
            CardBoard.instance.Stats.TemHammerRock[7].transform.Translate(0, 0, -550);
            CardBoard.instance.Stats.TemHammerRock[8].transform.Translate(0, 0, -550);

            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                CardBoard.instance.Stats.TemHammerRock[7].transform.Translate(0, 0, 550);
                CardBoard.instance.Stats.TemHammerRock[8].transform.Translate(0, 0, 550);
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.WaterFire && CardBoard.instance.Stats.TemWaterFire.Count > 0)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("helpwaterfire"), true,
                -264);
            Main.main.player.SaveData.PlayerHelp.WaterFire = true;
            Card Fire = null;
            // Every water card is pulled forward by 520. For fire, the loop keeps overwriting
            // Fire, so the last fire card in the list is the one highlighted; with no fire card,
            // Fire stays null and the next line throws.
            foreach (var t in CardBoard.instance.Stats.TemWaterFire)
                if (t.Info.Obstacle == "water")
                {
                    t.transform.Translate(0, 0, -520);
                }
                else if (t.Info.Obstacle == "fire")
                {
                    Fire = t;
                }

            Fire.transform.Translate(0, 0, -520);
            // Clear(true) also empties the child particle systems, and Play then restarts the
            // effect from scratch.
            Fire.FireAnimation.GetComponent<ParticleSystem>().Clear(true);
            Fire.FireAnimation.GetComponent<ParticleSystem>().Play();
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                // Re-scans the list at close time to move the water cards back, while Fire is the
                // card captured when the prompt opened.
                foreach (var t in CardBoard.instance.Stats.TemWaterFire)
                    if (t.Info.Obstacle == "water")
                    {
                        t.transform.Translate(0, 0, 520);
                    }

                Fire.transform.Translate(0, 0, 520);
            };
            return;
        }
        else if (!Main.main.player.SaveData.PlayerHelp.Vine && CardBoard.instance.Stats.TemVine.Count > 0)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("helpvine"), true, -200);
            Main.main.player.SaveData.PlayerHelp.Vine = true;
            // Only the first vine card is highlighted.
            CardBoard.instance.Stats.TemVine[0].transform.Translate(0, 0, -550);
            _ = Level.instance.dialogHelp.OnHelpClosed = () => { CardBoard.instance.Stats.TemVine[0].transform.Translate(0, 0, 550); };
            return;
        }

        // The bomb and rocket checks are separate ifs, but every earlier branch returns, so they
        // still run only when nothing above fired.
        if (!Main.main.player.SaveData.PlayerHelp.Bomb && CardBoard.instance.Stats.TemCardBomb)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("helpbomb"), true, -60);
            Main.main.player.SaveData.PlayerHelp.Bomb = true;
            // The bomb is raised by sorting order instead of a z shift; closing sets it to 0, not
            // to its earlier value.
            CardBoard.instance.Stats.TemCardBomb.frontSprite.SortingOrder = 100;
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                CardBoard.instance.Stats.TemCardBomb.frontSprite.SortingOrder = 0;
            };
            return;
        }

        // Last prompt in the chain, so it needs no return.
        if (!Main.main.player.SaveData.PlayerHelp.Rocket && CardBoard.instance.Stats.TemCardRocket != null)
        {
            Level.instance.dialogHelp.Show(I2.Loc.LocalizationManager.GetTermTranslation("helprocket"), true, -1);
            Main.main.player.SaveData.PlayerHelp.Rocket = true;
            ArrowHelp.gameObject.SetActive(true);
            ArrowHelp.transform.position =
                new Vector3(CardBoard.instance.Stats.TemCardRocket.transform.position.x,
                    CardBoard.instance.Stats.TemCardRocket.transform.position.y + 130, -550);
            // Arrow placed 130 above the rocket card and rotated 270 degrees, the same setup as
            // the key prompt.
            ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 270);
            ArrowHelp.transform.localScale = Vector3.zero;
            ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetEase(Ease.OutBack);
            ArrowHelp.transform.DOLocalMove(new Vector3(0, 50), 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetRelative().SetEase(Ease.InOutSine);
            CardBoard.instance.Stats.TemCardRocket.transform.Translate(0, 0, -550);
            _ = Level.instance.dialogHelp.OnHelpClosed = () =>
            {
                DOTween.Kill(ArrowHelp.transform);
                ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    ArrowHelp.gameObject.SetActive(false);
                });
                CardBoard.instance.Stats.TemCardRocket.transform.Translate(0, 0, 550);
            };
        }
    }
}
