/*
 * Forwards preset button clicks: loading parses the button's name as a preset number, and saving
 * asks SelectionArea.
 */
using UnityEngine;

public class PresetSaveLoad : MonoBehaviour
{
    public void LoadPreset(tk2dUIItem sender){

        CardBoard.instance.LoadPreset(int.Parse(sender.name));
    }

    public void SavePreset(tk2dUIItem _button)
    {
        SelectionArea.instance.SaveNewPreset();
    }
}
