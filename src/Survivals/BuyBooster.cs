/*
 * Shows a purchase dialog for one LevelBooster and lets the player buy 1, 2 or 5 of it or use it.
 * Show stores the booster, fills the three mini sprites, the localized title and info, and the
 * three prices, then opens the dialog. Buy1, Buy2 and Buy5 pass a quantity to Buy and close the
 * dialog only when LevelBooster.BuyBooster returns true. On false, Buy swaps the pressed item's
 * price label for its "labelNotEnoughCoins" label for about two seconds and plays a sound. Show
 * must run before Buy or Use, because both read the LevelBooster field that Show sets.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class BuyBooster : MonoBehaviour
{
    public LevelBooster LevelBooster;

    public tk2dSprite BoosterSprite1;
    public tk2dSprite BoosterSprite2;
    public tk2dSprite BoosterSprite5;

    public TextMeshPro BoosterInfo;
    public TextMeshPro BoosterTitle;

    public TextMeshPro BoosterPrice1;
    public TextMeshPro BoosterPrice2;
    public TextMeshPro BoosterPrice5;

    public GameObject Price;
    public GameObject NotEnoughCoins;

    // Use this for initialization
    void Start()
    {
        // The warning object starts at zero scale, so it is hidden until something scales it up.
        NotEnoughCoins.transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(LevelBooster _levelBooster)
    {
        LevelBooster = _levelBooster;

        // The same sprite name with a "_mini" suffix is used for all three quantity options.
        BoosterSprite1.SetSprite(_levelBooster.sprite + "_mini");
        BoosterSprite2.SetSprite(_levelBooster.sprite + "_mini");
        BoosterSprite5.SetSprite(_levelBooster.sprite + "_mini");

        // The booster's sprite name also serves as the localization term for the title.
        BoosterTitle.text = I2.Loc.LocalizationManager.GetTermTranslation(_levelBooster.sprite);
        BoosterInfo.text = I2.Loc.LocalizationManager.GetTermTranslation(_levelBooster.info);

        BoosterPrice1.text = _levelBooster.Price.ToString();
        BoosterPrice2.text = _levelBooster.Price2X.ToString();
        BoosterPrice5.text = _levelBooster.Price5X.ToString();

        Utils.ShowDialog(gameObject);
    }

    public void Buy1(tk2dUIItem _item)
    {
        if (Buy(1, _item))
            Utils.CloseDialog(gameObject);
    }

    public void Buy2(tk2dUIItem _item)
    {
        if (Buy(2, _item))
            Utils.CloseDialog(gameObject);
    }

    public void Buy5(tk2dUIItem _item)
    {
        if (Buy(5, _item))
            Utils.CloseDialog(gameObject);
    }

    public bool Buy(int _qtde, tk2dUIItem _item)
    {
        if (LevelBooster.BuyBooster(_qtde) == false)
        {
            // DOComplete finishes any tweens still running on both labels, so a repeated tap
            // starts from settled scales instead of stacking tweens on top of each other.
            _item.transform.FindChild("SpriteCoin").FindChild("labelPrice").DOComplete();
            _item.transform.FindChild("SpriteCoin").FindChild("labelNotEnoughCoins").DOComplete();
            // Timeline: the price shrinks over 0–0.3s while the warning grows. After a 2s delay,
            // the warning shrinks and the price regrows over 2–2.3s.
            _item.transform.FindChild("SpriteCoin").FindChild("labelPrice").transform.DOScale(Vector3.zero, 0.3f);
            _item.transform.FindChild("SpriteCoin").FindChild("labelNotEnoughCoins").transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            _item.transform.FindChild("SpriteCoin").FindChild("labelNotEnoughCoins").transform.DOScale(Vector3.zero, 0.3f).SetDelay(2).SetEase(Ease.InBack);
            _item.transform.FindChild("SpriteCoin").FindChild("labelPrice").transform.DOScale(Vector3.one, 0.3f).SetDelay(2).SetEase(Ease.OutBack);

            MasterAudio.PlaySound("sfx_wrongcard");

            return false;
        }

        return true;
    }

    public void Close()
    {
        Utils.CloseDialog(gameObject);
    }

    public void Use()
    {
        // Use does nothing, and the dialog stays open, while the booster's quantity is zero or
        // less.
        if (LevelBooster.Qtde > 0)
        {
            Utils.CloseDialog(gameObject);
            LevelBooster.ClickBooster();
        }
    }
}
