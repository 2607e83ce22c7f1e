// The host's "editor" scene (the level editor) and the prefabs the editor's code loads.
using TMPro;
using UnityEngine;

public static class EditorScene
{
    public static void Register()
    {
        EngineHost.RegisterScene("editor", BuildScene);
        EngineHost.RegisterPrefab("Prefabs/Editor/prefab_LoadLevelButton", () => ListButton("prefab_LoadLevelButton", "LoadLevel"));
        EngineHost.RegisterPrefab("Prefabs/Editor/prefab_SaveLevelButton", () => ListButton("prefab_SaveLevelButton", "SaveOk"));
        EngineHost.RegisterPrefab("Prefabs/Editor/PresetButton", PresetButton);
    }

    static void BuildScene()
    {
        Scenes.Common();

        // The table as in the level scene: Mesa at the origin, the deck at the bottom left.
        GameObject boardGo = Build.Obj("CardBoard");
        CardBoard board = boardGo.AddComponent<CardBoard>();
        board.EditorMode = true;
        board.Config = new CardBoardConfig();
        board.MesaGameObject = Build.Obj("Mesa", boardGo);
        board.DeckGameObject = Build.Obj("Deck", boardGo, -500, -270);

        GameObject editorGo = Build.Obj("LevelEditor");
        LevelEditor editor = editorGo.AddComponent<LevelEditor>();
        editor.Message = Build.Obj<TextMeshPro>("Message", editorGo, 0, 330, -100);

        // Pressing the table draws a selection rectangle; pressing the rectangle (its child MoveSelection, whose
        // button stays hittable when LevelEditor switches the selecting box off) moves the selected cards.
        Build.Button(Build.Obj("Table", null, 0, 0, 100), editorGo, "", "TableDown", "SelectionRelease");
        GameObject areaGo = Build.Obj("SelectionArea", null, 0, 0, -50);
        SelectionArea area = areaGo.AddComponent<SelectionArea>();
        Build.Box(areaGo, 0, 0).enabled = false; // LevelEditor switches it on while a rectangle is drawn
        Build.Button(Build.Obj("MoveSelection", areaGo), editorGo, "", "SelectionDown", "SelectionRelease");

        // The toolbar of the level.
        GameObject menu = Build.Obj("Menu", null, -560, 300, -100);
        string[] editorButtons = { "New", "Save", "Load", "Test" };
        for (int i = 0; i < editorButtons.Length; i++)
            Build.Button(Build.Obj(editorButtons[i], menu, i * 70), editorGo, editorButtons[i]);

        // The selection's tools (the focused card's or selection's Z, rotation and obstacles are keys of LevelEditor).
        GameObject tools = Build.Obj("Tools", null, 580, 250, -100);
        string[] toolButtons = { "MoveLeft", "MoveRight", "MoveUp", "MoveDown", "FlipX", "FlipY", "Duplicate", "InvertZ",
            "RandomPos", "RandomRotation", "ChangeFixedCard", "ChangeLocked", "ModeBackToDeck" };
        for (int i = 0; i < toolButtons.Length; i++)
            Build.Button(Build.Obj(toolButtons[i], tools, 0, -i * 35), areaGo, toolButtons[i]);

        // The presets: the list (its buttons go under "Buttons") and the button saving the selection as one.
        GameObject presets = Build.Obj("Presets", null, 420, -150, -100);
        presets.AddComponent<PresetSaveLoad>();
        area.PresetButtons = Build.Obj("Buttons", presets);
        Build.Button("SavePreset", presets, presets, "SavePreset");

        // The round buttons: round 1 is the level's file, b and c its rounds.
        GameObject rounds = Build.Obj("Rounds", null, -200, 300, -100);
        string[] subLevels = { "", "b", "c" };
        for (int i = 0; i < subLevels.Length; i++)
        {
            GameObject round = Build.Obj("Round" + (i + 1), rounds, i * 40);
            EditorLoadSubLevel sub = round.AddComponent<EditorLoadSubLevel>();
            sub.Button = round.AddComponent<tk2dSlicedSprite>();
            sub.SubLevel = subLevels[i];
            Build.Button(round, null, "SubButtonClick");
        }

        // The save and load lists, shown as dialogs.
        editor.formSaveLevel = Build.Obj("formSaveLevel", null, 0, 0, -200);
        editor.formSaveLevel.AddComponent<EditorSaveLevel>().Buttons = Build.Obj("Buttons", editor.formSaveLevel);
        Build.Button("Close", editor.formSaveLevel, editorGo, "CloseDialog");
        editor.formSaveLevel.SetActive(false);
        editor.formLoadLevel = Build.Obj("formLoadLevel", null, 0, 0, -200);
        editor.formLoadLevel.AddComponent<EditorLoadLevel>().Buttons = Build.Obj("Buttons", editor.formLoadLevel);
        Build.Button("Close", editor.formLoadLevel, editorGo, "CloseDialog");
        editor.formLoadLevel.SetActive(false);
    }

    // A button of the save or load list: its name is the level, ButtonSaveLoad takes the click.
    static GameObject ListButton(string name, string method)
    {
        GameObject go = Build.Obj(name);
        go.AddComponent<tk2dSlicedSprite>().SetSprite("base");
        go.AddComponent<ButtonSaveLoad>();
        Build.Button(go, null, method);
        Build.Obj<TextMeshPro>("Label", go, 0, 0, -1);
        return go;
    }

    // A preset button: its name is the preset, PresetSaveLoad takes the click.
    static GameObject PresetButton()
    {
        GameObject go = Build.Obj("PresetButton");
        go.AddComponent<tk2dSprite>();
        go.AddComponent<PresetSaveLoad>();
        Build.Button(go, null, "LoadPreset");
        Build.Obj<TextMeshPro>("Label", go, 0, 0, -1);
        return go;
    }
}
