/*
 * Collects a new player's name from typed keys and adds that player to the saved list. Update
 * reads Input.inputString every frame while this form is the top dialog or no dialog is tracked at
 * all; backspace drops the last character and Enter or Return submits through Ok. Ok rejects a
 * blank name, or one for which SaveData.TemPlayer returns true, by showing the main menu's error
 * form; otherwise it appends the player, makes it active, saves and closes.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class formCreatePlayer : MonoBehaviour {
    public TextMeshPro labelName;
    public string PlayerName = string.Empty;

    /// <summary>
    /// Each time the form is shown the name starts empty, so an earlier or cancelled entry does not
    /// carry over.
    /// </summary>
    private void OnEnable() {
        PlayerName = string.Empty;
        labelName.text = PlayerName;
    }

    private void Update() {
        // Digita somente quando este form é o dialog de cima
        if (Utils.ModalDialogs.Count > 0 && Utils.ModalDialogs[Utils.ModalDialogs.Count - 1] != gameObject)
            return;

        foreach (char c in Input.inputString) {
            if (c == '\b') {
                if (PlayerName.Length > 0)
                    PlayerName = PlayerName.Substring(0, PlayerName.Length - 1);
            }
            else if (c == '\n' || c == '\r') {
                Ok(null);
                // Stops reading the rest of this frame's characters once the name has been
                // submitted.
                return;
            }
            else {
                PlayerName += c;
            }
        }
        labelName.text = PlayerName;
    }

    public void Ok(tk2dUIItem obj) {
        // Surrounding spaces are dropped before the checks and before storing, so "  p1 " is
        // stored as "p1".
        string _name = PlayerName.Trim();

        if (_name == string.Empty) {
            MainMenu.instance.formError.Show(LocalizationManager.GetTermTranslation("playernameempty"));
            return;
        }

        if (Main.main.SaveData.TemPlayer(_name)) {
            MainMenu.instance.formError.Show(LocalizationManager.GetTermTranslation("playernameexists"));
            return;
        }

        Main.main.SaveData.playerList.Add(new Player(_name));
        // The new player is last in the list, so it becomes the active one.
        Main.main.SaveData.ActivePlayerIndex = Main.main.SaveData.playerList.Count - 1;
        Main.main.Save();

        Utils.CloseDialog(gameObject);

        // Refreshes the players list only while it is open, so the new name shows there.
        if (MainMenu_Players.instance && MainMenu_Players.instance.gameObject.activeInHierarchy)
            MainMenu_Players.instance.UpdatePlayerList();
    }

    public void Cancel(tk2dUIItem obj) {
        // Sem nenhum jogador o form não fecha
        if (Main.main.SaveData.playerList.Count == 0)
            return;

        Utils.CloseDialog(gameObject);
    }
}
