/*
 * Confirms deleting the player selected in the players list. Yes acts only while more than one
 * player exists: it removes that player, re-finds the active player's new index or uses 0 if the
 * active player was deleted, then saves and refreshes the list.
 */
using UnityEngine;

public class formDeletePlayer : MonoBehaviour
{
    public void Yes(tk2dUIItem obj)
    {
        if (Main.main.SaveData.playerList.Count > 1)
        {
            Player _deleted = Main.main.SaveData.playerList[MainMenu_Players.instance.listPlayers.SelectedIndex];
            Player _active = Main.main.player;

            Main.main.SaveData.playerList.Remove(_deleted);
            // Removing index 0 while index 2 was active makes the active index 1.
            Main.main.SaveData.ActivePlayerIndex = (_active == _deleted) ? 0 : Main.main.SaveData.playerList.IndexOf(_active);
            Main.main.Save();

            MainMenu_Players.instance.UpdatePlayerList();
        }
        Utils.CloseDialog(gameObject);
    }

    public void No(tk2dUIItem obj)
    {
        Utils.CloseDialog(gameObject);
    }
}
