// The host's part: what every scene holds (the Main prefab, a camera) and the prefabs Main's code loads.
using UnityEngine;
using DarkTonic.MasterAudio;

public static class Scenes
{
    public static bool Demo; // a demo build (MainConfig.Demo): --demo

    // Every scene and prefab of the game.
    public static void RegisterAll()
    {
        RegisterShared();
        MenuScenes.Register();
        MapScene.Register();
        LevelScene.Register();
        EditorScene.Register();
    }

    // The Main prefab (it keeps the first one and drops the others) and the main camera.
    public static void Common()
    {
        GameObject go = new GameObject("Main");
        Main main = go.AddComponent<Main>();
        MainConfig config = go.AddComponent<MainConfig>();
        config.ExternalTranslation = true;
        config.GameLanguage = GameLanguage.English;
        config.Demo = Demo;
        main.MainConfig = config;
        main.SaveData = new SaveData();

        GameObject camera = Build.Obj("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        KeepAspect aspect = camera.AddComponent<KeepAspect>();
        aspect.Camera = camera.AddComponent<tk2dCamera>();
        camera.AddComponent<FPSDisplay>();
    }

    static void RegisterShared()
    {
        // Loaded additively by Main when there is no MasterAudio yet (it keeps itself).
        EngineHost.RegisterScene("musicsfx", () => Build.Obj<MasterAudio>("MasterAudio"));

        EngineHost.RegisterPrefab("Prefabs/Cursor", () =>
        {
            GameObject go = Build.Obj("Cursor");
            go.AddComponent<tk2dSprite>().SetSprite("cursor");
            go.AddComponent<GameCursor>().Renderer = go.AddComponent<MeshRenderer>();
            return go;
        });

        EngineHost.RegisterPrefab("Prefabs/prefab_loading", () => Build.Obj<Loading>("prefab_loading").gameObject);

        EngineHost.RegisterPrefab("Prefabs/formOptions", () =>
        {
            GameObject go = Build.Obj("formOptions");
            go.AddComponent<formOptions>();
            Build.Button("btFullScreen", go, go, "FullScreen");
            Build.Button("btCustomCursor", go, go, "CustomCursor");
            Build.Button("btMusicDown", go, go, "MusicDown");
            Build.Button("btMusicUp", go, go, "MusicUp");
            Build.Button("btSfxDown", go, go, "SfxDown");
            Build.Button("btSfxUp", go, go, "SfxUp");
            Build.Button("btCardBack", go, go, "NextCardBack");
            Build.Button("btCardFront", go, go, "NextCardFront");
            Build.Button("btOk", go, go, "Ok");
            Build.Button("btCancel", go, go, "Cancel");
            return go;
        });

        EngineHost.RegisterPrefab("Prefabs/formQuitGame", () =>
        {
            GameObject go = Build.Obj("formQuitGame");
            go.AddComponent<formQuitGame>();
            Build.Button("btYes", go, go, "Yes");
            Build.Button("btNo", go, go, "No");
            return go;
        });

        // The default publisher's extras form: its close button closes the main menu's top dialog.
        EngineHost.RegisterPrefab("Prefabs/formExtras", () =>
        {
            GameObject go = Build.Obj("formExtras");
            Build.Button("btClose", go, null, "CloseDialog").gameObject.AddComponent<ToMainMenu>();
            return go;
        });
    }
}

// What the extras form's button calls: a prefab kept by Main cannot point at the main menu of a scene.
public class ToMainMenu : MonoBehaviour
{
    void CloseDialog(tk2dUIItem item)
    {
        MainMenu.instance.CloseDialog(item);
    }
}
