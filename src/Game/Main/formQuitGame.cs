/*
 * Quit confirmation: Yes saves and quits the application, and No closes the dialog.
 */
using UnityEngine;

public class formQuitGame : MonoBehaviour
{
    public void Yes(tk2dUIItem obj)
    {
        Main.main.Save();
        Application.Quit();
    }

    public void No(tk2dUIItem obj)
    {
        Utils.CloseDialog(gameObject);
    }
}
