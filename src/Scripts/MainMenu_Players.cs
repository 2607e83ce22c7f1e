/*
 * Drives a player-selection menu with five fixed slots, the children Player1 to Player5, which are
 * filled from the saved player list each time the menu is enabled. Ok stores the chosen slot index
 * as the active player index, which works because slots are filled in list order. New and Delete
 * open dialogs, and FixedUpdate allows them only with fewer than 5 players and more than 1 player
 * respectively.
 */
using UnityEngine;
using TMPro;

public class MainMenu_Players : MonoBehaviour
{
    public tk2dUIHoverDisabledItem btDelete;
    public tk2dUIHoverDisabledItem btNew;
    public TextMeshPro deleteplayertext;
    public tk2dUIToggleButtonGroup listPlayers;
    public GameObject dialogDeletePlayer;
    public static MainMenu_Players instance;

    void Start ()
    {
        // Unity runs Start after the first OnEnable, so instance is not yet set during the first
        // UpdatePlayerList.
        instance = this;
	}

    void Delete(tk2dUIItem obj)
    {
        // Fills the confirmation text with the selected slot's displayed name.
        deleteplayertext.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("areyousuredeleteplayer"), listPlayers.SelectedToggleButton.GetComponent<TextMeshPro>().text);
        Utils.ShowDialog(dialogDeletePlayer);
    }
    void OnEnable()
    {
        UpdatePlayerList();
    }
    public void UpdatePlayerList()
    {
        // lista is the 1-based slot number, and seleccionado is the 0-based index to select. If
        // the active player is third in the list, lista is 3 at the match and the selection
        // becomes 2. With no active player or no matching name, slot 0 is selected.
        int lista = 1;
        int seleccionado = 0;

        foreach (var item in Main.main.SaveData.playerList)
        {
            Transform _player = gameObject.transform.FindChild("Player" + lista);
            if (_player)
            {
                _player.GetComponent<TextMeshPro>().text = item.SaveData.Name;
                if (Main.main.player != null)
                {
                    if (item.SaveData.Name == Main.main.player.SaveData.Name)
                    {
                        seleccionado = lista - 1;
                    }
                }                
                _player.gameObject.GetComponent<Renderer>().enabled = true;
                _player.gameObject.GetComponent<Collider>().enabled = true;
                lista++;
            }
        }

        // Slots after the last filled one are hidden and made unclickable, up to slot 5.
        for (int i = lista; i <= 5; i++)
        {
            gameObject.transform.FindChild("Player" + i).transform.gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.transform.FindChild("Player" + i).transform.gameObject.GetComponent<Collider>().enabled = false;
        }

        listPlayers.SelectedIndex = seleccionado;
    }
    void New()
    {
        Utils.ShowDialog(MainMenu.instance.formCreatePlayer);
    }
    void Ok()
    {
        Main.main.SaveData.ActivePlayerIndex = listPlayers.SelectedIndex;       
        Utils.CloseDialog(gameObject);
    }
    
    void FixedUpdate()
    {        
        btNew.Enabled = (Main.main.SaveData.playerList.Count < 5) ? true : false;
        btDelete.Enabled = (Main.main.SaveData.playerList.Count > 1) ? true : false;
    }


}
