/*
 * The options dialog edits Main.main.SaveData directly: each button changes a setting at once, and
 * Update redraws the checkboxes, volume percentages and card previews from the saved values every
 * frame. A backup is taken when the form is enabled. Ok saves and takes a fresh backup, while
 * Cancel restores that backup before closing.
 */
using UnityEngine;

using TMPro;

public class formOptions : MonoBehaviour
{
    public GameObject checkFullScreen;
    public GameObject checkCustomCursor;
    public TextMeshPro labelMusicVolume;
    public TextMeshPro labelSfxVolume;
    public tk2dSprite CardBack;
    public tk2dSprite CardFront;

    void OnEnable()
    {
        // Snapshot taken before any change made here; Cancel goes back to it.
        Main.main.SaveData.Backup();
    }

    void Update()
    {
        checkFullScreen.SetActive(Main.main.SaveData.FullScreen);
        checkCustomCursor.SetActive(Main.main.SaveData.CustomCursor);
        // Volumes are kept as 0..1 and shown as a percent, so 0.7 shows as 70%.
        labelMusicVolume.text = Mathf.RoundToInt(Main.main.SaveData.MusicVolume * 100) + "%";
        labelSfxVolume.text = Mathf.RoundToInt(Main.main.SaveData.SfxVolume * 100) + "%";
        // The sprite name is built from the deck number, so deck 2 gives backcard02.
        CardBack.SetSprite("backcard0" + Main.main.SaveData.CardDeck);
        CardFront.SetSprite(Main.main.CardSpriteColletion(), "A_S");
    }

    public void FullScreen(tk2dUIItem obj)
    {
        Main.main.SetFullScreen(!Main.main.SaveData.FullScreen);
    }

    public void CustomCursor(tk2dUIItem obj)
    {
        Main.main.SetCustomCursor(!Main.main.SaveData.CustomCursor);
    }

    public void MusicUp(tk2dUIItem obj)
    {
        // Steps by 0.1 and clamps to 0..1; at 1, another press leaves the volume at 1.
        Main.main.SetMusicVolume(Mathf.Clamp(Main.main.SaveData.MusicVolume + 0.1f, 0f, 1f));
    }

    public void MusicDown(tk2dUIItem obj)
    {
        Main.main.SetMusicVolume(Mathf.Clamp(Main.main.SaveData.MusicVolume - 0.1f, 0f, 1f));
    }

    public void SfxUp(tk2dUIItem obj)
    {
        Main.main.SetSFXVolume(Mathf.Clamp(Main.main.SaveData.SfxVolume + 0.1f, 0f, 1f));
    }

    public void SfxDown(tk2dUIItem obj)
    {
        Main.main.SetSFXVolume(Mathf.Clamp(Main.main.SaveData.SfxVolume - 0.1f, 0f, 1f));
    }

    // Verso das cartas: 1..3
    public void NextCardBack(tk2dUIItem obj)
    {
        // Cycles 1, 2, 3, then back to 1: with CardDeck 3, 3 % 3 + 1 gives 1.
        Main.main.SaveData.CardDeck = Main.main.SaveData.CardDeck % 3 + 1;
        Card.UpdateGraphics();
    }

    // Frente das cartas: 1..2
    public void NextCardFront(tk2dUIItem obj)
    {
        // Cycles 1, 2, then back to 1: 2 % 2 + 1 gives 1, and 1 % 2 + 1 gives 2.
        Main.main.SaveData.CardFront = Main.main.SaveData.CardFront % 2 + 1;
        Card.UpdateGraphics();
    }

    public void Ok(tk2dUIItem obj)
    {
        Main.main.Save();
        Main.main.SaveData.Backup(); // opened again while it slides out (no OnEnable), Cancel comes back here
        Utils.CloseDialog(gameObject);
    }

    public void Cancel(tk2dUIItem obj)
    {
        Main.main.SaveData.Restore();
        Utils.CloseDialog(gameObject);
    }
}
