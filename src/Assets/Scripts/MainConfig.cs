/*
 * Holds build-wide settings (cheat mode, external translation, fixed language and publisher) and
 * the startup steps that depend on them. Start enables cheats in debug builds and reports a start
 * event to Unity Analytics. CheckExternalTranslation can replace the localization data from a CSV,
 * and ConfiguraGameLanguage picks the language name saved in Main's data. LoadPrefabs creates the
 * options, quit and extras dialogs, parented here and hidden until shown.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using System.IO;
using Object = UnityEngine.Object;


public class MainConfig : MonoBehaviour {

    public bool CheatMode;
    public bool Demo;
    public bool ExternalTranslation;
    public GameLanguage GameLanguage;
    public Publisher Publisher;

    private void Start() {
        // Debug builds always run in cheat mode, whatever the inspector value.
        if (Debug.isDebugBuild) {
            CheatMode = true;
        }

        UnityEngine.Analytics.Analytics.CustomEvent("Game Started", new Dictionary<string, object> {
            {"Publisher", Publisher.ToString()},
            {"GameLanguage", GameLanguage.ToString()}
        });
    }

    private void Update() {

        // F5 switches between normal speed and five times speed; any other scale, such as 0,
        // becomes 1.
        if (CheatMode) {
            if (Input.GetKeyDown(KeyCode.F5)) {
                Time.timeScale = Time.timeScale == 1 ? 5 : 1;
            }
        }
    }

    public bool CheckExternalTranslation() {

        Debug.Log(LocalizationManager.CurrentLanguage);

        // When this is disabled, nothing is read and false is returned.
        if (ExternalTranslation) {
            var Content = string.Empty;
            // AutoDetect reads a single lang.csv, and every other listed language reads its own
            // file from StreamingAssets. File.ReadAllText throws if the file is absent, and values
            // without a case throw ArgumentOutOfRangeException.
            switch (GameLanguage) {
                case GameLanguage.AutoDetect:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/lang.csv");
                    break;
                case GameLanguage.English:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/en.csv");
                    break;
                case GameLanguage.Frech:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/fr.csv");
                    break;
                case GameLanguage.German:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/de.csv");
                    break;
                case GameLanguage.Portuguese:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/br.csv");
                    break;
                case GameLanguage.Spanish:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/es.csv");
                    break;
                case GameLanguage.Italian:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/it.csv");
                    break;
                case GameLanguage.Dutch:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/nl.csv");
                    break;
                case GameLanguage.Polish:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/lang_PL.csv");
                    break;
                case GameLanguage.Czech:
                    Content = File.ReadAllText(Application.streamingAssetsPath + "/lang_CZ.csv");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Replace mode with a ';' separator overwrites the first localization source with the
            // file's contents. The first language in that source then becomes current, so the file
            // decides the language whatever GameLanguage says.
            LocalizationManager.Sources[0].Import_CSV(string.Empty, Content, eSpreadsheetUpdateMode.Replace, ';');
            LocalizationManager.CurrentLanguage = LocalizationManager.Sources[0].mLanguages[0].Name;
            LocalizationManager.LocalizeAll();
            return true;
        }

        return false;
    }

    /// <summary>
    /// An empty saved language is seeded from Application.systemLanguage, for example "English".
    /// AutoDetect keeps the saved value, and each fixed language overwrites it with a name string.
    /// Values without a case throw ArgumentOutOfRangeException.
    /// </summary>
    public void ConfiguraGameLanguage() {
        if (Main.main.SaveData.GameLanguage==string.Empty) {
            Main.main.SaveData.GameLanguage = Application.systemLanguage.ToString();
        }

        switch (GameLanguage) {
            case GameLanguage.AutoDetect:
                break;
            case GameLanguage.English:
                Main.main.SaveData.GameLanguage = "English";
                break;
            case GameLanguage.Frech:
                Main.main.SaveData.GameLanguage = "French";
                break;
            case GameLanguage.German:
                Main.main.SaveData.GameLanguage = "German (Standard)";
                break;
            case GameLanguage.Portuguese:
                Main.main.SaveData.GameLanguage = "Portuguese";
                break;
            case GameLanguage.Spanish:
                Main.main.SaveData.GameLanguage = "Spanish";
                break;
            case GameLanguage.Italian:
                Main.main.SaveData.GameLanguage = "Italian";
                break;
            case GameLanguage.Dutch:
                Main.main.SaveData.GameLanguage = "Dutch";
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;

    }

    public void LoadPrefabs() {
        Debug.Log("Starting Form Options...");

        // Desktop players and the Windows editor get the desktop options dialog; every other
        // platform, including the macOS and Linux editors, gets the mobile one.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            Main.main.formOptions = (GameObject) Instantiate(Resources.Load("Prefabs/formOptions"));
        }
        else {
            Main.main.formOptions = (GameObject) Instantiate(Resources.Load("Prefabs/formOptionsMobile"));
        }

        // Each dialog is parented to this object and deactivated, so it stays hidden until
        // Utils.ShowDialog opens it from the menu.
        Main.main.formOptions.transform.parent = this.transform;
        Main.main.formOptions.gameObject.SetActive(false);

        Debug.Log("Starting Form Quit Game...");
        Main.main.formQuitGame = (GameObject)Instantiate(Resources.Load("Prefabs/formQuitGame"));
        Main.main.formQuitGame.transform.parent = this.transform;
        Main.main.formQuitGame.gameObject.SetActive(false);

        Debug.Log("Starting Form Extras");

        // The publisher setting selects one of four extras prefabs, and several store and mobile
        // publishers share one of them.
        if (this.Publisher == Publisher.IWIN) {
            Main.main.formExtras = (GameObject) Instantiate(Resources.Load("Prefabs/formExtrasIWIN"));
        } else if (Publisher==Publisher.MacAppStore || Publisher == Publisher.MacGameStore || Publisher == Publisher.IOS || Publisher==Publisher.AndroidGoogle || Publisher==Publisher.AndroidAmazon) {
            Main.main.formExtras = (GameObject)Instantiate(Resources.Load("Prefabs/formExtrasMacAppStore"));
        }  else if (this.Publisher == Publisher.BigFish) {
            Main.main.formExtras = (GameObject)Instantiate(Resources.Load("Prefabs/formExtrasBigFish"));
        } else {
            Main.main.formExtras = (GameObject) Instantiate(Resources.Load("Prefabs/formExtras"));
        }

        Main.main.formExtras.transform.parent = this.transform;
        Main.main.formExtras.gameObject.SetActive(false);
    }


}
