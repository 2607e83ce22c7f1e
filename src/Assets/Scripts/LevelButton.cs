/*
 * Shows one level's button on the map, runs its unlock animation and selects or starts that level.
 * Start sets the first visual state from the level's save data, and Update later plays any pending
 * unlock animation once the Map and dialog gates allow it. PlayLevel selects the button on the
 * first tap and starts the level on a second tap. The static ActiveLevelButton is shared by all
 * buttons so that only the selected one glows. With ExecuteInEditMode, the editor only refreshes
 * the label text.
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using DG.Tweening;

[ExecuteInEditMode]
public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// Shared by all buttons. Start sets it on the button that matches the saved ActiveLevel, and
    /// PlayLevel replaces it after turning off the old button's Glow.
    /// </summary>
    public static LevelButton ActiveLevelButton = null;

    public int Level;

    public tk2dSprite Caveira1;
    public tk2dSprite Caveira2;
    public tk2dSprite Caveira3;

    public GameObject Lapides;
    public tk2dSlicedSprite Lapide;
    public GameObject LapideQuebrada;
    public ParticleSystem Dust;

    public GameObject Glow;

    public TMPro.TextMeshPro labelButton;

    void Start ()
    {
        // Start and Update also run in the editor, so this return keeps save data and Map access
        // to play mode.
        if (!Application.isPlaying)
            return;

        labelButton.text = Level.ToString();

        if (Main.main.player.SaveData.ActiveLevel == Level)
            ActiveLevelButton = this;


        Lapides.gameObject.SetActive(true);
        Lapide.gameObject.SetActive(true);
        LapideQuebrada.gameObject.SetActive(false);

        Caveira1.gameObject.SetActive(false);
        Caveira2.gameObject.SetActive(false);
        Caveira3.gameObject.SetActive(false);

        // Locked levels, and levels still waiting for their unlock animation, show the Lapide at
        // the short 83x56 size with no label. Update later grows it to 83x100.
        if (Main.main.player.SaveData.Level(Level).Locked || Main.main.player.SaveData.Level(Level).NeedShowUnlockedAnimation)
        {
            Lapide.dimensions = new Vector2(83, 56);
            labelButton.gameObject.SetActive(false);
        }
        else
            Glow.gameObject.SetActive(ActiveLevelButton == this);

        // A level with a pending unlock animation skips this here, so its completed state appears
        // only after the animation starts in Update.
        if (Main.main.player.SaveData.Level(Level).Completed && !Main.main.player.SaveData.Level(Level).NeedShowUnlockedAnimation)
            ShowCompletedInfo();
    }


    void Update ()
    {
        if (!Application.isPlaying)
        {
            labelButton.text = Level.ToString();
            return;
        }

        // LapideNeedSetZoom starts true in Map, so the button for the active level claims the zoom
        // target once and clears the flag.
        if (Map.instance.LapideNeedSetZoom && Main.main.player.SaveData.ActiveLevel == Level)
        {
            Map.instance.LapideToZoom = this;
            Map.instance.LapideNeedSetZoom = false;
        }

        // All gates must hold: Map allows animations, the UI block count is at or below zero, the
        // dialog wait is at or below -0.1, no modal dialog is open, and the level is unlocked.
        if (Map.instance.CanShowLapideAnimations && Main.main.BlockedUITickCount <= 0 && MapDialogs.instance.DialogWaitTickCount <= -0.1f && Utils.ModalDialogs.Count <= 0 && !Main.main.player.SaveData.Level(Level).Locked)
        {
            if (Main.main.MainConfig.Demo && Main.main.player.SaveData.ActiveLevel > 10)
                return;

            if (Main.main.player.SaveData.Level(Level).NeedShowUnlockedAnimation)
            {
                Lapides.gameObject.SetActive(true);
                labelButton.gameObject.SetActive(false);
                // The flag is cleared at once so the animation starts only one time, even though
                // this block keeps running every frame.
                Main.main.player.SaveData.Level(Level).NeedShowUnlockedAnimation = false;

                LapideQuebrada.gameObject.SetActive(false);

                Lapide.dimensions = new UnityEngine.Vector2(83, 56);

                // After a 2 second delay, the height grows from 56 to 100 over 1 second with a
                // bounce. On completion the glow scales in from zero, the label returns, and
                // Map.NoLapideAnimations is set so Map.Update can show the play button.
                DOTween.To(()=>Lapide.dimensions,x=> Lapide.dimensions = x,new UnityEngine.Vector2(83,100), 1f).SetEase(Ease.OutBounce).SetDelay(2).OnComplete(delegate {
                    Glow.transform.localScale = Vector3.zero;
                    Glow.transform.DOScale(Vector3.one, 0.4f);

                    Glow.gameObject.SetActive(true);

                    labelButton.gameObject.SetActive(true);

                    Map.instance.NoLapideAnimations = true;
                });

                // Dust.Play is deferred until this 1 second scale tween completes.
                Dust.transform.DOScale(Vector3.one, 1).OnComplete(delegate {
                    Dust.Play();
                });

                // The last argument is a delay in seconds, so the dust sound plays at 0.8 and the
                // impact sound at 2.1.
                MasterAudio.PlaySound("sfx_dust", 1, null, 0.8f);
                MasterAudio.PlaySound("sfx_impact", 1, null, 2.1f);

                Caveira1.gameObject.SetActive(false);
                Caveira2.gameObject.SetActive(false);
                Caveira3.gameObject.SetActive(false);

                // This closes the gate above for a while, so ShowCompletedInfo does not run again
                // until the block count drops.
                Main.main.SetBlockedUITickCount(1.5f);
            }

            // This runs every frame while the gates hold, but it only changes visuals for
            // completed levels.
            ShowCompletedInfo();
        }
	}

    void ShowCompletedInfo ()
    {
        // Stars enables the first N skull sprites. For example, Stars = 2 enables Caveira1 and
        // Caveira2, and Caveira3 stays disabled.
        if (Main.main.player.SaveData.Level(Level).Completed)
        {
            Caveira1.SetSprite(Main.main.player.SaveData.Level(Level).Stars >= 1 ? "skull_star.enable" : "skull_star.disable");
            Caveira2.SetSprite(Main.main.player.SaveData.Level(Level).Stars >= 2 ? "skull_star.enable" : "skull_star.disable");
            Caveira3.SetSprite(Main.main.player.SaveData.Level(Level).Stars >= 3 ? "skull_star.enable" : "skull_star.disable");

            Caveira1.gameObject.SetActive(true);
            Caveira2.gameObject.SetActive(true);
            Caveira3.gameObject.SetActive(true);

            Lapide.gameObject.SetActive(false);

            LapideQuebrada.gameObject.SetActive(true);
        }
    }


    public void PlayLevel ()
    {
        if (Main.main.MainConfig.Demo && Main.main.player.SaveData.ActiveLevel > 10)
            return;

        if (Main.main.player.SaveData.Level(Level).Locked)
            return;

        // On a tap on a different level, this only moves the selection and the glow. A tap on the
        // level that is already active starts it through Map.Play, which saves and then loads the
        // "level" scene.
        if (Main.main.player.SaveData.ActiveLevel != Level)
        {
            if (ActiveLevelButton)
                ActiveLevelButton.Glow.gameObject.SetActive(false);

            ActiveLevelButton = this;
            Main.main.player.SaveData.ActiveLevel = Level;
            Glow.gameObject.SetActive(true);
        }
        else
        {
            Main.main.player.SaveData.ActiveLevel = Level;
            Map.instance.Play();
        }
    }
}
