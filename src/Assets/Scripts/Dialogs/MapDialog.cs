/*
 * Runs a queued conversation on the map: up to two character portraits, a speaker title and a
 * localized line, advanced one entry per call to Close. Show resets the reward fields, fills the
 * Dialogs queue and displays its head through ShowDialog. ShowDialog also picks a portrait slot,
 * dims whoever is not speaking, plays a sound and can start item-to-character animations. Reward
 * fields (UnlockItem, FoundItemToBook, FoundItemToChar, UnlockItemChapter) build up across
 * entries. They are applied only when Close finds the queue empty, after which it records
 * DialogTag in save data, closes the dialog and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using TMPro;

public class MapDialog : MonoBehaviour {
	public TextMeshPro	label;
	public GameObject	btOk;
	/// <summary>
	/// Added to the player's saved dialog list when the last entry is dismissed.
	/// </summary>
	private string		DialogTag;
	public tk2dSprite	Char1;
	public tk2dSprite	Char2;
	public TextMeshPro	labelTitle;

	/// <summary>
	/// Entry currently on screen; Close reads its reward fields, so Close must not run before Show.
	/// </summary>
	private MapDialogInfo		ActiveDialog;
	public string				UnlockItem = string.Empty;
	/// <summary>
	/// Pending entries; ShowDialog removes the one it displays, so index 0 is always the next
	/// entry.
	/// </summary>
	public List<MapDialogInfo>	Dialogs = new List<MapDialogInfo>();
	private string 				FoundItemToBook = string.Empty;
	private string				FoundItemToChar = string.Empty;

	/// <summary>
	/// Portrait slot (1 or 2) of the current speaker; if no branch in ShowDialog sets it, the
	/// previous value stays.
	/// </summary>
	public int		ActiveChar = -1;
	/// <summary>
	/// Copied from every entry shown, so the last entry's chapter is the one used for UnlockItem.
	/// </summary>
	public int		UnlockItemChapter = 1;

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Called once per dismissal; while the UI is blocked the click is ignored entirely and the
	/// queue does not advance.
	/// </summary>
	public void Close () {
		if (Main.main.BlockedUITickCount > 0)
			return;

		// Previene que se muestre un diálogo antes de una animación por ejemplo (Minimum react time)
		MapDialogs.instance.DialogWaitTickCount = 1f;

		// A later non-empty value overwrites an earlier one, but an empty one never clears it;
		// entries "A" then "" leave "A".
		if (ActiveDialog.UnlockItem != string.Empty) {
			UnlockItem = ActiveDialog.UnlockItem;
		}
		if (ActiveDialog.FoundItemToBook != string.Empty) {
			FoundItemToBook = ActiveDialog.FoundItemToBook;
		}

		if (Dialogs.Count > 0) {
			// Hay cosas para mostrar todavía
			ShowDialog (Dialogs[0]);
		} else {
			// No hay nada más que mostrar
			Main.main.player.SaveData.PlayerDialog.Dialogs.Add (DialogTag);
			// Portraits may have been dimmed to grey by ShowDialog; both return to white as the
			// dialog ends.
			if (Char1.gameObject.activeSelf)
				DOTween.To (()=> Char1.color, x=> Char1.color = x, new Color(1f, 1f, 1f, 1f), 0.2f);
			if (Char2.gameObject.activeSelf)
				DOTween.To (()=> Char2.color, x=> Char2.color = x, new Color(1f, 1f, 1f, 1f), 0.2f);

			if (FoundItemToChar != string.Empty) {
				Map.instance.MapBook.FoundItem (FoundItemToChar);
			}
			if (UnlockItem != string.Empty) {
				// The unlocked item is added to save data before the book refreshes, so UpdateBook
				// can see it.
				Main.main.player.SaveData.BookItems.Add (new BookItem (UnlockItem, -1, true, UnlockItemChapter));
				Map.instance.MapBook.UpdateBook ();
			}

			if (FoundItemToBook != string.Empty) {
				MapDialogs.instance.ItemFoundToBook (FoundItemToBook, null);
			}

			Map.instance.CanShowLapideAnimations = true;
			Utils.CloseDialog (this.gameObject, 0f);
			// Saving happens after the tag and any unlocked item are added, so both persist.
			Main.main.Save ();
			Main.main.SetBlockedUITickCount (0.5f);
		}
	}

	/// <summary>
	/// Requires at least one entry, otherwise Dialogs[0] throws ArgumentOutOfRangeException.
	/// </summary>
	public void Show (string _DialogTag, params MapDialogInfo[] _Dialogs) {
		FoundItemToChar = string.Empty;
		UnlockItem = string.Empty;
		FoundItemToBook = string.Empty;

		DialogTag = _DialogTag;
		Dialogs.Clear ();
		Dialogs.AddRange (_Dialogs);
		// Hiding portraits and labels makes ShowDialog take its first-appearance fade-in branches
		// for the first entry.
		Char1.gameObject.SetActive (false);
		Char2.gameObject.SetActive (false);
		labelTitle.gameObject.SetActive (false);
		label.gameObject.SetActive (false);

		ShowDialog (Dialogs [0]);

		Utils.ShowDialog (this.gameObject, 0f, 1f, true);
	}

	private void ShowDialog (MapDialogInfo mapDialogInfo) {
		ActiveDialog = mapDialogInfo;
		Dialogs.Remove (mapDialogInfo);

		// Char
		string SpriteName = string.Empty;
		// The same name is used as the portrait sprite and as the localization term for the title.
		SpriteName = CharNumberToText (mapDialogInfo.Char);

		string SfxName = string.Empty;
		// Ids not listed leave SfxName empty, and that empty name is still passed to PlaySound
		// below.
		switch (mapDialogInfo.Char) {
		case 1:
			SfxName = "show_shaman";
			break;
		case 2:
			SfxName = "show_manuel";
			break;
		case 3:
			SfxName = "show_maria";
			break;
		case 41:
		case 42:
		case 43:
		case 44:
			SfxName = "show_mariachi";
			break;
		case 51:
		case 52:
			SfxName = "show_emmanuel";
			break;
		case 61:
		case 62:
		case 63:
		case 64:
			SfxName = "show_maria";
			break;
		case 71:
		case 72:
			SfxName = "show_emmanuel";
			break;
		case 81:
		case 82:
		case 83:
		case 84:
			SfxName = "show_sebastian";
			break;
		case 91:
		case 92:
		case 93:
		case 94:
			SfxName = "show_generic";
			break;
		case 101:
		case 102:
		case 103:
		case 104:
			SfxName = "show_manuel";
			break;
		case 111:
		case 112:
		case 113:
		case 114:
			SfxName = "show_eljusticiero";
			break;
		case 121:
		case 122:
			SfxName = "show_maria";
			break;
		case 131:
		case 132:
		case 133:
		case 134:
			SfxName = "show_shaman";
			break;
		}

		// El NPC
		if (!labelTitle.gameObject.activeSelf) {
			labelTitle.gameObject.SetActive (true);
			labelTitle.text = LocalizationManager.GetTermTranslation (SpriteName);
			labelTitle.color = new Color (labelTitle.color.r, labelTitle.color.g, labelTitle.color.b, 0f);
			DOTween.ToAlpha (()=> labelTitle.color, x=> labelTitle.color = x, 1f, 0.5f).SetDelay (0.2f);
		} else {
			DOTween.ToAlpha (()=> labelTitle.color, x=> labelTitle.color = x, 0f, 0.2f).OnComplete (()=> {
				labelTitle.text = LocalizationManager.GetTermTranslation (SpriteName);
				DOTween.ToAlpha (()=> labelTitle.color, x=> labelTitle.color = x, 1f, 0.2f);
			});
		}

		// && binds tighter than ||, so this is (Char1 hidden and id not 2) or (Char2 shown with
		// another sprite). First entry id 1: slot 1. First entry id 2: this fails and the else-if
		// puts it in slot 2.
		if (!Char1.gameObject.activeSelf && mapDialogInfo.Char != 2 || (Char2.gameObject.activeSelf && Char2.CurrentSprite.name != SpriteName)) {
			// Char1 OFF or Char2 ON
			if (Char1.CurrentSprite.name != SpriteName || !Char1.gameObject.activeSelf) {
				Char1.SetSprite (SpriteName);
				Char1.gameObject.SetActive (true);
				Char1.color = new Color (1f, 1f, 1f, 0f);
				DOTween.ToAlpha (()=> Char1.color, x=> Char1.color = x, 1f, 0.5f).SetDelay (0.5f);
			}
			ActiveChar = 1;
		} else
		if (SpriteName != Char1.CurrentSprite.name && !Char2.gameObject.activeSelf) {
			Char2.SetSprite (SpriteName);
			Char2.gameObject.SetActive (true);
			Char2.color = new Color (1f, 1f, 1f, 0f);
			DOTween.ToAlpha (()=> Char2.color, x=> Char2.color = x, 1f, 0.5f);
			ActiveChar = 2;
		}

		// Label
		if (!label.gameObject.activeSelf) {
			label.gameObject.SetActive (true);
			label.text = LocalizationManager.GetTermTranslation (mapDialogInfo.Tag);
			label.color = new Color (label.color.r, label.color.g, label.color.b, 0f);
			// When the entry hands over an item the text is left transparent here.
			if (ActiveDialog.FoundItemToChar == string.Empty)
				DOTween.ToAlpha (()=> label.color, x=> label.color = x, 1f, 0.2f).SetDelay (0.5f);
		} else
		if (ActiveDialog.FoundItemToChar != string.Empty) {
			// No DG para el label
			label.color = new Color (label.color.r, label.color.g, label.color.b, 0f);
			label.text = LocalizationManager.GetTermTranslation (mapDialogInfo.Tag);
		} else {
			DOTween.ToAlpha (()=> label.color, x=> label.color = x, 0f, 0.2f).OnComplete (()=> {
				label.text = LocalizationManager.GetTermTranslation (mapDialogInfo.Tag);
				DOTween.ToAlpha (()=> label.color, x=> label.color = x, 1f, 0.2f);
			});
		}

		// Hay que oscurecer el char que no habla
		if (Char1.gameObject.activeSelf && Char1.CurrentSprite.name != SpriteName) {
			if (Char1.color.r >= 0.9f) {
				DOTween.To (()=> Char1.color, x=> Char1.color = x, new Color32 (80, 80, 80, 255), 0.5f);
			}
		}
		if (Char2.gameObject.activeSelf && Char2.CurrentSprite.name != SpriteName) {
			if (Char2.color.r >= 0.9f) {
				DOTween.To (()=> Char2.color, x=> Char2.color = x, new Color32 (80, 80, 80, 255), 0.5f);
			}
		}
		// A returning speaker is brightened and becomes the active slot even if the slot logic
		// above left ActiveChar unchanged.
		if (Char1.gameObject.activeSelf && Char1.CurrentSprite.name == SpriteName) {
			if (Char1.color.r < 0.9f) {
				DOTween.To (()=> Char1.color, x=> Char1.color = x, Color.white, 0.5f);
				ActiveChar = 1;
			}
		}
		if (Char2.gameObject.activeSelf && Char2.CurrentSprite.name == SpriteName) {
			if (Char2.color.r < 0.9f) {
				DOTween.To (()=> Char2.color, x=> Char2.color = x, Color.white, 0.5f);
				ActiveChar = 2;
			}
		}
		MasterAudio.PlaySound (SfxName);

		// The "book" case runs its own timeline and calls Close itself. The shake starts at 2.5 s
		// and the shrink at 3 s (0.5 s long). Char1's scale tween then adds a 3 s delay plus 0.1
		// s, so Close runs about 6.6 s in. FoundItemToChar is not stored here, so Close does not
		// pass "book" to MapBook.FoundItem.
		if (ActiveDialog.FoundItemToChar == "book") {
			Map.instance.BookEye.gameObject.SetActive (true);
			Map.instance.BookEye.transform.parent.Translate (0f, 0f, -550f);
			Map.instance.BookEye.transform.parent.GetComponent<ScaleUpDown> ().enabled = true;
			Map.instance.BookFinalEye.gameObject.SetActive (true);

			Map.instance.BookEye.transform.parent.GetComponent<ScaleUpDown> ().enabled = false;
			Map.instance.BookEye.transform.parent.DOMove (new Vector3 (0f, 0f, -550f), 2f).SetEase(Ease.InOutBack).OnComplete (()=> {
				Map.instance.MapBook.NeedShowBookAnimation = false;
			});

			Map.instance.BookEye.transform.parent.DOShakeRotation (0.5f, new Vector3(0, 0, 20f), 40, 90f).SetDelay (2.5f).OnStart (()=>{
				MasterAudio.PlaySound ("sfx -bonus");
			});

			Map.instance.BookEye.transform.parent.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack).SetDelay (3f).OnStart (()=>{
				MapDialogs.instance.StartCoroutine (MapDialogs.instance.ItemFoundToChar ("object_32", Char1.transform.position, 0f, -1));
			}).OnComplete (()=>{
				Map.instance.BookEye.transform.parent.gameObject.SetActive (false);
				Char1.transform.DOScale (Vector3.one, 0.1f).SetDelay (3f).OnComplete (() =>{
					Close ();
				});
			});
		} else
		if (ActiveDialog.FoundItemToChar != string.Empty) {
			FoundItemToChar = ActiveDialog.FoundItemToChar;
			if (ActiveChar == 1) {
				MapDialogs.instance.StartCoroutine (MapDialogs.instance.ItemFoundToChar (FoundItemToChar, Char1.transform.position, 0.5f, -1));
				// -1 means the portrait is not changed; otherwise it swaps 4 s later.
				if (ActiveDialog.CharAfterReceiveItem != -1) {
					Map.instance.StartCoroutine (ChangeCharSprite (Char1, ActiveDialog.CharAfterReceiveItem, 4f));
				}
			} else {
				MapDialogs.instance.StartCoroutine (MapDialogs.instance.ItemFoundToChar (FoundItemToChar, Char2.transform.position, 0.5f, -1));
				if (ActiveDialog.CharAfterReceiveItem != -1) {
					Map.instance.StartCoroutine (ChangeCharSprite (Char2, ActiveDialog.CharAfterReceiveItem, 4f));
				}
			}
		}
		UnlockItemChapter = ActiveDialog.UnlockItemChapter;
	}

	/// <summary>
	/// Maps a character id to its sprite and term name: 1–3 map directly, other ids use the leading
	/// digits as the number and the last digit as a letter variant, e.g. 62 gives "Char_06b".
	/// Unknown ids give an empty string.
	/// </summary>
	private string CharNumberToText (int _char) {
		switch (_char) {
		case 1:
			return "Char_01";
		case 2:
			return "Char_02";
		case 3:
			return "Char_03";
		case 41:
			return "Char_04a";
		case 42:
			return "Char_04b";
		case 43:
			return "Char_04c";
		case 44:
			return "Char_04d";
		case 51:
			return "Char_05a";
		case 52:
			return "Char_05b";
		case 61:
			return "Char_06a";
		case 62:
			return "Char_06b";
		case 63:
			return "Char_06c";
		case 64:
			return "Char_06d";
		case 71:
			return "Char_07a";
		case 72:
			return "Char_07b";
		case 81:
			return "Char_08a";
		case 82:
			return "Char_08b";
		case 83:
			return "Char_08c";
		case 84:
			return "Char_08d";
		case 91:
			return "Char_09a";
		case 92:
			return "Char_09b";
		case 93:
			return "Char_09c";
		case 94:
			return "Char_09d";
		case 101:
			return "Char_10a";
		case 102:
			return "Char_10b";
		case 103:
			return "Char_10c";
		case 104:
			return "Char_10d";
		case 111:
			return "Char_11a";
		case 112:
			return "Char_11b";
		case 113:
			return "Char_11c";
		case 114:
			return "Char_11d";
		case 121:
			return "Char_12a";
		case 122:
			return "Char_12b";
		case 131:
			return "Char_13a";
		case 132:
			return "Char_13b";
		case 133:
			return "Char_13c";
		case 134:
			return "Char_13d";
		}
		return string.Empty;
	}

	/// <summary>
	/// Waits _Delay seconds, then switches the given portrait to the sprite for NewSprite.
	/// </summary>
	public IEnumerator ChangeCharSprite (tk2dSprite Char, int NewSprite, float _Delay) {
		yield return new WaitForSeconds (_Delay);
		Char.SetSprite(CharNumberToText (NewSprite));
		yield return null;
	}
}
