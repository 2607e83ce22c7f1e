/*
 * Runs the main menu scene. Awake sets the static instance and adapts the buttons to the
 * publisher, and Start makes sure a player is active and plays the entry animations. The tk2d
 * button handlers save and load scenes or open dialogs created by MainConfig.LoadPrefabs, and the
 * welcome text is refreshed every physics step.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;



public class MainMenu : MonoBehaviour {
    public static MainMenu instance;

    public SpriteFadeInOut Black;

    public TMPro.TextMeshPro edWelcome;
    public GameObject formCreatePlayer;
    public formError formError;
    public GameObject formPlayers;
    public GameObject frameOptions;
    public GameObject framePlay;
    public GameObject frameQuit;
    public GameObject GameLogo;

    public GameObject btExtras;
    public GameObject btLevelEditor;
    public GameObject btQuitFrame;
    public GameObject btExtrasFrame;

    public GameObject MoreGamesButton;

    private void Awake() {
        instance = this;

        // A player named "Player(Editor)" is renamed to empty, which Start then treats like having
        // no named player.
        if (Main.main.player != null && Main.main.player.SaveData.Name == "Player(Editor)") {
            Main.main.player.SaveData.Name = string.Empty;
        }

        // For these publishers the button starts 300 units to the left and slides back after 5 s
        // over 2 s. From 7 s it pulses its scale to 105 forever.
        if (Main.main.MainConfig.Publisher == Publisher.MacAppStore || Main.main.MainConfig.Publisher == Publisher.IOS || Main.main.MainConfig.Publisher == Publisher.MacGameStore ||
            Main.main.MainConfig.Publisher == Publisher.AndroidGoogle || Main.main.MainConfig.Publisher == Publisher.AndroidAmazon) {

            MoreGamesButton.gameObject.SetActive(true);
            MoreGamesButton.transform.Translate(-300, 0, 0);
            MoreGamesButton.transform.DOMoveX(300, 2).SetDelay(5).SetEase(Ease.OutBack).SetRelative();
            MoreGamesButton.transform.DOScale(new Vector3(105, 105, 105), 1).SetDelay(7).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

        } else {
            MoreGamesButton.gameObject.SetActive(false);
        }

        // On mobile publishers the quit button is hidden and the extras frame replaces the
        // standalone extras button.
        if (Main.main.MainConfig.Publisher == Publisher.IOS || Main.main.MainConfig.Publisher == Publisher.AndroidGoogle || Main.main.MainConfig.Publisher == Publisher.AndroidAmazon) {
            btQuitFrame.gameObject.SetActive(false);
            btExtrasFrame.gameObject.SetActive(true);
            btExtras.gameObject.SetActive(false);
        } else {
            btQuitFrame.gameObject.SetActive(true);
            btExtrasFrame.gameObject.SetActive(false);
            btExtras.gameObject.SetActive(true);
        }

    }

    // Use this for initialization
    private void Start() {
        Loading.LasttLevelLoaded = "mainmenu";

        // The name is only read when an index is set, because || short-circuits. With no players
        // at all the create-player dialog opens; otherwise the first player becomes active.
        if (Main.main.SaveData.ActivePlayerIndex == -1 || Main.main.player.SaveData.Name == string.Empty) {
            if (Main.main.SaveData.playerList.Count == 0) {
                Main.main.SetBlockedUITickCount(5);
                Utils.ShowDialog(formCreatePlayer, 3f, 1.5f);
            }
            else {
                Main.main.SaveData.ActivePlayerIndex = 0;
            }
        }


        // The three frames drop 1200 units and tween back to their layout positions. The play
        // frame starts at 0.5 s and the other two at 0.7 s, matching the timing of the two stone
        // sounds.
        frameOptions.gameObject.transform.Translate(0, -1200, 0);
        framePlay.gameObject.transform.Translate(0, -1200, 0);
        frameQuit.gameObject.transform.Translate(0, -1200, 0);

        frameOptions.transform.DOLocalMoveY(frameOptions.transform.localPosition.y+1200, 2).SetDelay(0.7f).SetEase(Ease.OutCirc);
        framePlay.transform.DOLocalMoveY(framePlay.transform.localPosition.y+1200, 2).SetDelay(0.5f).SetEase(Ease.OutCirc);
        frameQuit.transform.DOLocalMoveY(frameQuit.transform.localPosition.y+1200, 2).SetDelay(0.7f).SetEase(Ease.OutCirc);

        MasterAudio.PlaySound("sfx-stone-move", 1f, null, 0.5f, null);
        MasterAudio.PlaySound("sfx-stone-move", 1f, null, 0.7f, null);


        btExtras.transform.localScale = Vector3.zero;
        btExtras.transform.DOScale(Vector3.one , 0.5f).SetDelay(2.5f).SetEase(Ease.OutBack);

        edWelcome.transform.localScale = Vector3.zero;
        edWelcome.transform.DOScale(Vector3.one, 0.2f).SetDelay(2.5f).SetEase(Ease.OutBack);

        MasterAudio.PlaySound("sfx_menu_in", 1f, null, 1.5f, null);


        Main.main.SetBlockedUITickCount(3);


        // The level editor button stays visible only in debug builds.
        if (!Debug.isDebugBuild) {
            btLevelEditor.gameObject.SetActive(false);
        }
    }


    private void ChangePlayer() {
        Utils.ShowDialog(formPlayers);
    }

    private void Quit() {
        Utils.ShowDialog(Main.main.formQuitGame);
    }

    private void Options() {
        Utils.ShowDialog(Main.main.formOptions);
    }

    public void Play(tk2dUIItem obj) {
        Main.main.Save();
        // The intro plays only until NeedShowIntro has been cleared; after that, Play goes
        // straight to the map.
        if (Main.main.player.SaveData.NeedShowIntro) {
            Main.main.player.SaveData.NeedShowIntro = false;
            Loading.instance.LoadLevel("intro", LoadingStyle.ScreenLoading);
        }
        else {
            Loading.instance.LoadLevel("map", LoadingStyle.ScreenLoading);
        }
    }

    public void LevelEditor(tk2dUIItem obj) {
        Main.main.Save();
        Loading.instance.LoadLevel("editor", LoadingStyle.ScreenLoading);
    }

    public void Extras(tk2dUIItem obj) {
        Utils.ShowDialog(Main.main.formExtras);
    }

    public void Credits(tk2dUIItem obj) {
        Main.main.Save();
        Loading.instance.LoadLevel("credits", LoadingStyle.ScreenLoading);
    }

    private void FixedUpdate() {
        if (Main.main.player != null) {
            // Formats the localized welcome term with the player's name, or with the localized
            // word for player when no player is loaded.
            edWelcome.text = string.Format(LocalizationManager.GetTermTranslation("welcome"), Main.main.player.SaveData.Name);
        }
        else {
            edWelcome.text = string.Format(LocalizationManager.GetTermTranslation("welcome"), LocalizationManager.GetTermTranslation("player"));
        }
    }

    public void CloseDialog(tk2dUIItem obj) {
        // Closes the most recently opened modal, so at least one must be open.
        Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count - 1]);
    }

}
