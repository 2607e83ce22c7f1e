/*
 * A message dialog: Show sets its text and opens it, and Close closes it.
 */
using TMPro;
using UnityEngine;

public class formError : MonoBehaviour {
    public TextMeshPro label;

    public void Show(string _text) {
        label.text = _text;
        Utils.ShowDialog(gameObject);
    }

    public void Close(tk2dUIItem obj) {
        Utils.CloseDialog(gameObject);
    }
}
