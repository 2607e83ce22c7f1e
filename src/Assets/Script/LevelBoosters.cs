/*
 * Runs the booster carousel and its info and use panels. The order of Boosters is the carousel
 * order: Right and Left rotate it by one entry. UpdateCards tweens the three entries starting at
 * Pos into place and moves the others to the local position (120, -160, 100). A FixedUpdate timer
 * calls Left every 10 seconds, but only while no booster is locked. ShowUseInfo, called from
 * LevelBooster.ClickBooster, slides the panels in, fills in localized text and collects
 * CardsBoosterVaiAfetar from CardBoard.instance.Mesa. UseBooster then applies ActiveBooster,
 * usually decrementing its saved count, and Close slides the panels out and clears ActiveBooster.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;

public class LevelBoosters : MonoBehaviour
{
    /// <summary>
    /// The list order is the display order; UpdateCards indexes Pos through Pos+2, so the list
    /// needs at least Pos+3 entries.
    /// </summary>
    public List<LevelBooster> Boosters;
    public int Pos;
    public GameObject BoostersDialog;
    public GameObject BoosterInfo;
    public GameObject BoosterUseInfo;
    public tk2dSprite BoosterSprite;
    public TextMeshPro BoosterInfoText;
    public TextMeshPro BoosterNameText;
    public TextMeshPro BoosterUseInfoText;
    public LevelBooster ActiveBooster;
    /// <summary>
    /// Seconds left until the next automatic Left; Right, Left and any locked booster reset it to
    /// 10.
    /// </summary>
    public float AutoMoveShopTickCount = 10;
    /// <summary>
    /// Filled by ShowUseInfo for the shown booster type; here only the CrystalBall branch of
    /// UseBooster consumes it.
    /// </summary>
    public List<Card> CardsBoosterVaiAfetar = new List<Card>();
    
    /// <summary>
    /// Set in Awake so LevelBooster.ClickBooster can reach the panel; if several instances exist,
    /// the last one to wake is kept.
    /// </summary>
    public static LevelBoosters instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateCards();
        // The panels start hidden and shifted 300 down and 300 up, so ShowUseInfo's relative moves
        // of +300 and -300 bring them back to their scene positions.
        BoosterInfo.gameObject.SetActive(false);
        BoosterUseInfo.gameObject.SetActive(false);
        BoosterInfo.transform.Translate(0, -300, 0);
        BoosterUseInfo.transform.Translate(0, 300, 0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
	    // A single locked booster resets the timer on every step, so auto-rotation runs only when
	    // all boosters are unlocked.
	    for (int i = 0; i < Boosters.Count; i++)
	    {
		    LevelBooster booster = Boosters[i];
		    if (booster.Locked)
		    {
			    AutoMoveShopTickCount = 10;
		    }
	    }
        // For example, with fixedDeltaTime 0.02 it takes about 500 steps for the timer to drop
        // below zero.
        AutoMoveShopTickCount -= Time.fixedDeltaTime;
        if (AutoMoveShopTickCount < 0f)
        {
	        Left();
	        AutoMoveShopTickCount = 10;
        }
    }

    public void Right()
    {
	    Right(true);
    }

    public void Right(bool _UpdateCards)
    {
        // Moves the first entry to the end, so the entry at index 1 becomes first.
        LevelBooster booster = Boosters[0];
        Boosters.Remove(booster);
        Boosters.Add(booster);
        if (_UpdateCards)
		    UpdateCards();
        AutoMoveShopTickCount = 10;
    }

    public void Left()
    {
        // The inverse of Right: moves the last entry to the front.
        LevelBooster booster = Boosters.Last();
        Boosters.Remove(booster);
        Boosters.Insert(0,booster);
        UpdateCards();
        AutoMoveShopTickCount = 10;
    }

    public void UpdateCards()
    {
        for (int i = 0; i < this.Boosters.Count; i++)
        {
            LevelBooster card = this.Boosters[i];
            // Jumps running tweens to their end state so the new moves start from settled
            // positions.
            card.transform.DOComplete();
        }
        // Every entry from index 3 onward is sent to the same parked position, unless it is
        // already there.
        for (int i = 3; i < this.Boosters.Count; i++)
        {
            LevelBooster card = this.Boosters[i];
            if (Boosters[i].transform.localPosition != new Vector3(120, -160, 100))
            {
                Boosters[i].transform.DOLocalMove(new Vector3(120, -160, 100), 0.5f).SetEase(Ease.OutCubic);
            }
        }

        int posx = 0;
        int posy = -1;
        int j = 1;
        // The three visible entries go to (0,-12,-1), (130,-12,-2) and (260,-12,-3) in order.
        for (int i = Pos; i < Pos + 3; i++)
        {
            this.Boosters[i].transform.DOLocalMove(new Vector3(posx, -12, posy), 0.3f).SetEase(Ease.OutQuad);
            posx += 130;
            posy--;

            // j is the visible position, from 1 to 3, and decides which flower decorations that
            // entry shows.
            switch (j)
            {
                case 1:
                    Boosters[i].Flower1.gameObject.SetActive(true);
                    Boosters[i].Flower2.gameObject.SetActive(true);
                    Boosters[i].FlowerTop.gameObject.SetActive(false);
                    break;
                case 2:
                    Boosters[i].Flower1.gameObject.SetActive(false);
                    Boosters[i].Flower2.gameObject.SetActive(true);
                    Boosters[i].FlowerTop.gameObject.SetActive(true);
                    break;
                case 3:
                    Boosters[i].Flower1.gameObject.SetActive(false);
                    Boosters[i].Flower2.gameObject.SetActive(false);
                    Boosters[i].FlowerTop.gameObject.SetActive(false);
                    break;
            }

            j++;
        }
    }

    public void ShowUseInfo(LevelBooster booster)
	{
		// Re-enabled on every open because the Sword branch below disables it.
		BoosterUseInfo.GetComponent<Collider>().enabled = true;

		BoosterInfo.gameObject.SetActive(true);
        BoosterUseInfo.gameObject.SetActive(true);
        ActiveBooster = booster;
        // All three moves are relative: the dialog slides 300 down, the info panel 300 up and the
        // use panel 300 down.
        BoostersDialog.transform.DOMoveY(-300, 0.5f).SetEase(Ease.InSine).SetRelative();
        BoosterInfo.transform.DOMoveY(300, 0.5f).SetEase(Ease.OutSine).SetRelative();
        BoosterUseInfo.transform.DOMoveY(-300, 0.5f).SetEase(Ease.OutSine).SetRelative();
        
        BoosterNameText.text = LocalizationManager.GetTermTranslation(booster.sprite, false);
        BoosterInfoText.text = LocalizationManager.GetTermTranslation(booster.info, false);
        BoosterUseInfoText.text = LocalizationManager.GetTermTranslation(booster.useinfo, false);
        // booster.sprite serves both as a localization term and as the base of the "_mini" sprite
        // name.
        BoosterSprite.SetSprite(booster.sprite + "_mini");

        BoosterUseInfoText.color = Color.black;
        // When Undo is not currently possible, or ExtraSlot's second deck is already unlocked, the
        // use text becomes a red localized warning and no cards are targeted.
        if (booster.Booster == BoosterType.Undo && !CardBoard.instance.CanUseUndowNow)
        {
	        BoosterUseInfoText.text = LocalizationManager.GetTermTranslation("noundo", false);
	        BoosterUseInfoText.color = new Color32(208, 0, 0, 255);
	        
	        CardsBoosterVaiAfetar.Clear();
        }
        else if (booster.Booster == BoosterType.ExtraSlot && CardBoard.instance.Deck2Unlocked)
        {
	        BoosterUseInfoText.text = LocalizationManager.GetTermTranslation("alreadyunlocked", false);
	        BoosterUseInfoText.color = new Color32(208, 0, 0, 255);
	        
	        CardsBoosterVaiAfetar.Clear();
        }
        else
        {
	        CardsBoosterVaiAfetar.Clear();

	        switch (booster.Booster)
	        {
		        case BoosterType.Sword:
			        // Puts the board into sword mode and disables the use panel's collider. The
			        // targets are flipped Normal, Bomb or Rocket cards with no obstacle or a
			        // "water" obstacle, for which ComCartaEmCima is false.
			        CardBoard.instance.UsingJusticeSword = true;
			        BoosterUseInfo.GetComponent<Collider>().enabled = false;
			        foreach (Card card in CardBoard.instance.Mesa)
			        {
				        if (card.Info.CardType == CardType.Normal || card.Info.CardType == CardType.Bomb ||
				            card.Info.CardType == CardType.RocketDown || card.Info.CardType == CardType.RocketRight ||
				            card.Info.CardType == CardType.RocketLeft || card.Info.CardType == CardType.RocketUp)
				        {
					        if (card.Info.Flipped)
					        {
						        if (card.Info.Obstacle == string.Empty || card.Info.Obstacle == "water")
						        {
							        if (!card.ComCartaEmCima)
							        {
								        CardsBoosterVaiAfetar.Add(card);
							        }
						        }
					        }
				        }
			        }
			        break;
		        case BoosterType.Shuffle:
			        // Targets every Normal card with no obstacle, flipped or not.
			        foreach (Card card in CardBoard.instance.Mesa)
			        {
				        if (card.Info.CardType == CardType.Normal && card.Info.Obstacle == string.Empty)
				        {
					        CardsBoosterVaiAfetar.Add(card);
				        }
			        }

			        break;
		        case BoosterType.Cannon:
			        List<Card> ItensPosicao = new List<Card>();
			        foreach (Card card in CardBoard.instance.Mesa)
			        {
				        if (card.Info.CardType == CardType.Normal && card.Info.Flipped)
				        {
					        if (card.Info.Obstacle == string.Empty || card.Info.Obstacle == "water")
					        {
						        if (!card.ComCartaEmCima)
						        {
							        ItensPosicao.Add(card);
						        }
					        }
				        }
			        }
			        // Shuffles the candidates by sorting on a random key, so the target order
			        // differs on each open.
			        ItensPosicao = ItensPosicao.OrderBy(c => UnityEngine.Random.value).ToList();
			        foreach (Card card in ItensPosicao)
			        {
				        CardsBoosterVaiAfetar.Add(card);
			        }
			        break;
		        case BoosterType.CrystalBall:
			        // Takes at most five unflipped cards in Mesa order; for example, with 8
			        // face-down cards only the first 5 are added.
			        int qtde = 5;
			        foreach (Card card in CardBoard.instance.Mesa)
			        {
				        if (!card.Info.Flipped)
				        {
					        CardsBoosterVaiAfetar.Add(card);
					        qtde--;
				        }

				        if (qtde <= 0)
				        {
					        break;
				        }
			        }

			        break;
	        }
        }
        
    }

	public void Close()
	{
		// A close requested while BoosterInfo is still sliding is dropped, which keeps the panel
		// positions from drifting out of step.
		if (DOTween.IsTweening(BoosterInfo.transform))
		{
			return;
		}
		
		CardBoard.instance.UsingJusticeSword = false;
		// Assumes ShowUseInfo set ActiveBooster earlier; it is cleared again a few lines below.
		ActiveBooster.UseInfoVisible = false;
		BoostersDialog.transform.DOMoveY(300, 0.5f).SetEase(Ease.OutSine).SetRelative();
		// Each panel is deactivated only once its slide-out finishes.
		BoosterInfo.transform.DOMoveY(-300, 0.5f).SetEase(Ease.InSine).SetRelative().OnComplete(() => BoosterInfo.gameObject.SetActive(false));
		BoosterUseInfo.transform.DOMoveY(300, 0.5f).SetEase(Ease.InSine).SetRelative().OnComplete(()=>BoosterUseInfo.gameObject.SetActive(false));
        ActiveBooster = null;
		MasterAudio.PlaySound("sfx_show");

		Main.main.SetBlockedUITickCount(0.1f);
	}

	public void UseBooster()
	{
		switch (ActiveBooster.Booster)
		{
			case BoosterType.Shuffle:
				// No Shuffle is charged when the try-booster dialog's Booster is this same slot.
				if (Level.instance.dialogTryBooster.Booster != ActiveBooster)
				{
					Main.main.player.SaveData.Boosters.Shuffle--;
				}
				CardBoard.instance.DoShuffle();
				Close();
                break;
			case BoosterType.ExtraCards:
				Main.main.player.SaveData.Boosters.ExtraCards--;
				CardBoard.instance.PlusCardsBonus(5);
				Close();
                break;
			case BoosterType.ExtraSlot:
				// If the second deck is already unlocked, nothing happens and the panel stays
				// open. Otherwise the count is decremented and the deck unlocked only when the
				// nested tweens finish, while Close runs right away.
				if (!CardBoard.instance.Deck2Unlocked)
				{
					Transform ItemSprite = ActiveBooster.transform.FindChild("ItemSprite");
					ItemSprite.transform.DOLocalRotate(new Vector3(0, 0, -66), 1, RotateMode.Fast).SetDelay(0.5f);
					ItemSprite.DOMove(new Vector3(CardBoard.instance.Deck2LockedSprite.transform.position.x + 50, CardBoard.instance.Deck2LockedSprite.transform.position.y - 40, -800), 1, false).SetDelay(0.5f).OnComplete(() =>
					{
						MasterAudio.PlaySound("sfx-unlock");
						CardBoard.instance.Deck2LockedSprite.transform.DOShakeRotation(0.3f, new Vector3(0, 0, 20), 30);
						ItemSprite.transform.DOShakeRotation(0.3f, new Vector3(0, 0, 20), 30);
						CardBoard.instance.Deck2LockedSprite.transform.DOLocalMoveY(-200, 0.5f).SetRelative().SetEase(Ease.InOutBack).SetDelay(0.3f).OnComplete(() =>
						{
							ItemSprite.transform.DOLocalMove(new Vector3(5, -20, -1), 0.5f, false);
							ItemSprite.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
							Main.main.player.SaveData.Boosters.ExtraSlot--;
							CardBoard.instance.UnlockDeck2();
						});
					});
					
					Close();
				}
                break;
			case BoosterType.Joker:
				Main.main.player.SaveData.Boosters.Joker--;
				CardBoard.instance.UseJoker();
				Close();
                break;
			case BoosterType.Undo:
				// The count is taken only when undo is possible, but the panel closes either way.
				if (CardBoard.instance.CanUseUndowNow)
				{
					Main.main.player.SaveData.Boosters.Undo--;
					Level.instance.Undo();
				}
				Close();
                break;
			case BoosterType.CrystalBall:
				foreach (Card cardboosterMesa in CardsBoosterVaiAfetar)
				{
					cardboosterMesa.FlipAnimating();
				}
				MasterAudio.PlaySound("card_flip_bonus");
				// Together with the line above, five flip sounds play 0.1 s apart.
				MasterAudio.PlaySound("card_flip_bonus", 1f, null, 0.1f);
				MasterAudio.PlaySound("card_flip_bonus", 1f, null, 0.2f);
				MasterAudio.PlaySound("card_flip_bonus", 1f, null, 0.3f);
				MasterAudio.PlaySound("card_flip_bonus", 1f, null, 0.4f);
				CardsBoosterVaiAfetar.Clear();
				Main.main.player.SaveData.Boosters.CrystalBall--;
				Close();
                break;
			case BoosterType.Cannon:
				CardBoard.instance.Cannon.Play(BoosterSprite.transform.position);
				Main.main.player.SaveData.Boosters.Cannon--;
				Close();
                break;
		}

		// Cleared after every use, including the ExtraSlot case that does nothing.
		Level.instance.dialogTryBooster.Booster = null;
	}

    public void TrazPraPrimeiro(LevelBooster _booster)
    {
		// Finds _booster's index, then rotates right that many times without redrawing and redraws
		// once. For example, index 2 means two rotations, after which the booster is first. If it
		// is not found, i equals Count and the order ends up unchanged.
		int i = 0;
	    foreach (var booster in Boosters)
	    {
			if (booster == _booster)
				break;
		    i++;
	    }
	    for (int j = 1; j <= i; j++)
	    {
		    Right(false);
	    }

		UpdateCards();
    }

    public LevelBooster PegaBoosterCard(CardType cardType)
    {
		// Card types without a mapping fall back to Cannon.
		BoosterType boosterType = BoosterType.Cannon;
		switch (cardType)
	    {
		    case CardType.Joker:
			    boosterType = BoosterType.Joker;
			    break;
		    case CardType.Shuffle:
			    boosterType = BoosterType.Shuffle;
			    break;
		    case CardType.ExtraCards:
			    boosterType = BoosterType.ExtraCards;
			    break;
		    case CardType.ExtraSlot:
			    boosterType = BoosterType.ExtraSlot;
			    break;
		    case CardType.Undo:
			    boosterType = BoosterType.Undo;
			    break;
		    case CardType.CrystalBall:
			    boosterType = BoosterType.CrystalBall;
			    break;
		    case CardType.Sword:
			    boosterType = BoosterType.Sword;
			    break;
		    case CardType.Cannon:
			    boosterType = BoosterType.Cannon;
			    break;
	    }

	    foreach (var booster in Boosters)
	    {
		    if (booster.Booster == boosterType)
		    {
			    return booster;
		    }
	    }

	    // Returns null when no slot has the mapped booster type.
	    return null;
    }
}
