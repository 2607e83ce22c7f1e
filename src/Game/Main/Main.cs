/*
 * Runs the game's lifetime as a persistent singleton: the first Main to wake claims the static
 * main, survives scene loads and destroys any later copy. Awake loads the settings and players
 * from save.sav in the persistent data path into SaveData before Start builds the cursor and calls
 * FinishLoading. After that, FixedUpdate counts down the UI block timer, keeps SaveData.FullScreen
 * in step with the screen and pushes the stored volumes into MasterAudio on each tick. Update
 * applies pending resolution changes and ticks the active player. The setters mostly write
 * SaveData and raise flags, leaving the work to these loops, and Save writes everything back when
 * focus is lost.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Newtonsoft.Json;

using DarkTonic.MasterAudio;
using DG.Tweening;

public class Main : MonoBehaviour
{
    public static Main main; // Variável Estática que torna esta Classe um Singleton

    public static string Version = "1.1";
    
    public SaveData SaveData; // Dados a serem salvos localmente, como opções e jogadores
    /// <summary>
    /// Checked by StartGame so that Load runs at most once per process.
    /// </summary>
    public bool GameStarted; // Verdadeiro após Iniciar e Carregar o Jogo
    /// <summary>
    /// Set by FinishLoading during Start; until then SetFullScreen does not start the macOS
    /// coroutine, so the calls made from Load rely on Update alone.
    /// </summary>
    public bool LoadingFinished;
    /// <summary>
    /// Raised by SetFullScreen and consumed once by the next Update, which clears it before calling
    /// ChangeGameRosolution.
    /// </summary>
    public bool NeedChangeResolution;
    /// <summary>
    /// Size used for full screen; windowed mode uses 80% of it on each axis.
    /// </summary>
    public Vector2 RunningResolution;
    /// <summary>
    /// Sum of fixed steps since this object woke; the full-screen sync in FixedUpdate waits until
    /// it passes 2 seconds.
    /// </summary>
    public float RunningTime;

    /// <summary>
    /// Seconds left during which the tk2d UI manager stays disabled; FixedUpdate counts it down and
    /// it may go below zero.
    /// </summary>
    public float BlockedUITickCount;

    public GameCursor GameCursor; // Cursor custom do jogo

    public GameObject formOptions; // GameObject do Form de Opções
    public GameObject formQuitGame; // GameObject do Form de Fechamento do Jogo
    public GameObject formExtras; // GameObject do Form de Extras

    public tk2dSpriteCollectionData Card1;  // Sprite do Deck atual
    public tk2dSpriteCollectionData Card2;  // Sprite do Deck atual
    /// <summary>
    /// A CardFront of 1 selects Card1, and any other value, 0 or 2 alike, selects Card2.
    /// </summary>
    public tk2dSpriteCollectionData CardSpriteColletion()
    {
        if (SaveData.CardFront == 1)
            return Card1;
        return Card2;
    }

    public MainConfig MainConfig;

    [JsonIgnore]
    public Player player
    {
        // Returns the SaveData entry at ActivePlayerIndex, or null when the index is -1 or past
        // the end of playerList.
        get
        { // Se não tiver uma seleção de Save
            // In the editor scene or the Unity editor, an unset index is replaced by 0, and a
            // testing player is created first if the list is empty, so the getter never returns
            // null there for lack of a selection.
            if (Application.loadedLevelName == "editor" || Application.isEditor)
            {
                if (SaveData.ActivePlayerIndex == -1)
                { // Cria um novo Player para o Editor
                    if (SaveData.playerList.Count == 0)
                    {
                        Player newPlayer = new Player();
                        newPlayer.SaveData.Name = "Editor (Testing)";
                        newPlayer.SaveData.ActiveChapter = 1;
                        newPlayer.SaveData.ActiveLevel = 1;
                        SaveData.playerList.Add(newPlayer);
                    }
                    SaveData.ActivePlayerIndex = 0; // Editor usa sempre o Primeiro Save
                }
            }


            if (SaveData.ActivePlayerIndex >= 0 && SaveData.ActivePlayerIndex <= SaveData.playerList.Count - 1) return SaveData.playerList[SaveData.ActivePlayerIndex];
            else return null;
        }
    }

    /// <summary>
    /// Runs before any Start, so SaveData is already loaded from disk when Start applies the cursor
    /// setting.
    /// </summary>
    void Awake()
    {

    Application.targetFrameRate = 60;
    Application.runInBackground = false;
    UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
    LeanTween.init(2000);
    if (main == null)
        {
            Debug.Log("Starting Main...");
            main = this;
            DontDestroyOnLoad(this.gameObject); // Evita de destruir ao mudar de DeskTop

            Debug.Log("Start Game...");
            StartGame(); // Só continua se for o único GameObect Main

           Debug.Log("Starting MasterAudio (Awake)...");
           // The audio scene is loaded additively so that the current scene stays open; it is
           // skipped when a MasterAudio instance already exists.
           if (!MasterAudio.SafeInstance)
           {
                Application.LoadLevelAdditive("musicsfx");
           }
           Debug.Log("MasterAudio Started...");
        }
        else
            Destroy(this.gameObject); // Se já existe a instancia, elimina esta atual
    }

    void Start()
    {
        RunningResolution = new Vector3(Screen.currentResolution.width, Screen.currentResolution.height);
        // The last entry of Screen.resolutions becomes the full-screen size.
        RunningResolution = new Vector2(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height);
        Debug.Log("Starting Game Cursor...");
        // The cursor must exist before SetCustomCursor below, which dereferences GameCursor.
        GameCursor = ((GameObject)Instantiate(Resources.Load("Prefabs/Cursor"))).GetComponent<GameCursor>();
        GameCursor.transform.parent = transform;
        GameCursor.transform.position = Vector3.zero;

        SetCustomCursor(SaveData.CustomCursor);

        FinishLoading();
    }

    /// <summary>
    /// Guarded by GameStarted, so only the first call loads the save.
    /// </summary>
    public void StartGame()
    {
        if (GameStarted) return;
        GameStarted = true;

        Load();
    }

    /// <summary>
    /// Reads save.sav as UTF-8 JSON and merges it into SaveData, then applies the screen mode,
    /// volumes and language.
    /// </summary>
    public void Load()
    {
        Debug.Log("Load Game");
        Debug.Log("Persistet Data Path = " + Application.persistentDataPath);
        if (File.Exists(Application.persistentDataPath + "/save.sav"))
        {
            Debug.Log("Loading Previous Saved Game");
            string text = System.IO.Path.Combine(Application.persistentDataPath, "save.sav");
            string json = string.Empty;
            byte[] bytes = System.IO.File.ReadAllBytes(text);
            json = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            try
            {
                // PopulateObject writes onto the existing SaveData, so fields absent from the file
                // keep their defaults, such as 0.7 for each volume.
                JsonConvert.PopulateObject(json, SaveData);
            }
            catch (JsonException e)
            {
                // Save corrompido (gravação interrompida): fica o que foi lido; o jogador ativo volta a ser escolhido no menu
                Debug.LogError("save.sav could not be read whole: " + e.Message);
                SaveData.ActivePlayerIndex = -1;
            }
            // The volume setters only store the values; FixedUpdate passes them to MasterAudio
            // once it is ready.
            SetFullScreen(SaveData.FullScreen);
            SetMusicVolume(SaveData.MusicVolume);
            SetSFXVolume(SaveData.SfxVolume);
        }
        else
        {
            // With no save file the volumes keep their defaults and only the screen mode is
            // applied.
            Debug.Log("No Previous Game Found...");
            SetFullScreen(SaveData.FullScreen);
        }

        if (!MainConfig.CheckExternalTranslation())
        { // Pega a Linguagem do Jogo
            MainConfig.ConfiguraGameLanguage();
        }
}

    void FixedUpdate()
    {
        RunningTime += Time.fixedDeltaTime;
        BlockedUITickCount -= Time.fixedDeltaTime;
        // The UI is re-enabled on the first fixed step where the countdown reaches zero or below.
        tk2dUIManager.Instance.enabled = BlockedUITickCount <= 0;
        // For the first 2 seconds, SaveData.FullScreen is not overwritten from Screen.fullScreen.
        // After that, any change made outside the game is written back through SetFullScreen,
        // which also queues a resolution change.
        if (RunningTime > 2)
        {
            if (SaveData.FullScreen != Screen.fullScreen)
            {
                SetFullScreen(Screen.fullScreen);
            }
        }
        // Volumes are pushed on every tick, but only once MasterAudio exists and has finished
        // warming.
        if ((!MasterAudio.IsWarming) && (MasterAudio.SafeInstance!=null))
        {
            MasterAudio.MasterVolumeLevel = SaveData.SfxVolume;
            MasterAudio.PlaylistMasterVolume = SaveData.MusicVolume;
        }
    }

    /// <summary>
    /// Only extends the block and never shortens it: with 0.3 s left, a call with 0.5 sets 0.5,
    /// while a call with 0.2 leaves 0.3.
    /// </summary>
    public void SetBlockedUITickCount(float f)
    {
        if (f > BlockedUITickCount) BlockedUITickCount = f;
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus writes the full save, settings and players included.
        if (!focusStatus)
        {
            Save();
        }
    }

    void Update()
    {
        if (NeedChangeResolution)
        {
            NeedChangeResolution = false;
            ChangeGameRosolution();
        }
        // The active player, if any, is ticked once per frame.
        if (player!=null) player.Update();
    }

    public void SetSFXVolume(float value)
    {
        SaveData.SfxVolume = value;
    }

    public void SetMusicVolume(float value)
    {
        SaveData.MusicVolume = value;
    }
 
    public void ChangeFirstCursor()
    {
        SetCustomCursor(SaveData.CustomCursor);
    }

    /// <summary>
    /// Shows either the game's cursor object or the system cursor, never both, and stores the
    /// choice in SaveData.
    /// </summary>
    public void SetCustomCursor(bool customCursor)
    {
        if (customCursor)
        {
            GameCursor.gameObject.SetActive(true);
            Cursor.visible = false;
        }
        else
        {
            GameCursor.gameObject.SetActive(false);
            Cursor.visible = true;
        }
        SaveData.CustomCursor = customCursor;
    }

    public void FinishLoading()
    {
        Debug.Log("Finishing Loading...");
        LoadingFinished = true;
        // The loading prefab is kept inactive as a child of this persistent object, so it survives
        // scene loads along with Main.
        GameObject prefab_loading = ((GameObject)Instantiate(Resources.Load("Prefabs/prefab_loading")));
        prefab_loading.gameObject.SetActive(false);
        prefab_loading.gameObject.transform.parent = gameObject.transform;
        MainConfig.LoadPrefabs();
    }

    public void Save()
    {
        // An out-of-range index makes player null, so IndexOf then stores -1 unless the list holds
        // a null entry.
        main.SaveData.ActivePlayerIndex = SaveData.playerList.IndexOf(main.player);
        string text = System.IO.Path.Combine(Application.persistentDataPath, "save.sav");
        string _seraliazed = JsonConvert.SerializeObject(SaveData);
        var bytes = Encoding.UTF8.GetBytes(_seraliazed);
        // The whole file is rewritten on each call, as UTF-8 JSON of SaveData.
        File.WriteAllBytes(text, bytes);
    }

    public void SetFullScreen(bool _fullScreen)
    {
        SaveData.FullScreen = _fullScreen;
        Screen.fullScreen = _fullScreen;
        NeedChangeResolution = true;
        // On macOS, once loading has finished, the resolution is also applied again after a delay
        // by the coroutine below.
        if ((Application.platform == RuntimePlatform.OSXPlayer) && LoadingFinished) StartCoroutine(ChangeResolutionMac(_fullScreen));
    }
    /// <summary>
    /// Applies the resolution at about 0.2, 0.7 and 1.7 seconds after the call, then sets windowed
    /// mode again if the saved setting is windowed.
    /// </summary>
    public IEnumerator ChangeResolutionMac(bool _fullscreen)
    {
        yield return new WaitForSeconds(0.2f);
        ChangeGameRosolution();
        yield return new WaitForSeconds(0.5f);
        ChangeGameRosolution();
        yield return new WaitForSeconds(1f);
        ChangeGameRosolution();
        if (!main.SaveData.FullScreen)
        {
            Screen.fullScreen = false;
        }
    }

    private void ChangeGameRosolution()
    {
        // Windowed mode uses 80% of RunningResolution: for 1920x1080 that is 1536x864; full screen
        // uses it unchanged.
        if (!main.SaveData.FullScreen) Screen.SetResolution((int)(RunningResolution.x*0.8f), (int)(RunningResolution.y*0.8f), false);
        else
            Screen.SetResolution((int)RunningResolution.x, (int)RunningResolution.y, true);
    }
}
