/*
 * Runs the level map scene: it restores the scroll offset, sets up the book pages, and opens or
 * closes the book, menu, demo and quit dialogs or changes scene. Update shows the play button once
 * the dialog and lapide-animation flags allow it and the UI block has ended. It also scrolls
 * toward the LevelButton stored in LapideToZoom and saves the scroll offset every frame.
 * LevelButton reads and writes these flags through the static instance.
 */
using UnityEngine;

using TMPro;
using I2.Loc;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class Map : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it exists before any LevelButton.Update reads it.
    /// </summary>
    public static Map instance = null;

    public GameObject formBook;
    public GameObject formMenu;
    public GameObject formMenuMobile;
    public GameObject BookEye;
    public GameObject BookFinalEye;
    public GameObject BookPotion;
    public GameObject btPlay;

    public Book MapBook;
    public MapSprite MapSprite;
    public bool NoDialogs = false;
    public bool NoLapideAnimations = false;

    public tk2dUIScrollableArea ScrollArea;

    public bool CanShowLapideAnimations = true;

    public float LapideToZoomLerp = -1;

    public bool LapideNeedSetZoom = true;

    public LevelButton LapideToZoom = null;
    public int LapideToZoomInitialY = 0;

    public GameObject formDemo;

    void Awake ()
    {
        instance = this;
    }

	void Start ()
    {
        ScrollArea.Value = Main.main.player.SaveData.MapOffSet;

        MapBook.CreatePages();

        MapBook.ControlPages();

        // The play button starts at zero scale. Update uses zero scale to mean "not yet shown", so
        // ShowPlay starts its tween only once.
        btPlay.transform.localScale = Vector3.zero;
        // A block count of 3 holds back LevelButton animations and ShowPlay until
        // BlockedUITickCount reaches zero or below.
        Main.main.SetBlockedUITickCount(3);

        if (MapBook.NeedShowBookAnimation)
            MasterAudio.PlaySound("sfx_glow");

        // While level 1 is locked the book eye's parent stays hidden. Closing the book is what
        // unlocks level 1.
        if (Main.main.player.SaveData.Level(1).Locked)
        {
            BookEye.transform.parent.localScale = Vector3.zero;
            BookEye.transform.parent.GetComponent<ScaleUpDown>().enabled = false;
            Main.main.SetBlockedUITickCount(3);
        }

        // If the active level has an unlock animation pending, this stays false until that
        // animation's completion sets it true. That delays the play button.
        NoLapideAnimations = !Main.main.player.SaveData.Level(Main.main.player.SaveData.ActiveLevel).NeedShowUnlockedAnimation;

        if (Main.main.player.SaveData.Ending)
            BookEye.transform.parent.gameObject.SetActive(false);
    }



    public void Play()
    {
        // Saving before the scene load keeps ActiveLevel and MapOffSet.
        Main.main.Save();
       Loading.instance.LoadLevel ("level", LoadingStyle.ScreenLoading);
    }

    public void Book()
    {
        if (MapDialogs.instance.formMapHelp.gameObject.activeSelf)
            MapDialogs.instance.formMapHelp.Close(true);

        Utils.ShowDialog(formBook);
    }

    public void CloseBook ()
    {
        Utils.CloseDialog(formBook);
        
        // The first time the book closes, level 1 is unlocked and its unlock animation is queued
        // for LevelButton.Update.
        if (Main.main.player.SaveData.Level(1).Locked)
        {
            Main.main.player.SaveData.Level(1).Locked = false;
            Main.main.player.SaveData.Level(1).NeedShowUnlockedAnimation = true;
            CanShowLapideAnimations = true;
        }
    }

    public void Menu()
    {
        // iOS, Google Android and Amazon Android use the mobile menu. CloseMenu must use the same
        // test to close the same dialog.
        if (Main.main.MainConfig.Publisher == Publisher.IOS || Main.main.MainConfig.Publisher == Publisher.AndroidGoogle || Main.main.MainConfig.Publisher == Publisher.AndroidAmazon)
            Utils.ShowDialog(formMenuMobile);
        else
            Utils.ShowDialog(formMenu);
    }

    public void CloseMenu()
    {
        if (Main.main.MainConfig.Publisher == Publisher.IOS || Main.main.MainConfig.Publisher == Publisher.AndroidGoogle || Main.main.MainConfig.Publisher == Publisher.AndroidAmazon)
            Utils.CloseDialog(formMenuMobile);
        else
            Utils.CloseDialog(formMenu);
    }

    public void Back()
    {
        Main.main.Save();
        Loading.instance.LoadLevel ("mainmenu", LoadingStyle.ScreenLoading);
    }

    public void Options()
    {        
        Utils.ShowDialog(Main.main.formOptions);
    }

    public void ShowPlay()
    {
        if (Main.main.MainConfig.Demo && Main.main.player.SaveData.ActiveLevel > 10)
            return;

        btPlay.transform.DOScale(Vector3.one, 1).SetEase(Ease.OutBack);
    }

    void Update()
    {
        // During the ShowPlay tween the scale is no longer zero, so the call is not repeated.
        if (btPlay.transform.localScale == Vector3.zero && NoDialogs && NoLapideAnimations && CanShowLapideAnimations && Main.main.BlockedUITickCount <= 0)
            ShowPlay();

        BookEye.gameObject.SetActive(MapBook.NeedShowBookAnimation && Main.main.player.SaveData.PlayerHelp.Book);
        BookEye.transform.parent.GetComponent<ScaleUpDown>().enabled = BookEye.gameObject.activeSelf;

        if (LapideToZoom != null && CanShowLapideAnimations)
        {
            // The scroll Value moves by deltaTime/60 each frame until the target button is between
            // y = -250 and y = 100. For example, at 60 fps it moves about 1/3600 per frame. The
            // target is then cleared.
            if (LapideToZoom.transform.position.y >= 100)
                ScrollArea.Value -= Time.deltaTime / 60.0f;
            else if (LapideToZoom.transform.position.y <= -250)
                ScrollArea.Value += Time.deltaTime / 60.0f;
            else
                LapideToZoom = null;
        }

        // The offset is saved every frame, so Start can restore it on the next visit.
        Main.main.player.SaveData.MapOffSet = ScrollArea.Value;
    }

    public void CloseFormDemo()
    {
        Utils.CloseDialog(formDemo);
        // Closing the demo form always leads to the credits scene.
        Loading.instance.LoadLevel("credits", LoadingStyle.ScreenLoading);
    }

    public void MapQuit()
    {
        Utils.ShowDialog(Main.main.formQuitGame);
    }
}
