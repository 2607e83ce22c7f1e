/*
 * Drives one booster slot in the level's booster shop by mirroring that booster type's unlocked
 * flag and count in Main.main.player.SaveData.Boosters, and writing them back when the slot is
 * unlocked or bought. Start reads the unlocked flag and stores the slot's original sprite name.
 * While locked, it swaps that sprite for "q_mark" and hides the count and plus badges; Unlock
 * reverses this with a fade and scale-in. FixedUpdate copies the saved count into Qtde and the
 * label, so ClickBooster and BuyBooster act on the current count. A click either opens the buy
 * dialog through ShowInfo or hands the slot to LevelBoosters.ShowUseInfo.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;

public class LevelBooster : MonoBehaviour
{
    /// <summary>
    /// Set from save data in Start and cleared by Unlock; while true, ClickBooster only plays an
    /// error sound and ShowInfo does nothing.
    /// </summary>
    public bool Locked;
    public TextMeshPro labelQtde;
    public GameObject labelPlus;
    public BoosterType Booster;
    public int Price;
	public int Price2X;
	public int Price5X;
    /// <summary>
    /// Cached copy of the saved count, refreshed by UpdateQtde; ClickBooster uses it to choose
    /// between buying and using.
    /// </summary>
    public int Qtde;
    /// <summary>
    /// Set by ClickBooster and cleared by LevelBoosters.Close, so a second click does not reopen
    /// the use panel while it is already showing.
    /// </summary>
    public bool UseInfoVisible;
    /// <summary>
    /// Holds the ItemSprite name read in Start before the locked "q_mark" swap, so Unlock can put
    /// the real sprite back.
    /// </summary>
    public string BoosterSprite;
    public string sprite;
    public string info;
    public string useinfo;
    public GameObject Flower1;
    public GameObject Flower2;
    public GameObject FlowerTop;
    /// <summary>
    /// Assigned only by the Start of a slot whose Booster is Undo; if several exist, the last one
    /// started is kept.
    /// </summary>
    public static LevelBooster BoosterUndo;

    // Start is called before the first frame update
    void Start()
    {
        // Each case reads the matching unlocked flag; a BoosterType with no case throws, and the
        // same holds for the switches in Unlock, FixedUpdate and BuyBooster.
        switch (Booster)
        {
            case BoosterType.Shuffle:
                Locked = !Main.main.player.SaveData.Boosters.ShuffleUnlocked;
                break;
            case BoosterType.ExtraCards:
                Locked = !Main.main.player.SaveData.Boosters.ExtraCardsUnlocked;
                break;
            case BoosterType.ExtraSlot:
                Locked = !Main.main.player.SaveData.Boosters.ExtraSlotUnlocked;
                break;
            case BoosterType.Joker:
                Locked = !Main.main.player.SaveData.Boosters.JokerUnlocked;
                break;
            case BoosterType.Undo:
	            Locked = !Main.main.player.SaveData.Boosters.UndoUnlocked;
	            BoosterUndo = this;
                break;
            case BoosterType.CrystalBall:
	            Locked = !Main.main.player.SaveData.Boosters.CrystalBallUnlocked;
                break;
            case BoosterType.Sword:
	            Locked = !Main.main.player.SaveData.Boosters.SwordUnlocked;
                break;
            case BoosterType.Cannon:
	            Locked = !Main.main.player.SaveData.Boosters.CannonUnlocked;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Must run before the locked branch below, which overwrites the sprite with "q_mark".
        BoosterSprite = transform.FindChild("ItemSprite").GetComponent<tk2dSprite>().CurrentSprite.name;

        if (Locked)
        {
	        transform.FindChild("ItemSprite").GetComponent<tk2dSprite>().SetSprite("q_mark");
            // The badges' parent objects are hidden so each whole badge disappears, not just its
            // text or icon.
            labelQtde.transform.parent.gameObject.SetActive(false);
            labelPlus.transform.parent.gameObject.SetActive(false);
        }
    }

    public void Unlock()
    {
		switch (Booster)
	    {
		    case BoosterType.Shuffle:
			    Main.main.player.SaveData.Boosters.ShuffleUnlocked = true;
			    // Unlocking also grants one booster of that type on top of setting the flag.
			    Main.main.player.SaveData.Boosters.Shuffle++;
			    break;
		    case BoosterType.ExtraCards:
			    Main.main.player.SaveData.Boosters.ExtraCardsUnlocked = true;
			    Main.main.player.SaveData.Boosters.ExtraCards++;
			    break;
		    case BoosterType.ExtraSlot:
			    Main.main.player.SaveData.Boosters.ExtraSlotUnlocked = true;
			    Main.main.player.SaveData.Boosters.ExtraSlot++;
			    break;
		    case BoosterType.Joker:
			    Main.main.player.SaveData.Boosters.JokerUnlocked = true;
			    Main.main.player.SaveData.Boosters.Joker++;
			    break;
		    case BoosterType.Undo:
			    Main.main.player.SaveData.Boosters.UndoUnlocked = true;
			    Main.main.player.SaveData.Boosters.Undo++;
			    break;
		    case BoosterType.CrystalBall:
			    Main.main.player.SaveData.Boosters.CrystalBallUnlocked = true;
			    Main.main.player.SaveData.Boosters.CrystalBall++;
			    break;
		    case BoosterType.Sword:
			    Main.main.player.SaveData.Boosters.SwordUnlocked = true;
			    Main.main.player.SaveData.Boosters.Sword++;
			    break;
		    case BoosterType.Cannon:
			    Main.main.player.SaveData.Boosters.CannonUnlocked = true;
			    Main.main.player.SaveData.Boosters.Cannon++;
			    break;
		    default:
			    throw new ArgumentOutOfRangeException();
	    }

	    // The badges are reactivated and set to alpha 0 and scale zero, then tween to alpha 1 and
	    // scale one over 0.5 s.
	    labelQtde.transform.parent.gameObject.SetActive(true);
		labelPlus.transform.parent.gameObject.SetActive(true);

		labelQtde.color = new Color(labelQtde.color.r, labelQtde.color.g, labelQtde.color.b, 0);
        labelPlus.GetComponent<tk2dSprite>().color = new Color(labelPlus.GetComponent<tk2dSprite>().color.r, labelPlus.GetComponent<tk2dSprite>().color.g, labelPlus.GetComponent<tk2dSprite>().color.b, 0);
        DOTween.ToAlpha(()=> labelQtde.color , x=> labelQtde.color = x, 1, 0.5f);
        DOTween.ToAlpha(()=> labelPlus.GetComponent<tk2dSprite>().color , x=> labelPlus.GetComponent<tk2dSprite>().color = x, 1, 0.5f);
	    MasterAudio.PlaySound("sfx_show");
        labelQtde.transform.parent.localScale = Vector3.zero;
        labelPlus.transform.parent.localScale = Vector3.zero;
        labelQtde.transform.parent.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        labelPlus.transform.parent.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

	    // Restores the sprite name captured in Start.
	    transform.FindChild("ItemSprite").GetComponent<tk2dSprite>().SetSprite(BoosterSprite);
	    Locked = false;
    }

    /// <summary>
    /// Runs every physics step, so the label follows the saved count even when other code changes
    /// it, such as LevelBoosters.UseBooster decrementing it.
    /// </summary>
    void FixedUpdate()
    {
	    switch (Booster)
	    {
		    case BoosterType.Shuffle:
				UpdateQtde(Main.main.player.SaveData.Boosters.Shuffle);
				break;
		    case BoosterType.ExtraCards:
				UpdateQtde(Main.main.player.SaveData.Boosters.ExtraCards);
			    break;
		    case BoosterType.ExtraSlot:
				UpdateQtde(Main.main.player.SaveData.Boosters.ExtraSlot);
				break;
		    case BoosterType.Joker:
				UpdateQtde(Main.main.player.SaveData.Boosters.Joker);
				break;
		    case BoosterType.Undo:
				UpdateQtde(Main.main.player.SaveData.Boosters.Undo);
				break;
		    case BoosterType.CrystalBall:
				UpdateQtde(Main.main.player.SaveData.Boosters.CrystalBall);
				break;
		    case BoosterType.Sword:
				UpdateQtde(Main.main.player.SaveData.Boosters.Sword);
				break;
		    case BoosterType.Cannon:
				UpdateQtde(Main.main.player.SaveData.Boosters.Cannon);
				break;
		    default:
			    throw new ArgumentOutOfRangeException();
	    }
    }

    public void ShowInfo()
    {
		if (!Locked)
		{
			Level.instance.BuyBooster.Show(this);
			MasterAudio.PlaySound("sfx_show");
		}
    }

	public void ClickBooster()
	{
		if (!Locked)
		{
			// With none in stock, a click opens the buy dialog instead of the use panel.
			if (Qtde <= 0)
			{
				ShowInfo();
			}
			else if (!UseInfoVisible)
			{
				// Closes the try-booster dialog first if it is showing, before the use panel
				// opens.
				if (Level.instance.dialogTryBooster.gameObject.activeSelf)
				{
					Utils.CloseDialog(Level.instance.dialogTryBooster.gameObject);
				}
				MasterAudio.PlaySound("sfx_show");
				UseInfoVisible = true;
				LevelBoosters.instance.ShowUseInfo(this);
			}
		}
		else
		{
			MasterAudio.PlaySound("sfx_wrongcard");
		}
	}

    /// <returns>Retorna verdadeiro ou falso se conseguiu comprar</returns>
	public bool BuyBooster(int _qtde)
	{
		// Quantities 1, 2 and 5 select Price, Price2X and Price5X. For example, _qtde 2 with
		// Price2X 180 and Gold 200 leaves Gold at 20 and adds 2 to the count.
		int preco = 0;
		if (_qtde == 1)
		{
			preco = Price;
		}
		if (_qtde == 2)
		{
			preco = Price2X;
		}
		if (_qtde == 5)
		{
			preco = Price5X;
		}

		// Gold equal to the price is enough; when it is short, nothing changes and false is
		// returned.
		if (Main.main.player.SaveData.Gold >= preco)
		{
			MasterAudio.PlaySound("sfx_use_coin");
			Main.main.player.SaveData.Gold -= preco;
			GoldUse.Spawn(preco, labelQtde.transform.position);
			switch (Booster)
			{
				case BoosterType.Shuffle:
					Main.main.player.SaveData.Boosters.Shuffle += _qtde;
					break;
				case BoosterType.ExtraCards:
					Main.main.player.SaveData.Boosters.ExtraCards += _qtde;
					break;
				case BoosterType.ExtraSlot:
					Main.main.player.SaveData.Boosters.ExtraSlot += _qtde;
					break;
				case BoosterType.Joker:
					Main.main.player.SaveData.Boosters.Joker += _qtde;
					break;
				case BoosterType.Undo:
					Main.main.player.SaveData.Boosters.Undo += _qtde;
					break;
				case BoosterType.CrystalBall:
					Main.main.player.SaveData.Boosters.CrystalBall += _qtde;
					break;
				case BoosterType.Sword:
					Main.main.player.SaveData.Boosters.Sword += _qtde;
					break;
				case BoosterType.Cannon:
					Main.main.player.SaveData.Boosters.Cannon += _qtde;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// Called directly so the label and Qtde show the new count now rather than at the next
			// physics step.
			FixedUpdate();
			labelQtde.transform.parent.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f, 1, 0f);
			return true;
		}

		return false;
    }

    /// <summary>
    /// Keeps the label text and Qtde in step.
    /// </summary>
    public void UpdateQtde(int value)
    {
        labelQtde.text = value.ToString();
        Qtde = value;
    }
}
