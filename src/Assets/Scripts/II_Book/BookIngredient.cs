/*
 * Displays one book entry on a page and animates it when its BookItem is flagged. SetBookItem
 * fills the labels once. FixedUpdate then polls the item every physics step and treats
 * NeedShowAnimation and AllFound == 0 as one-shot triggers for typewriter, glow and sound effects.
 */
using DarkTonic.MasterAudio;
using TMPro;
using DG.Tweening;
using UnityEngine;

public class BookIngredient : MonoBehaviour {

    public BookItem BookItem;
    public TextMeshPro labelName;
    public TextMeshPro labelQtde;
    public GameObject allFound;
    public tk2dSlicedSprite Glow;
    public GameObject GlowEye;

    private void Start() {

    }


    private void FixedUpdate() {

        labelQtde.SetText("{0}/{1}", BookItem.QtdeFound, BookItem.Qtde);

        // A first appearance (QtdeFound 0) types the name from 0.5 s to 1.7 s and then the counter
        // until 2.0 s. A later find retypes only the counter, starting at 1.5 s.
        if (BookItem.NeedShowAnimation) {
            BookItem.NeedShowAnimation = false;

            if (Main.main.player.SaveData.ActiveLevel>1) {
                GlowEye.gameObject.SetActive(true);
            }


            if (BookItem.QtdeFound == 0) {
                labelName.maxVisibleCharacters = 0;
                DOTween.To(() => labelName.maxVisibleCharacters, (x) => labelName.maxVisibleCharacters = x, labelName.text.Length, 1.2f).SetDelay(0.5f);

                labelQtde.maxVisibleCharacters = 0;
                DOTween.To(() => labelQtde.maxVisibleCharacters, (x) => labelQtde.maxVisibleCharacters = x, labelQtde.text.Length, 0.3f).SetDelay(1.7f);

                MasterAudio.PlaySound("sfx_writing", 1f, null, 0.5f, null);

            }
            else {
                labelQtde.maxVisibleCharacters = 0;
                DOTween.To(() => labelQtde.maxVisibleCharacters, (x) => labelQtde.maxVisibleCharacters = x, labelQtde.text.Length, 0.3f).SetDelay(1.5f);

                MasterAudio.PlaySound("sfx_book_item", 1f, null, 0.5f, null);
                MasterAudio.PlaySound("sfx_write_small", 1f, null, 1.5f, null);

            }

            // From level 2 on, the glow fades up to alpha 0.6 over 0.5 s, and the two-loop yoyo
            // brings it back to 0.
            if (Main.main.player.SaveData.ActiveLevel > 1) {
                Glow.color = new Color(1f, 1f, 1f, 0f);
                Glow.gameObject.SetActive(true);
                DOTween.ToAlpha(() => Glow.color, x => Glow.color = x, 0.6f, 0.5f).SetDelay(0.5f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
        }


        // Setting AllFound to 1 makes the completion text play once; the marker then stays visible
        // through the last line of this method.
        if (BookItem.AllFound == 0) {
            BookItem.AllFound = 1;

            allFound.GetComponent<TextMeshPro>().maxVisibleCharacters = 0;
            allFound.GetComponent<TextMeshPro>().color=Color.white;
            DOTween.To(() => allFound.GetComponent<TextMeshPro>().maxVisibleCharacters, (x) => allFound.GetComponent<TextMeshPro>().maxVisibleCharacters = x, allFound.GetComponent<TextMeshPro>().text.Length, 0.1f).SetDelay(1.8f).
                OnComplete(() => MasterAudio.PlaySound("sfx_book_completed", 1f, null, 0f, null) );

            MasterAudio.PlaySound("sfx_writing", 1f, null, 0.5f, null);

        }

        allFound.gameObject.SetActive(BookItem.AllFound==1);
    }

    public void SetBookItem(BookItem _item) {
        BookItem = _item;
        labelName.text = I2.Loc.LocalizationManager.GetTermTranslation(BookItem.Name);
        labelQtde.SetText("{0}/{1}", BookItem.QtdeFound, BookItem.Qtde);
        // Without a target count, the counter is hidden and the name is widened to 320 units and
        // moved to x 190 to use that space.
        if (BookItem.Qtde == -1) {
            labelQtde.gameObject.SetActive(false);
            labelName.GetComponent<TextContainer>().width = 320;
            labelName.transform.localPosition = new Vector3(190, labelName.transform.localPosition.y, labelName.transform.localPosition.z);
        }
    }



}
