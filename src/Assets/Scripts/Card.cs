/*
 * Represents one card on a solitaire-style board. It holds the card's saved data (Info) and an
 * undo snapshot (UndoInfo), chooses its sprites, and tracks which cards overlap it through trigger
 * callbacks. It moves itself between CardBoard's lists and parent objects (Deck, Mesa, DeckVirado,
 * DeckVirado2, DeckPowerUps) through the CardPosition setter. A player's click goes to Click,
 * which handles the special card types first; a Mesa card is then tested against the top of a
 * face-up pile with CombinaCom and moved there with FlipToDeckVirado. FixedUpdate runs the ongoing
 * state: auto-flipping uncovered cards, shake tweens on booster targets, fire effects driven by
 * the shared water counters in CardBoard.instance.Stats, and editor labels. The static ListCards
 * holds the enabled cards so UpdateGraphics can redraw them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;

public class Card : MonoBehaviour {
    /// <summary>
    /// Persistent card data (type, number, suit, flipped flag, fixed flag, obstacle); the
    /// properties below read and write through it.
    /// </summary>
    public CardSave Info = new CardSave();
    /// <summary>
    /// Snapshot written by FlipToDeckVirado just before a move and read by Undo to send the card
    /// back.
    /// </summary>
    public CardUndo UndoInfo = new CardUndo();

    /// <summary>
    /// Overlapping cards with a larger local z than this one, i.e. lying beneath it; filled by
    /// OnTriggerEnter and emptied by the Libera methods and OnTriggerExit.
    /// </summary>
    public List<Card> CartasEmBaixo = new List<Card>();
    /// <summary>
    /// Overlapping cards with a smaller local z, i.e. lying on top; while any remain, Click refuses
    /// the card and FixedUpdate will not auto-flip it.
    /// </summary>
    public List<Card> CartasEmCima = new List<Card>();

    /// <summary>
    /// Sprite name built by AdjustCardSprite; it is also copied into the GameObject's name.
    /// </summary>
    private string CardSprite;

    public tk2dSprite frontSprite;
    public tk2dSprite backSprite;

    public GameObject Base;
    public GameObject Selection;
    public GameObject RedSelection;

    public tk2dSprite ObstacleSprite;
    public tk2dSprite ObstacleSpriteFrontLayer;
    public tk2dSpriteAnimator ObstacleSpriteAnimation;

    public GameObject Glow;

    /// <summary>
    /// Drag handler, enabled only in editor mode by Start; MoveBackToDeck releases it.
    /// </summary>
    private tk2dUIDragItemGrid DragItem;

    public TextMeshPro LabelZ;
    public TextMeshPro LabelFixed;

    private CardPosition _cardPosition;

    /// <summary>
    /// True while something covers the card. Trigger callbacks set it between frames, and
    /// FixedUpdate recomputes it from the CartasEmCima count.
    /// </summary>
    public bool ComCartaEmCima;

    /// <summary>
    /// Set when an overlapping card has exactly the same z. It drives RedSelection in the editor,
    /// is cleared at the end of each FixedUpdate and is set again by OnTriggerStay, so it reflects
    /// only current overlaps.
    /// </summary>
    bool ComCartaEmCimaComMesmoZ;

    int OffSetXDeck;

    public GameObject FireAnimation;
    public GameObject Smoke;

    /// <summary>
    /// Keeps sfx_fire from being started again on every FixedUpdate while the fire burns.
    /// </summary>
    public bool PlayingFireSound;

    /// <summary>
    /// Set once the extinguish sequence starts, so FixedUpdate does not restart it every frame
    /// while the shake tween runs.
    /// </summary>
    public bool KillingFire;

    /// <summary>
    /// Every enabled card adds itself in OnEnable and removes itself in OnDisable; UpdateGraphics
    /// walks this list.
    /// </summary>
    public static List<Card> ListCards = new List<Card>();
    /// <summary>
    /// Looping shake-scale tween used while the card is a booster, key or hammer target; null when
    /// the card is not shaking.
    /// </summary>
    private Tweener TremeTween;

    /// <summary>
    /// Slot snapshot read by ShuffleCard: the position, rotation and face state that this card, or
    /// the card it swaps with, moves to.
    /// </summary>
    public Vector3 PositionBeforeShuffle;
    public Vector3 RotationBeforeShuffle;
    public bool FlippedBeforeShuffle;

    /// <summary>
    /// Marks a card already moved in the current shuffle, so ShuffleCard neither runs on it again
    /// nor picks it as a partner.
    /// </summary>
    public bool JaFezShuffle;


    /// <summary>
    /// The setter keeps the board's obstacle counters in step. Clearing "water" lowers
    /// Stats.WaterCards. Setting "water" raises both WaterCards and FirePower. Setting "fire"
    /// registers the card in TemWaterFire and hides ObstacleSprite, because fire is drawn by
    /// FireAnimation instead.
    /// </summary>
    public string Obstacle {
        get { return Info.Obstacle; }
        set {
            // The getter still returns the old value here, so this detects the water-to-empty
            // transition before Info is overwritten.
            if (Obstacle == "water" && value == string.Empty)
                CardBoard.instance.Stats.WaterCards--;

            if (value == "fire")
                CardBoard.instance.Stats.TemWaterFire.Add(this);

            Info.Obstacle = value;

            // Any other non-empty obstacle is drawn by looking up a sprite whose name is the
            // obstacle string itself.
            if (value != string.Empty && value != "fire") {
                if (value == "water") {
                    CardBoard.instance.Stats.WaterCards++;
                    CardBoard.instance.Stats.FirePower++;
                }
                ObstacleSprite.SetSprite(value);
                ObstacleSprite.gameObject.SetActive(true);
            }
            else
                ObstacleSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Setting the suit redraws the sprite right away.
    /// </summary>
    public Naipe CardNaipe {
        get { return Info.CardNaipe; }
        set {
            Info.CardNaipe = value;
            AdjustCardSprite();
        }
    }

    /// <summary>
    /// Setting the number redraws the sprite right away; for special card types AdjustCardSprite
    /// resets the number to -1.
    /// </summary>
    public int CardNumber {
        get { return Info.CardNumber; }
        set {
            Info.CardNumber = value;
            AdjustCardSprite();
        }
    }

    /// <summary>
    /// The setter leaves the list of the old position and joins the list of the new one, then
    /// reparents under that pile's GameObject. Assigning the same position again removes the card
    /// and appends it, which moves it to the end of that list.
    /// </summary>
    public CardPosition CardPosition {
        get { return _cardPosition; }
        set {
            switch (_cardPosition) {
                case CardPosition.Deck:
                    CardBoard.instance.Deck.Remove(this);
                    break;
                case CardPosition.Mesa:
                    CardBoard.instance.Mesa.Remove(this);
                    break;
                case CardPosition.DeckVirado:
                    CardBoard.instance.DeckVirado.Remove(this);
                    break;
                case CardPosition.DeckVirado2:
                    CardBoard.instance.DeckVirado2.Remove(this);
                    break;         
                case CardPosition.DeckPowerUps:
                    CardBoard.instance.DeckPowerUps.Remove(this);
                    break;
            }
            // Assigned between the remove and the add, so the first switch sees the old position
            // and the second sees the new one.
            _cardPosition = value;
            switch (value) {
                case CardPosition.Deck:
                    // Callers such as CardDown and MoveBackToDeck add the card to the list
                    // themselves before setting the position; this check keeps it from appearing
                    // twice.
                    if (!CardBoard.instance.Deck.Contains(this))
                        CardBoard.instance.Deck.Add(this);
                    // Assigning transform.parent keeps the world position, so local coordinates
                    // change; callers set localPosition afterwards when they need a specific spot.
                    transform.parent = CardBoard.instance.DeckGameObject.transform;
                    break;
                case CardPosition.Mesa:
                    if (!CardBoard.instance.Mesa.Contains(this))
                        CardBoard.instance.Mesa.Add(this);
                    transform.parent = CardBoard.instance.MesaGameObject.transform;
                    break;
                case CardPosition.DeckVirado:
                    if (!CardBoard.instance.DeckVirado.Contains(this))
                        CardBoard.instance.DeckVirado.Add(this);
                    transform.parent = CardBoard.instance.DeckViradoGameObject.transform;
                    break;
                case CardPosition.DeckVirado2:
                    if (!CardBoard.instance.DeckVirado2.Contains(this))
                        CardBoard.instance.DeckVirado2.Add(this);
                    transform.parent = CardBoard.instance.DeckVirado2GameObject.transform;
                    break;          
                case CardPosition.DeckPowerUps:
                    if (!CardBoard.instance.DeckPowerUps.Contains(this))
                        CardBoard.instance.DeckPowerUps.Add(this);
                    transform.parent = CardBoard.instance.DeckPowerUpsGameObject.transform;
                    break;
            }
        }
    }

    void Start() {
        DragItem = gameObject.GetComponent<tk2dUIDragItemGrid>();
        // Dragging is only possible while the board is in editor mode.
        DragItem.enabled = CardBoard.instance.EditorMode;
        AdjustCardSprite();
    }

    /// <summary>
    /// Rebuilds the card's look from Info. For standard cards the rank and suit form the name, for
    /// example Heart 12 becomes "Q_H" and Spade 7 becomes "7_S". Special types use fixed sprite
    /// names, get CardNumber -1 and may register themselves in CardBoard.instance.Stats. It also
    /// picks the card back and names the GameObject.
    /// </summary>
    public void AdjustCardSprite() {
        // Flipped true faces the front (y 0); false turns Base to y 180 and shows the back.
        Base.transform.localEulerAngles = new Vector3(0, (Info.Flipped) ? 0 : 180, 0);
        // Restores full opacity, which BombaVaiExplodir fades out through frontSprite.color.
        frontSprite.color = Color.white;
        switch (Info.CardType) {
            case CardType.Card:
                switch (Info.CardNaipe) {
                    case Naipe.Club:
                        CardSprite = "_C";
                        break;
                    case Naipe.Diamond:
                        CardSprite = "_D";
                        break;
                    case Naipe.Heart:
                        CardSprite = "_H";
                        break;
                    case Naipe.Spade:
                        CardSprite = "_S";
                        break;
                }
                // Ranks 2 to 10 are written as digits, 11 to 13 as J, Q and K, and 1 as A; any
                // other value also falls back to its digits, for example 0 of clubs becomes "0_C".
                if (Info.CardNumber <= 10 && Info.CardNumber > 1)
                    CardSprite = Info.CardNumber + CardSprite;
                else if (Info.CardNumber == 11)
                    CardSprite = 'J' + CardSprite;
                else if (Info.CardNumber == 12)
                    CardSprite = 'Q' + CardSprite;
                else if (Info.CardNumber == 13)
                    CardSprite = 'K' + CardSprite;
                else if (Info.CardNumber == 1)
                    CardSprite = 'A' + CardSprite;
                else
                    CardSprite = Info.CardNumber + CardSprite;
                break;
            case CardType.Bomb:
                CardSprite = "card_bomb";
                // CardNumber -1 means that, by number, CombinaCom matches no rank from 1 to 13;
                // only a Joker receiver matches it.
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemCardBomb = this;
                break;
            case CardType.Joker:
                CardSprite = "card_joker";
                Info.CardNumber = -1;
                break;
            case CardType.Key:
                CardSprite = "key";
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemCardKeyLock.Add(this);
                break;
            case CardType.Hammer:
                CardSprite = "hammer";
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemHammerRock.Add(this);
                break;
            case CardType.CoinCard:
                CardSprite = "bonus_coin_card";
                Info.CardNumber = -1;
                break;
            case CardType.RocketDown:
                CardSprite = "rocketdown";
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemCardRocket = this;
                break;
            case CardType.RocketLeft:
                CardSprite = "rocketleft";
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemCardRocket = this;
                break;
            case CardType.RocketRight:
                CardSprite = "rocketright";
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemCardRocket = this;
                break;
            case CardType.RocketUp:
                CardSprite = "rocketup";
                Info.CardNumber = -1;
                CardBoard.instance.Stats.TemCardRocket = this;
                break;
            case CardType.Shuffle:
                CardSprite = "card_shuffle";
                Info.CardNumber = -1;
                break;
            case CardType.Undo:
                CardSprite = "card_undo";
                Info.CardNumber = -1;
                break;
            case CardType.ExtraCards:
                CardSprite = "card_extracards";
                Info.CardNumber = -1;
                break;
            case CardType.CrystalBall:
                CardSprite = "card_crystalball";
                Info.CardNumber = -1;
                break;
            case CardType.ExtraSlot:
                CardSprite = "card_keyslot";
                Info.CardNumber = -1;
                break;
            case CardType.Sword:
                CardSprite = "card_sword";
                Info.CardNumber = -1;
                break;
            case CardType.Cannon:
                CardSprite = "card_cannon";
                Info.CardNumber = -1;
                break;
            // Any CardType without a case here stops with an exception rather than showing a wrong
            // sprite.
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Standard cards take their sprite from Main's card collection; special cards look up
        // their name in the collection of the back sprite.
        if (Info.CardType == CardType.Card)
            frontSprite.SetSprite(Main.main.CardSpriteColletion(), CardSprite);
        else
            frontSprite.SetSprite(backSprite.Collection, CardSprite);
   
    
    
        name = CardSprite;
        // The back design follows the saved CardDeck setting 1, 2 or 3; any other value keeps
        // whatever back is already set.
        switch (Main.main.SaveData.CardDeck)
        {
            case 1:
                backSprite.SetSprite("backcard01");
                break;
            case 2:
                backSprite.SetSprite("backcard02");
                break;
            case 3:
                backSprite.SetSprite("backcard03");
                break;
        }

        // Root and water cards are marked face-up. This runs after Base's rotation was chosen
        // above, so the rotation reflects it only on the next AdjustCardSprite call.
        if (Obstacle == "root" || Obstacle == "water")
            Info.Flipped = true;
    }

    void FixedUpdate() {
        // In the face-up piles, a card with three or more cards above it is hidden entirely; only
        // the top cards of a pile are drawn.
        if (CardPosition == CardPosition.DeckVirado || CardPosition == CardPosition.DeckVirado2) {
            if (CartasEmCima.Count >= 3) {
                frontSprite.gameObject.SetActive(false);
                backSprite.gameObject.SetActive(false);
            }
            else {
                frontSprite.gameObject.SetActive(true);
                backSprite.gameObject.SetActive(true);
            }
        }

        // A shake starts when no shake is running and either an active booster targets this card,
        // or a key is in use and the hovered card is locked, or a hammer is in use and the hovered
        // card has a rock.
        if (TremeTween == null && (LevelBoosters.instance && LevelBoosters.instance.ActiveBooster && LevelBoosters.instance.CardsBoosterVaiAfetar.Contains(this)
            || (CardBoard.instance.UsingKey && 
                CardBoard.instance.FocusedCard == this && 
                Info.Obstacle == "lock" ||
                CardBoard.instance.UsingHammer && 
                CardBoard.instance.FocusedCard == this && 
                (Info.Obstacle == "rock_1" || Info.Obstacle == "rock_2")))) {
            if (CardPosition == CardPosition.Mesa) {
                // SetLoops(-1) repeats forever; only the else branch below stops it. A card that
                // is not on the Mesa never starts shaking.
                TremeTween = gameObject.transform.DOShakeScale(1, new Vector3(0.05f, 0.05f, 0), 30).SetLoops(-1);
            }
        }
        else if (TremeTween != null) {
            gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
            TremeTween.Kill();
            TremeTween = null;
        }

        // Fire is handled only after the board's fly-in animation is finished.
        if (!CardBoard.instance.NeedFinishFlyAnimation) {
            // Fire shows in editor mode, or during play once PlayingAMaisDeUmSegundo returns true.
            FireAnimation.gameObject.SetActive(Obstacle == "fire" && (CardBoard.instance.EditorMode || CardBoard.instance.PlayingAMaisDeUmSegundo()));

            if (FireAnimation.gameObject.activeSelf && !CardBoard.instance.EditorMode && !KillingFire) {
                // When the board has no water cards left, the fire is put out: the sound and
                // particles stop, the card shakes for 1 s, and the obstacle is cleared when the
                // shake completes.
                if (CardBoard.instance.Stats.WaterCards == 0) {
                    MasterAudio.StopAllOfSound("sfx_fire");
                    MasterAudio.PlaySound("sfx_killfire");
                    FireAnimation.GetComponent<ParticleSystem>().Stop();
                    KillingFire = true;
                    gameObject.transform.DOShakeRotation(1, new Vector3(0, 0, 15), 30).OnComplete(
                        () => {
                            Obstacle = string.Empty;
                        });
                }
                else {
                    if (!PlayingFireSound) {
                        MasterAudio.PlaySound("sfx_fire");
                        PlayingFireSound = true;
                    }
                    // The flame width follows the ratio of Stats.WaterCards to Stats.FirePower,
                    // times 30, so it narrows as water cards are cleared.
                    FireAnimation.transform.localScale = new Vector3(30 * (CardBoard.instance.Stats.WaterCards / CardBoard.instance.Stats.FirePower), 30, 1);
                }
            }
        }

        // The list is the source of truth each step; it overrides whatever the trigger callbacks
        // set in between.
        ComCartaEmCima = CartasEmCima.Count > 0;

        if (CardBoard.instance.EditorMode) {
            LabelZ.gameObject.SetActive(CardBoard.instance.EditorMode && _cardPosition == CardPosition.Mesa);
            LabelFixed.gameObject.SetActive(Info.FixedCard);
            // Shows the depth negated, so a card at z -3 reads "3" and cards nearer the camera
            // show larger numbers.
            LabelZ.text = (-transform.localPosition.z).ToString();

            Selection.gameObject.SetActive(SelectionArea.instance.CardsInSelection.Contains(this));
            RedSelection.gameObject.SetActive(ComCartaEmCimaComMesmoZ);
        }

        // In the power-up row, the hovered card slides up at 100 units per second to y 30, and the
        // others slide back down to y 0. Both moves wait while a DOTween tween runs on the
        // transform, and a card at local x 0 is not pulled down.
        if (CardPosition == CardPosition.DeckPowerUps) {
            if (CardBoard.instance.FocusedCard == this && !DOTween.IsTweening(transform)) {
                transform.Translate(0, Time.deltaTime * 100, 0);
                if (transform.localPosition.y > 30)
                    transform.localPosition = new Vector3(transform.localPosition.x, 30, transform.localPosition.z);
            }
            else {
                if (transform.localPosition.x != 0 && !DOTween.IsTweening(transform)) {
                    transform.Translate(0, -Time.deltaTime * 100, 0);
                    if (transform.localPosition.y < 0)
                        transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
                }
            }
        }

        
        // Flip Card
        if (CardBoard.instance.PlayingAMaisDeUmSegundo() && LevelBoosters.instance.ActiveBooster == null &&
            Main.main.BlockedUITickCount <= 0 && CardPosition == CardPosition.Mesa && !ComCartaEmCima && !Info.Flipped && PodeVirar()) {
            // Auto-flip: an uncovered, face-down Mesa card turns over once play has started, no
            // booster is active, the UI is not blocked and its obstacle allows flipping.
            FlipAnimating();
        }
        // Cleared here and raised again by OnTriggerStay before the next step if the same-z
        // overlap still exists.
        ComCartaEmCimaComMesmoZ = false;
    }

    public void LateUpdate() {
    }

    /// <summary>
    /// Classifies the newcomer by local z: a larger z goes into CartasEmBaixo and a smaller z into
    /// CartasEmCima, unless this card sits in the power-up row. An equal z goes into neither list
    /// and only raises the same-z flag; a collider that is not tagged Card clears that flag.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Card")) {
            if (other.transform.localPosition.z > transform.localPosition.z)
                CartasEmBaixo.Add(other.GetComponent<Card>());
        }
        if (other.CompareTag("Card")) {
            if (other.transform.localPosition.z < transform.localPosition.z && CardPosition != CardPosition.DeckPowerUps) {
                ComCartaEmCima = true;
                CartasEmCima.Add(other.GetComponent<Card>());
            }
        }
        if (other.CompareTag("Card") && other.transform.localPosition.z == transform.localPosition.z) {
            ComCartaEmCimaComMesmoZ = CardPosition != CardPosition.DeckPowerUps;
        }
        else {
            ComCartaEmCimaComMesmoZ = false;
        }
    }

    /// <summary>
    /// Raises the flags again for ongoing overlaps, since FixedUpdate overwrites ComCartaEmCima and
    /// clears the same-z flag on each step.
    /// </summary>
    public void OnTriggerStay(Collider other) {
        if (other.CompareTag("Card")) {
            if (other.transform.localPosition.z < transform.localPosition.z)
                ComCartaEmCima = CardPosition != CardPosition.DeckPowerUps;
        }
        if (other.CompareTag("Card")) {
            if (other.transform.localPosition.z == transform.localPosition.z) {
                ComCartaEmCimaComMesmoZ = CardPosition != CardPosition.DeckPowerUps;
            }
        }
    }

    /// <summary>
    /// Removes the pair from both cards' lists in both directions, so the two cards' views of each
    /// other stay symmetric.
    /// </summary>
    public void OnTriggerExit(Collider other) {
        if (other.CompareTag("Card")) {
            CartasEmCima.Remove(other.GetComponent<Card>());
            CartasEmBaixo.Remove(other.GetComponent<Card>());
            other.GetComponent<Card>().CartasEmCima.Remove(this);
            other.GetComponent<Card>().CartasEmBaixo.Remove(this);
            ComCartaEmCima = CartasEmCima.Count > 0;
        }
        if (other.CompareTag("Card")) {
            if (other.transform.localPosition.z == transform.localPosition.z) {
                ComCartaEmCimaComMesmoZ = false;
            }
        }
    }

    /// <summary>
    /// Imitates a trigger exit on each card below, passing this card's own collider. Each
    /// OnTriggerExit call also removes that card from this card's CartasEmBaixo, which is why the
    /// loop runs backwards.
    /// </summary>
    public void LiberaCartasEmBaixo() {
        for (var index = CartasEmBaixo.Count-1; index >= 0; index--) {
            Card card = CartasEmBaixo[index];
            
                if (card)
                    card.OnTriggerExit(GetComponent<BoxCollider>());
            
        }
    }


    void Update() {
    }

    /// <summary>
    /// Handles a play click. Editor mode and blocked UI ignore clicks, and keys and hammers act
    /// through CardDown and CardRelease instead. Covered cards are refused, special types are
    /// resolved, and a Mesa card is then matched against the face-up piles. Clicking the deck draws
    /// a card, counting a mistake if a Mesa card could have been played.
    /// </summary>
    public void Click() {
        if (CardBoard.instance.EditorMode || Main.main.BlockedUITickCount > 0)
            return;

        // Keys and hammers are used through press and release (CardDown and CardRelease), not
        // through clicks.
        if (Info.CardType == CardType.Hammer || Info.CardType == CardType.Key) {
            return;
        }

        // Cards still listed on top but no longer in the same position, for example already sent
        // to a pile, are pruned; anything left still blocks the click.
        if (ComCartaEmCima) {
            for (int index = CartasEmCima.Count - 1; index >= 0; index--) {
                Card card = CartasEmCima[index];
                if (card.CardPosition != CardPosition) {
                    card.CartasEmBaixo.Remove(this);
                    CartasEmCima.Remove(card);
                }
            }
            if (CartasEmCima.Count > 0)
                return;
        }

        // A locked card only shakes and plays a sound here; PodeCombinar then returns false for
        // "lock", so the click goes no further.
        if (Info.Obstacle == "lock") {
            if (!DOTween.IsTweening(ObstacleSprite.transform))
                ObstacleSprite.transform.DOShakeRotation(0.3f, new Vector3(0, 0, 5), 10);
            MasterAudio.PlaySound("sfx_locked");
        }

        switch (Info.CardType) {
            case CardType.Bomb:
                // With the sword active, a bomb falls through to the normal Mesa path and can be
                // cut like any other target.
                if (Info.Obstacle == string.Empty) {
                    if (CardBoard.instance.UsingJusticeSword)
                        break;
                    ExplodeBomb();
                    return;
                }
                break;
            case CardType.CoinCard:
                GetComponent<Collider>().enabled = false;
                // Records the find as "level_x_y_type" from the truncated world position; for
                // example level 5 at (120.7, -33.2) gives "5_120_-33_CoinCard".
                Main.main.player.SaveData.LevelItemsFound.Add(Main.main.player.SaveData.ActiveLevel + "_" + (int) transform.position.x + "_" + (int) transform.position.y + "_" + Info.CardType.ToString());
                CoinBonus.Spawn(50, transform.position);
                transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
                    CardBoard.instance.Mesa.Remove(this);
                    gameObject.SetActive(false);
                });
                return;
            case CardType.RocketLeft:
            case CardType.RocketRight:
            case CardType.RocketUp:
            case CardType.RocketDown:
                if (!CardBoard.instance.UsingJusticeSword) {
                    RocketExplode(Info.CardType);
                    return;
                }
                break;
            case CardType.Joker:
            case CardType.Shuffle:
            case CardType.ExtraCards:
            case CardType.ExtraSlot:
            case CardType.Undo:
            case CardType.CrystalBall:
            case CardType.Sword:
            case CardType.Cannon:
                // A power-up card on the Mesa is recorded and opens the new-booster dialog. From
                // the power-up row it is played onto pile 1. Anywhere else it resets the idle
                // counter and continues to the matching code.
                CardBoard.instance.CanUseUndowNow = false;
                if (CardPosition == CardPosition.Mesa) {
                    Main.main.player.SaveData.LevelItemsFound.Add(Main.main.player.SaveData.ActiveLevel + "_" + (int) transform.position.x + "_" + (int) transform.position.y + "_" + Info.CardType.ToString());
                    Level.instance.dialogNewBooster.Show(this);
                    return;
                }
                else if (CardPosition == CardPosition.DeckPowerUps) {
                    FlipToDeckVirado(1);
                    MasterAudio.PlaySound("sfx_wildcard");
                    return;
                }
                else
                    CardBoard.instance.TotalViradasSemUtilidade = 0;
                break;
        }

        // Obstacles other than water and root block any further action.
        if (!PodeCombinar())
            return;

        // Clicking the deck while a Mesa card could match the pile-1 top counts as one mistake and
        // shakes the first such card. The deck still draws afterwards.
        if (CardPosition == CardPosition.Deck) {
            if (CardBoard.instance.DeckVirado.Count > 0)
            {
                foreach (Card card in CardBoard.instance.Mesa)
                {
                    if (!card.ComCartaEmCima && card.PodeCombinar() && card.CombinaCom(CardBoard.instance.DeckVirado[CardBoard.instance.DeckVirado.Count - 1]))
                    {
                        card.Treme();
                        CardBoard.instance.Stats.Mistakes++;
                        MasterAudio.PlaySound("sfx_miss");
                        CardBoard.instance.TotalViradasSemUtilidade = 0;

                        // The undo tip is shown only on the player's first mistake, and only while
                        // Undo boosters are owned.
                        if (!Main.main.player.SaveData.PlayerHelp.FirstMistake && LevelBooster.BoosterUndo.Qtde > 0)
                        {
                            Main.main.player.SaveData.PlayerHelp.FirstMistake = true;
                            LevelBoosters.instance.TrazPraPrimeiro(LevelBooster.BoosterUndo);
                            Level.instance.dialogTryBooster.Show(LevelBooster.BoosterUndo, true, 2f);
                        }
                        break;
                    }
                }                
            }
            CardBoard.instance.ViraCartaSeTiverNoDeck();
        }

        if (CardPosition == CardPosition.Mesa) {
            // With the sword active, only booster targets are cut: the card leaves the Mesa, one
            // sword is spent, 100 points are awarded, and the card is hidden and disabled after 1
            // s. Clicks on any other card do nothing.
            if (CardBoard.instance.UsingJusticeSword) {
                if (LevelBoosters.instance.CardsBoosterVaiAfetar.Contains(this))
                {
                    if (Obstacle == "water")
                        ExplodeWater();
                    CardBoard.instance.Mesa.Remove(this);

                    Main.main.player.SaveData.Boosters.Sword--;

                    CardBoard.instance.UsingJusticeSword = false;
                    LevelBoosters.instance.Close();
                    CortaCarta.Spawn(transform, frontSprite.Collection, frontSprite.CurrentSprite.name);
                    ScoreBonusText.Spawn(100, transform.position);
                    CardBoard.instance.Stats.SetLastCard(this);
                    frontSprite.gameObject.SetActive(false);
                    backSprite.gameObject.SetActive(false);
                    gameObject.transform.DOMoveY(-1000, 0.01f).OnComplete(()=> { gameObject.SetActive(false); }).SetDelay(1);
                }
                return;
            }

            // Pile 1 is tested last, so it wins when both piles match. For example, with pile 1
            // showing 5, pile 2 showing 7 and a click on 6, the card goes to pile 1.
            int deck = -1;
            if (CardBoard.instance.Deck2Unlocked)
                if (CardBoard.instance.CartaDeckVirado2().CombinaCom(this))
                    deck = 2;

            if (CardBoard.instance.CartaDeckVirado().CombinaCom(this))
                deck = 1;

            if (deck != -1) {
                // Raised on each match; the points below grow with it.
                CardBoard.instance.Stats.CardsCombo++;

                // A root match spends the pile's top card to remove the root instead of moving
                // this card. The pile card flies below this card, spins eight turns and drops
                // away, while this card stays on the Mesa.
                if (Obstacle == "root") {
                    Card _lastCard = deck == 1 ? CardBoard.instance.DeckVirado.Last() : CardBoard.instance.DeckVirado2.Last();

                    // The top card belongs to only one of the two piles; removing it from both
                    // avoids checking which.
                    CardBoard.instance.DeckVirado.Remove(_lastCard);
                    CardBoard.instance.DeckVirado2.Remove(_lastCard);
                    
                    _lastCard.transform.DOMove(new Vector3(transform.position.x, transform.position.y - 50, -100), 1.5f).SetEase(Ease.OutQuint);
                    _lastCard.transform.DORotate(new Vector3(0f, 0f, 2880), 2.5f, RotateMode.FastBeyond360);
                    _lastCard.transform.DOMoveY(-1500, 1f).SetDelay(1.5f).SetEase(Ease.OutBack);
                    MasterAudio.PlaySound("sfx_rootunlock");

                    // Moving to its own position acts as a 1.5 s timer, so the root clears once
                    // the spent card has flown off.
                    transform.DOMove(transform.position, 1.5f).OnComplete(() => {
                        Obstacle = string.Empty;
                        PoolManager.Pools["level"].Spawn("RootUnlock", transform.position, Quaternion.identity);
                    });
                    CardBoard.instance.Stats.SetLastCard(this);
                    CardBoard.instance.CanUseUndowNow = false;
                    
                }
                else {
                    MasterAudio.PlaySound("match1");
                    FlipToDeckVirado(deck);
                    CardBoard.instance.LastCardPosition = transform.position;
                    // 100 points plus 10 for each earlier match in the combo; the third match in a
                    // row scores 120.
                    var points = 100 + ((CardBoard.instance.Stats.CardsCombo - 1) * 10);
                    ScoreBonusText.Spawn((int) points, transform.position);
                    // Drops this card from its neighbours' overlap lists, so the cards it covered
                    // can flip on their next FixedUpdate.
                    LiberaCarta();
                    CardBoard.instance.TotalViradasSemUtilidade = 0;
                    CardBoard.instance.Stats.SetLastCard(this);
                }
            }
            else {
                CardBoard.instance.Stats.Mistakes++;
                Treme();
            }
        }
    }

    /// <summary>
    /// Flipping is allowed with no obstacle, a root or water; the same three values also allow
    /// matching in PodeCombinar.
    /// </summary>
    bool PodeVirar() {
        return Obstacle == string.Empty || Obstacle == "root" || Obstacle == "water";
    }

    public bool PodeCombinar() {
        return Obstacle == string.Empty || Obstacle == "water" || Obstacle == "root";
    }

    /// <summary>
    /// Flies a power-up card from the board to the first booster slot and unlocks the matching
    /// booster. The card moves 500 units forward to stay in front, spins 720 degrees over 1 s and
    /// shrinks to zero between 0.5 s and 1 s. When the move ends it unlocks the booster and removes
    /// itself through Mata. The try dialog appears for types other than Undo.
    /// </summary>
    public void MoveWildCardToPowerUp(bool ShowUseDialog = false) {
        var pos = LevelBoosters.instance.Boosters[0].transform.position;
        transform.Translate(0, 0, -500);
        var _cardbooster = LevelBoosters.instance.PegaBoosterCard(Info.CardType);
        LevelBoosters.instance.TrazPraPrimeiro(_cardbooster);
        transform.DOMove(pos, 1f).OnComplete(()=> {
            _cardbooster.Unlock();
            Mata();
        });
        

        transform.DORotate(new Vector3(0,0, 720), 1f, RotateMode.FastBeyond360).OnComplete(()=> {
           
            if (ShowUseDialog && Info.CardType != CardType.Undo)
                Level.instance.dialogTryBooster.Show(_cardbooster, false, 0f);
        });
        transform.DOScale(Vector3.zero, 0.5f).SetDelay(0.5f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// Disables undo, closes any help dialog, plays the explosion effect, and takes the bomb off
    /// the Mesa and out of play.
    /// </summary>
    void ExplodeBomb() {
        CardBoard.instance.CanUseUndowNow = false;

        if (LevelHelp.instance.ShowingHelp)
            Level.instance.dialogHelp.Close();

        Instantiate(Resources.Load("Prefabs/Effects/Explode"), gameObject.transform.position, Quaternion.identity);
        CardBoard.instance.Mesa.Remove(this);
        gameObject.SetActive(false);
        MasterAudio.PlaySound("sfx-bomb-explode");
    }

    /// <summary>
    /// Starts a rocket effect whose direction is the rocket's card type, then removes this card
    /// from the Mesa and disables it.
    /// </summary>
    void RocketExplode(CardType _direction) {
        CardBoard.instance.CanUseUndowNow = false;

        if (LevelHelp.instance.ShowingHelp)
            Level.instance.dialogHelp.Close();

        var rocket = Instantiate(Resources.Load("Prefabs/Effects/Rocket"), gameObject.transform.position, transform.rotation) as GameObject;
        rocket.GetComponent<RocketExplode>().Play(_direction);

        CardBoard.instance.Mesa.Remove(this);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the wrong-card shake. By default the collider is switched off during the 0.3 s shake;
    /// ActiveCollider turns it back on when the shake completes, even if it was never switched off.
    /// </summary>
    void Treme(bool DesativaCollider = true) {
        if (DesativaCollider)
            GetComponent<Collider>().enabled = false;
        gameObject.transform.DOShakeRotation(0.3f, new Vector3(0, 0, 15), 30).OnComplete(ActiveCollider);
        MasterAudio.PlaySound("sfx_wrongcard");
    }

    void ActiveCollider() {
        GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// A Joker receiver matches anything. Otherwise the numbers must differ by exactly one, with
    /// Ace and King also adjacent: 12 and 13 match, 1 and 13 match, 5 and 5 do not.
    /// </summary>
    bool CombinaCom(Card card) {
        return Info.CardType == CardType.Joker || (Info.CardNumber == card.Info.CardNumber - 1 || Info.CardNumber == card.Info.CardNumber + 1 || (Info.CardNumber == 1 && card.CardNumber == 13 || Info.CardNumber == 13 && card.CardNumber == 1));
    }

    /// <summary>
    /// Toggles the face flag and turns Base over in 0.2 s to the matching side (y 180 for the back,
    /// y 0 for the front).
    /// </summary>
    public void FlipAnimating() {
        if (Info.Flipped) {
            Info.Flipped = false;
            Base.transform.DORotate(new Vector3(Base.gameObject.transform.eulerAngles.x, 180, -Base.gameObject.transform.eulerAngles.z), 0.2f, RotateMode.Fast).SetEase(Ease.InSine);
        }
        else {
            Info.Flipped = true;
            Base.transform.DORotate(new Vector3(Base.gameObject.transform.eulerAngles.x, 0, -Base.gameObject.transform.eulerAngles.z), 0.2f, RotateMode.Fast).SetEase(Ease.OutSine);
        }
        MasterAudio.PlaySound("card_flip");
    }

    /// <summary>
    /// Sets the type first, so the AdjustCardSprite calls made by the number and suit setters draw
    /// the right kind of card. The obstacle is applied through its setter so the Stats counters
    /// update. A final redraw runs after the flip and obstacle are in place.
    /// </summary>
    public void Init(CardType _cardtype, int _cardNumber, Naipe _naipe, bool _Flipped, string _Obstacle, bool _Fixed = false) {
        Info.CardType = _cardtype;
        CardNumber = _cardNumber;
        CardNaipe = _naipe;
        Info.Flipped = _Flipped;
        Info.FixedCard = _Fixed;
        Obstacle = _Obstacle;
        transform.localPosition = Vector3.zero;
        AdjustCardSprite();
    }



    // Draging Card
    public void CardDown() {
        // In the editor, the first card pressed becomes the dragged card. If it came from the deck
        // it moves to the Mesa at z -1.
        if (CardBoard.instance.EditorMode) {
            if (CardBoard.instance.DraggingCard == null) {
                CardBoard.instance.DraggingCard = this;
                if (CardBoard.instance.Deck.IndexOf(this) >= 0) {
                    CardBoard.instance.Deck.Remove(this);
                    CardBoard.instance.Mesa.Add(this);
                    CardPosition = CardPosition.Mesa;
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1);
                }
            }
        }

        // With exactly one uncovered lock, the key is used at once and removed. Otherwise,
        // including when no lock is uncovered, key mode starts: the key shows a plain face and
        // every lock card on the Mesa, covered or not, becomes a target for CardRelease.
        if (Info.CardType == CardType.Key) {
            var _keyunlock = new List<Card>();
            foreach (Card card in CardBoard.instance.Mesa) {
                if (card.Obstacle == "lock" && !card.ComCartaEmCima) {
                    _keyunlock.Add(card);
                }
            }

            if (_keyunlock.Count == 1) {
                KeyUnlock.Unlock(this.transform.position, _keyunlock[0]);
                Mata();
            }
            else {
                CardBoard.instance.UsingKey = this;
                CardBoard.instance.UsingKey.frontSprite.SetSprite("plaincard");
                LevelBoosters.instance.CardsBoosterVaiAfetar.Clear();
                foreach (Card card in CardBoard.instance.Mesa) {
                    if (card.Info.Obstacle == "lock") {
                        LevelBoosters.instance.CardsBoosterVaiAfetar.Add(card);
                    }
                }
            }
        }

        // Works like the key: exactly one uncovered rock is smashed at once. Otherwise hammer mode
        // starts, with every rock_1 or rock_2 card on the Mesa as a target.
        if (Info.CardType == CardType.Hammer) {
            var _hammerUnlock = new List<Card>();
            foreach (Card card in CardBoard.instance.Mesa) {
                if (card.Obstacle == "rock_2" || card.Obstacle == "rock_1") {
                    if (!card.ComCartaEmCima)
                        _hammerUnlock.Add(card);
                }
            }

            if (_hammerUnlock.Count == 1) {
                Hammer.UseHammer(transform.position, _hammerUnlock[0]);
                Mata();
            }
            else {
                CardBoard.instance.UsingHammer = this;
                CardBoard.instance.UsingHammer.frontSprite.SetSprite("plaincard");
                LevelBoosters.instance.CardsBoosterVaiAfetar.Clear();
                foreach (Card card in CardBoard.instance.Mesa) {
                    if (card.Info.Obstacle == "rock_1" || card.Obstacle == "rock_2") {
                        LevelBoosters.instance.CardsBoosterVaiAfetar.Add(card);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends an editor drag, and in key or hammer mode applies the tool to this card if it is a
    /// target. Releasing a key on a non-target returns early and leaves key mode on.
    /// </summary>
    public void CardRelease() {
        if (CardBoard.instance.EditorMode) {
            CardBoard.instance.DraggingCard = null;
        }

        if (CardBoard.instance.UsingKey) {
            if (LevelBoosters.instance.CardsBoosterVaiAfetar.Contains(this)) {
                KeyUnlock.Unlock(CardBoard.instance.Key.transform.position, this);
                LevelBoosters.instance.CardsBoosterVaiAfetar.Clear();
                CardBoard.instance.UsingKey.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(CardBoard.instance.UsingKey.Mata);
                CardBoard.instance.UsingKey = null;
                // Blocks the UI for 0.5 s while the key unlock plays.
                Main.main.SetBlockedUITickCount(0.5f);
                if (Level.instance.dialogHelp.gameObject.activeSelf)
                    Level.instance.dialogHelp.Close();
            }
            return;
        }

        if (CardBoard.instance.UsingHammer) {
            if (LevelBoosters.instance.CardsBoosterVaiAfetar.Contains(this)) {
                Hammer.UseHammer(CardBoard.instance.Hammer.transform.position, this);
                CardBoard.instance.UsingHammer.Mata();
                CardBoard.instance.UsingHammer = null;
                LevelBoosters.instance.CardsBoosterVaiAfetar.Clear();
            }
        }
    }

    /// <summary>
    /// FocusedCard drives the hover shake in FixedUpdate and the slide-up of cards in the power-up
    /// row.
    /// </summary>
    void OnMouseEnter() {
        CardBoard.instance.FocusedCard = this;
    }

    void OnMouseExit() {
        CardBoard.instance.FocusedCard = null;
    }

    /// <summary>
    /// Editor-only move back into the deck: ends the drag, restores the list membership and
    /// rotation, drops the card from the selection and re-lays out the deck.
    /// </summary>
    public void MoveBackToDeck() {
        DragItem.ButtonRelease();
        CardBoard.instance.DraggingCard = null;
        CardBoard.instance.Mesa.Remove(this);
        CardBoard.instance.Deck.Add(this);
        CardPosition = CardPosition.Deck;
        transform.localEulerAngles = Vector3.zero;
        SelectionArea.instance.CardsInSelection.Remove(this);
        CardBoard.instance.AlignCardsDeck();
    }

    /// <summary>
    /// Plays the card's entry flight. It saves the final local pose, jumps to 50 units left of the
    /// deck at z 0, then flies back after 0.5 s plus the delay, with a 0.5 s spin starting 0.2 s
    /// later. The UI is blocked until the spin ends; with a 0.2 s delay that is 1.4 s. The collider
    /// stays off until the flight ends, and obstacle sprites and fire stay hidden until
    /// FinishFlyAnimation reveals them.
    /// </summary>
    public void FlyFromDeck(float _delay) {
        gameObject.GetComponent<BoxCollider>().enabled = false;
        var fPos = gameObject.transform.localPosition;
        var fRot = gameObject.transform.localEulerAngles;
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.transform.position = new Vector3(CardBoard.instance.DeckGameObject.transform.position.x - 50, CardBoard.instance.DeckGameObject.transform.position.y, 0);
        transform.DOMove(fPos, 0.5f).SetDelay(0.5f + _delay).SetEase(Ease.InOutSine).OnComplete(() => {
            gameObject.GetComponent<BoxCollider>().enabled = true;
        });

        transform.DORotate(new Vector3(fRot.x, fRot.y, fRot.z + 360), 0.5f, RotateMode.FastBeyond360).SetDelay(0.7f + _delay).SetEase(Ease.OutElastic);

        Main.main.SetBlockedUITickCount(0.7f + _delay + 0.5f);
        if (Obstacle == "rock_2" || Obstacle == "water" || Obstacle == "root" || Obstacle == "lock")
            ObstacleSprite.gameObject.SetActive(false);

        if (Obstacle == "fire") 
            FireAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the card onto face-up pile 1 or 2, taking an undo snapshot first. A draw from the deck
    /// breaks the in-a-row streak unless the card is a Joker. A play from the Mesa makes the
    /// previous top of each pile no longer undoable, so only the newest move can be undone.
    /// </summary>
    public void FlipToDeckVirado(int _Deck) {
        if (LevelHelp.instance.ShowingHelp)
            Level.instance.dialogHelp.Close();

        var _InGame = CardPosition == CardPosition.Mesa;

        if (!_InGame) {
            if (Info.CardType != CardType.Joker)
                CardBoard.instance.Stats.CardsInARow = 0;
        }
        else {
            if (CardBoard.instance.DeckVirado.Count > 0)
                CardBoard.instance.DeckVirado[CardBoard.instance.DeckVirado.Count - 1].UndoInfo.CanUndo = false;
            if (CardBoard.instance.DeckVirado2.Count > 0)
                CardBoard.instance.DeckVirado2[CardBoard.instance.DeckVirado2.Count - 1].UndoInfo.CanUndo = false;
        }

        // The snapshot is taken before CardPosition changes, so Undo knows which position the card
        // came from.
        CardBoard.instance.CanUseUndowNow = true;
        UndoInfo.CanUndo = true;
        UndoInfo.Flipped = Info.Flipped;
        UndoInfo.CardPosition = CardPosition;
        UndoInfo.Position = gameObject.transform.position;
        UndoInfo.Rotation = transform.localEulerAngles;

        frontSprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        backSprite.color = new Color(1, 1, 1, 1);

        Info.Flipped = true;
        CardPosition = _Deck == 1 ? CardPosition.DeckVirado : CardPosition.DeckVirado2;
        // After reparenting, the card is pulled 150 units forward so it passes over the pile while
        // moving.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 150);

        // The target depth comes from the pile's child count, which already includes this card.
        // With 3 children the card lands at z -4, in front of the others.
        if (CardPosition == CardPosition.DeckVirado)
            gameObject.transform.DOLocalMove(new Vector3(0, 0, -CardBoard.instance.DeckViradoGameObject.transform.childCount - 1), 0.4f).SetEase(Ease.InOutSine);
        else {
            gameObject.transform.DOLocalMove(new Vector3(0, 0, -CardBoard.instance.DeckVirado2GameObject.transform.childCount - 1), 0.4f).SetEase(Ease.InOutSine);
            // When pile 2 holds exactly two children after reparenting, undo is switched off for
            // this move.
            if (CardBoard.instance.DeckVirado2GameObject.transform.childCount == 2) {
                UndoInfo.CanUndo = false;
                CardBoard.instance.CanUseUndowNow = false;
            }
        }

        if (_InGame) {
            Base.transform.DORotate(new Vector3(0, 0, 360), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.OutBack);
            Base.gameObject.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutBack);
        }
        else {
            Base.gameObject.transform.DORotate(Vector3.zero, 0.3f).SetEase(Ease.OutSine);
            Base.gameObject.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
        // A card leaving with water clears it here, which lowers the water count and starts
        // putting out fires.
        ExplodeWater();

        //If Level == 1 Desvira mais uma carta
        if (!_InGame)
        if (Main.main.player.SaveData.ActiveLevel == 1 && CardBoard.instance.DeckVirado.Count > 1) {
            Naipe _naipe = Naipe.Club;
            var _num = UnityEngine.Random.Range(1, 5);
            if (_num == 2)
                _naipe = Naipe.Diamond;
            if (_num == 3)
                _naipe = Naipe.Heart;
            if (_num == 4)
                _naipe = Naipe.Spade;

            CardBoard.instance.AddCard(CardPosition.Deck, CardType.Card, UnityEngine.Random.Range(1, 14), _naipe, false, string.Empty, false);
            CardBoard.instance.Deck.Swap(0, CardBoard.instance.Deck.Count - 1);

            CardBoard.instance.AlignCardsDeck();
        }
    }

    /// <summary>
    /// Clears water from this card and schedules KillFire on each burning Mesa card after a random
    /// 0.5 to 1.5 s. Clearing water lowers WaterCards through the setter; when it reaches 0,
    /// FixedUpdate removes the fire obstacles.
    /// </summary>
    public void ExplodeWater() {
        if (Obstacle == "water") {
            CardBoard.instance.CanUseUndowNow = false;
            Obstacle = string.Empty;
            MasterAudio.PlaySound("sfx_water");
            PoolManager.Pools["level"].Spawn("water_dust", transform.position, Quaternion.identity);
            foreach (Card card in CardBoard.instance.Mesa) {
                if (card.Obstacle == "fire") {
                    card.Invoke("KillFire", UnityEngine.Random.Range(0.5f, 1.5f));
                }
            }
        }
    }

    /// <summary>
    /// Only sound and a smoke effect, which returns to the pool after 5 s; the fire obstacle itself
    /// is removed by FixedUpdate.
    /// </summary>
    public void KillFire() {
        MasterAudio.PlaySound("sfx_killfire");
        var fx = PoolManager.Pools["level"].Spawn("Smoke", transform.position, Quaternion.identity);
        PoolManager.Pools["level"].Despawn(fx, 5);
    }

    /// <summary>
    /// Sends the card from a face-up pile back to the deck, face down, with LeanTween. It lands 2
    /// units right and 1 unit in front of the last deck card, or near (-60, -1) when the deck is
    /// empty. It goes to index 0 of the deck list and the deck is re-laid out when the move ends.
    /// </summary>
    public void FlipBackFromDeckVirado() {
        var _posX = -60f;
        var _posZ = -1f;

        if (CardBoard.instance.Deck.Count > 0) {
            _posX = CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 1].transform.localPosition.x;
            _posZ = CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 1].transform.localPosition.z;
        }

        Info.Flipped = false;
        CardPosition = CardPosition.Deck;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 50);
        LeanTween.rotate(Base.gameObject, new Vector3(0, 180, 0), 0.3f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveLocal(gameObject, new Vector3(_posX + 2, 0, _posZ - 1), 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(CardBoard.instance.AlignCardsDeck);
        CardBoard.instance.Deck.Remove(this);
        CardBoard.instance.Deck.Insert(0, this);
    }

    /// <summary>
    /// After the board's fly-in, each obstacle is revealed after a random delay by its Show method,
    /// and the card is registered in the matching Stats list.
    /// </summary>
    public void FinishFlyAnimation() {
        if (Obstacle != string.Empty) {
            // When the obstacle animation finishes, FlyAnimationCompleted restores the static
            // obstacle sprite.
            ObstacleSpriteAnimation.AnimationCompleted = FlyAnimationCompleted;
            if (Obstacle == "rock_2") {
                Invoke("ShowRockAnimating", UnityEngine.Random.Range(2f, 1f));
                CardBoard.instance.Stats.TemHammerRock.Add(this);
            }
            if (Obstacle == "water") {
                Invoke("ShowWaterAnimating", UnityEngine.Random.Range(2f, 1f));
                CardBoard.instance.Stats.TemWaterFire.Add(this);
            }
            if (Obstacle == "root") {
                Invoke("ShowRootAnimating", UnityEngine.Random.Range(2f, 1f));
                CardBoard.instance.Stats.TemVine.Add(this);
            }
            if (Obstacle == "lock") {
                Invoke("ShowLockAnimating", UnityEngine.Random.Range(2f, 1f));
                CardBoard.instance.Stats.TemCardKeyLock.Add(this);
            }
        }
    }

    /// <summary>
    /// Only rocks use the sprite animator; the other obstacles fade in on ObstacleSprite.
    /// </summary>
    void ShowRockAnimating() {
        ObstacleSpriteAnimation.gameObject.SetActive(true);
        ObstacleSpriteAnimation.Play("rockform");
        PoolManager.Pools["level"].Spawn("rock_dust", transform.position, transform.rotation);
        MasterAudio.PlaySound("sfx-rock");
    }

    void ShowWaterAnimating() {
        ObstacleSprite.gameObject.SetActive(true);
        ObstacleSprite.color = new Color(1, 1, 1, 0);
        DOTween.To(() => ObstacleSprite.color, x => ObstacleSprite.color = x, new Color(1, 1, 1, 1), 0.5f);
        PoolManager.Pools["level"].Spawn("water_create", transform.position, Quaternion.identity);
        MasterAudio.PlaySound("sfx_water");
    }

    void ShowRootAnimating() {
        ObstacleSprite.gameObject.SetActive(true);
        ObstacleSprite.color = new Color(1, 1, 1, 0);
        DOTween.To(() => ObstacleSprite.color, x => ObstacleSprite.color = x, new Color(1, 1, 1, 1), 0.5f);
        MasterAudio.PlaySound("sfx_vine");
    }

    void ShowLockAnimating() {
        ObstacleSprite.gameObject.SetActive(true);
        ObstacleSprite.color = new Color(1, 1, 1, 0);
        DOTween.To(() => ObstacleSprite.color, x => ObstacleSprite.color = x, new Color(1, 1, 1, 1), 0.5f);
        ObstacleSprite.transform.localScale = Vector3.zero;
        ObstacleSprite.transform.DOScale( Vector3.one, 0.5f).SetEase(Ease.OutBack);
        MasterAudio.PlaySound("sfx_lockshow");
    }

    /// <summary>
    /// Assigning the current value re-runs the setter, which shows ObstacleSprite for it; for
    /// "water" this also raises the Stats counters again.
    /// </summary>
    void FlyAnimationCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
        Obstacle = Obstacle;
        ObstacleSpriteAnimation.gameObject.SetActive(false);
    }

    public void OnEnable() {
        ListCards.Add(this);
    }

    public void OnDisable() {
        ListCards.Remove(this);

        // A disabled card drops out of its neighbours' overlap lists, so cards it covered become
        // free.
        LiberaCarta();
    }

    /// <summary>
    /// One-sided release: removes this card from its neighbours' lists but leaves its own lists as
    /// they are, unlike LiberaCartasEmBaixo.
    /// </summary>
    public void LiberaCarta() {
        foreach (Card card in CartasEmBaixo) {
            if (card) {
                card.CartasEmCima.Remove(this);
            }
        }
        foreach (Card card in CartasEmCima) {
            if (card)
                card.CartasEmBaixo.Remove(this);
        }
    }

    /// <summary>
    /// Redraws every enabled card, for example after the saved back design changes.
    /// </summary>
    public static void UpdateGraphics() {
        foreach (Card cardSprite in ListCards) {
            cardSprite.AdjustCardSprite();
        }
    }

    /// <summary>
    /// Burns this card when a blast reaches it. Burning is skipped until the level has been loaded
    /// for two ticks, and for cards off the Mesa, with an obstacle other than water, or of a type
    /// other than standard, bomb or rocket. A covered card burns only when its single cover is a
    /// bomb; covered by a bomb plus one more card, it stays.
    /// </summary>
    public void BombaVaiExplodir(float _delay = 1) {
        if (CardBoard.instance.LoadedLevelTickCount < 2)
            return;

        if (CardPosition != CardPosition.Mesa)
            return;
        if (Obstacle != string.Empty && Obstacle != "water")
            return;
        if (Info.CardType != CardType.Card && Info.CardType != CardType.Bomb && Info.CardType != CardType.RocketLeft && Info.CardType != CardType.RocketDown && Info.CardType != CardType.RocketRight && Info.CardType != CardType.RocketUp)
            return;
        if (ComCartaEmCima) {
            if (CartasEmCima.Count > 1 || CartasEmCima.Count == 1 && CartasEmCima[0].Info.CardType != CardType.Bomb)
                return;
        }

        Smoke.gameObject.SetActive(true);
        Smoke.GetComponent<ParticleSystem>().Play();
        MasterAudio.PlaySound("sfx_cardburn", 1f, null, 0, null);
        
        // The front fades out over 1 s, then the card leaves the Mesa list.
        DOTween.ToAlpha(() => frontSprite.color, x => frontSprite.color = x, 0f, 1f).OnComplete(()=> { CardBoard.instance.Mesa.Remove(this); });

        // A zero relative rotation acts as a timer: OnStart runs after the delay and sets off this
        // card's own effects, so bombs and rockets chain their blasts, and OnComplete disables the
        // card 1 s later.
        gameObject.transform.DORotate(new Vector3(0, 0, 0), 1f, RotateMode.FastBeyond360)
        .SetRelative()
        .SetDelay(_delay)
        .OnComplete(() => {
            gameObject.SetActive(false);
        })
        .OnStart(()=> {

            if (Info.CardType == CardType.RocketDown || Info.CardType == CardType.RocketLeft || Info.CardType == CardType.RocketRight || Info.CardType == CardType.RocketUp)
                RocketExplode(Info.CardType);

            if (Info.CardType == CardType.Bomb)
                ExplodeBomb();

            if (Obstacle == "water")
                ExplodeWater();

            ScoreBonusText.Spawn(100, transform.position);
        });

    }

    /// <summary>
    /// Swaps this card's slot, rotation and face with a random unshuffled partner among the booster
    /// targets and removes both from the target list. When this is the only target left, the card
    /// instead gets a random identity and returns to its own slot. Undo is disabled even for cards
    /// already shuffled.
    /// </summary>
    public void ShuffleCard() {
        CardBoard.instance.CanUseUndowNow = false;
        if (JaFezShuffle)
            return;
        GetComponent<BoxCollider>().enabled = false;
        CartasEmBaixo.Clear();
        CartasEmCima.Clear();
        Card NewPos = null;
        if (LevelBoosters.instance.CardsBoosterVaiAfetar.Count > 1)
        {
            // Draws at random until it finds another card that has not been shuffled yet.
            while (NewPos == null || NewPos == this || NewPos.JaFezShuffle) {
                NewPos = LevelBoosters.instance.CardsBoosterVaiAfetar[UnityEngine.Random.Range(0, LevelBoosters.instance.CardsBoosterVaiAfetar.Count) ];
            }
            NewPos.CartasEmBaixo.Clear();
            NewPos.CartasEmCima.Clear();
            NewPos.GetComponent<BoxCollider>().enabled = false;

            transform.DOMove(NewPos.PositionBeforeShuffle, 1f).SetEase(Ease.InOutSine).OnComplete(
            () => {
                GetComponent<BoxCollider>().enabled = true;
            });

            // Ends on the partner's rotation plus three full turns, or on exactly 1080 degrees
            // when the partner's z angle truncates to 0.
            transform.DORotate(new Vector3(NewPos.RotationBeforeShuffle.x, NewPos.RotationBeforeShuffle.y, ((int)NewPos.RotationBeforeShuffle.z != 0) ? NewPos.RotationBeforeShuffle.z + 1080 : 1080), 1f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine);

            // The face states are swapped along with the slots.
            Info.Flipped = NewPos.FlippedBeforeShuffle;
            NewPos.Info.Flipped = FlippedBeforeShuffle;

            NewPos.transform.DOMove(PositionBeforeShuffle, 1f).SetEase(Ease.InOutSine).OnComplete(
           () => {
               NewPos.GetComponent<BoxCollider>().enabled = true;
           });

            NewPos.transform.DORotate(new Vector3(RotationBeforeShuffle.x, RotationBeforeShuffle.y, ((int)RotationBeforeShuffle.z != 0) ? RotationBeforeShuffle.z + 1080 : 1080), 1f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine);

            JaFezShuffle = true;
            NewPos.JaFezShuffle = true;

            NewPos.AdjustCardSprite();
            AdjustCardSprite();

            LevelBoosters.instance.CardsBoosterVaiAfetar.Remove(NewPos);
            LevelBoosters.instance.CardsBoosterVaiAfetar.Remove(this);
        }
        else
        {
            ChangeRandomToAnotherCard();

            transform.DOMove(PositionBeforeShuffle, 1f).SetEase(Ease.InOutSine).OnComplete(
            () => {
                GetComponent<Collider>().enabled = true;
            });

            transform.DORotate(new Vector3(RotationBeforeShuffle.x, RotationBeforeShuffle.y, ((int)RotationBeforeShuffle.z != 0) ? RotationBeforeShuffle.z + 1080 : 1080), 1f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine);

            Info.Flipped = FlippedBeforeShuffle;

            AdjustCardSprite();
        }
    }

    /// <summary>
    /// Picks a suit from 1 to 4 and a rank from 1 to 13 (the int range excludes its upper bound).
    /// Info is written directly, so AdjustCardSprite runs only once at the end.
    /// </summary>
    public void ChangeRandomToAnotherCard() {
        int num;
        Naipe naipe = Naipe.Club;
        num = UnityEngine.Random.Range(1, 5);
        if (num == 2)
            naipe = Naipe.Diamond;
        if (num == 3)
            naipe = Naipe.Heart;
        if (num == 4)
            naipe = Naipe.Spade;

        Info.CardNaipe = naipe;
        Info.CardNumber = UnityEngine.Random.Range(1, 14);

        AdjustCardSprite();
    }

    /// <summary>
    /// Reverses the last FlipToDeckVirado if its snapshot still allows it, and returns whether
    /// anything was undone.
    /// </summary>
    public bool Undo() {
        if (UndoInfo.CanUndo) {
            if (UndoInfo.CardPosition == CardPosition.Deck) {
                var _posX = -60f;
                var _posZ = -1f;

                Card _lastCard = null;
                Card _lastLastCard = null;
                if (CardBoard.instance.Deck.Count > 0) {
                    _lastCard = CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 1];
                }
                if (CardBoard.instance.Deck.Count > 1) {
                    _lastLastCard = CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 2];
                }

                // If the last deck card is still mid-flip, the one before it is used as the
                // reference.
                if (_lastCard != null && DOTween.IsTweening(_lastCard.Base.gameObject.transform))
                    _lastCard = _lastLastCard;

                // Without a usable reference card, the defaults near (-60, -1) remain.
                if (CardBoard.instance.Deck.Count > 0 && _lastCard != null) {
                    _posX = _lastCard.transform.localPosition.x;
                    _posZ = _lastCard.transform.localPosition.z;
                    // The two are equal only after the fallback above. For example, with a deck
                    // [A, B] and B still flipping, the card aims 3 units in front of A.
                    if (_lastCard == _lastLastCard)
                        _posZ -= 2;
                }

                Info.Flipped = false;
                CardPosition = CardPosition.Deck;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 50);

                Base.gameObject.transform.DORotate(new Vector3(0, 180, 0), 0.3f).SetEase(Ease.OutSine);
                transform.DOLocalMove(new Vector3(_posX + 2, 0, _posZ - 1), 0.5f).SetEase(Ease.OutSine).OnComplete(CardBoard.instance.AlignCardsDeck);
            }
            else {
                CardPosition = UndoInfo.CardPosition;
                Info.Flipped = UndoInfo.Flipped;
                gameObject.transform.DORotate(UndoInfo.Rotation, 0.3f).SetEase(Ease.OutSine);
                transform.DOMove(UndoInfo.Position, 0.3f).SetEase(Ease.OutSine);
            }

            return true;
        }
        return false;
        
    }

    /// <summary>
    /// Removes the card from play, resets the idle counter and frees the cards beneath it.
    /// </summary>
    public void Mata() {
        CardBoard.instance.TotalViradasSemUtilidade = 0;
        Mata(true);
    }

    public void Mata(bool LiberaEmBaixo) {
        CardBoard.instance.Mesa.Remove(this);
        // The card is moved 1000 units down before being disabled; OnDisable also runs
        // LiberaCarta.
        transform.Translate(0, -1000, 0);
        gameObject.SetActive(false);

        if (LiberaEmBaixo)
            LiberaCartasEmBaixo();
    }

    /// <summary>
    /// Resets the scale and rotation that earlier tweens (shrinks, spins) left behind when the pool
    /// hands this object out again.
    /// </summary>
    public void OnSpawned() {
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
    }
}
