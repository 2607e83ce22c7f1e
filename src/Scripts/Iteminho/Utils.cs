/*
 * Shared helpers: a stack of open modal dialogs with slide-in and slide-out animations, a vector
 * offset, and list shuffle and swap extensions. ShowDialog activates a dialog, puts it on top of
 * ModalDialogs and, if it has UISaveOriginalPosition, slides it up from 1200 units below its saved
 * spot. CloseDialog takes the dialog off the stack at once, then hides it either immediately or
 * after sliding it back down.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class Utils {
    // Dialogs abertos, o último é o de cima
    public static List<GameObject> ModalDialogs = new List<GameObject>();

    // Distância que o dialog percorre ao entrar e sair
    const float DialogOffsetY = -1200f;

    public static void ShowDialog(GameObject _dialog, float _delay = 0f, float _time = 0.5f, bool _blockUI = true) {
        // Stops a slide still running, such as a close in progress, so that its completion cannot
        // hide a dialog that was just reopened.
        DOTween.Kill(_dialog.transform);

        _dialog.SetActive(true);
        // Removing and then adding keeps one entry per dialog and puts a reopened dialog on top.
        ModalDialogs.Remove(_dialog);
        ModalDialogs.Add(_dialog);

        UISaveOriginalPosition _original = _dialog.GetComponent<UISaveOriginalPosition>();
        if (_original != null) {
            _dialog.transform.position = Translate(_original.OriginalPosition, 0, DialogOffsetY, 0);
            _dialog.transform.DOMove(_original.OriginalPosition, _time).SetDelay(_delay).SetEase(Ease.OutBack);
        }

        if (_blockUI)
            Main.main.SetBlockedUITickCount(_delay + _time);
    }

    public static void CloseDialog(GameObject _dialog, float _delay = 0.5f) {
        ModalDialogs.Remove(_dialog);
        DOTween.Kill(_dialog.transform);

        UISaveOriginalPosition _original = _dialog.GetComponent<UISaveOriginalPosition>();

        if (_delay <= 0) {
            if (_original != null)
                _dialog.transform.position = _original.OriginalPosition;
            _dialog.SetActive(false);
            return;
        }

        if (_original != null) {
            _dialog.transform.DOMove(Translate(_original.OriginalPosition, 0, DialogOffsetY, 0), _delay).SetEase(Ease.InBack).OnComplete(() => {
                _dialog.transform.position = _original.OriginalPosition;
                _dialog.SetActive(false);
            });
        }
        else {
            // Without a saved position, a tween to the dialog's own position serves only as a
            // timer before hiding it.
            _dialog.transform.DOMove(_dialog.transform.position, _delay).OnComplete(() => {
                _dialog.SetActive(false);
            });
        }
    }

    public static Vector3 Translate(Vector3 _position, float x, float y, float z) {
        return new Vector3(_position.x + x, _position.y + y, _position.z + z);
    }

    // Fisher–Yates
    public static void Shuffle<T>(this IList<T> list, System.Random rng) {
        // Each pass swaps index n with a random index from 0 to n, going from the end down to 1.
        for (int n = list.Count - 1; n > 0; n--) {
            int k = rng.Next(n + 1);
            list.Swap(n, k);
        }
    }

    public static void Swap<T>(this IList<T> list, int i, int j) {
        T tmp = list[i];
        list[i] = list[j];
        list[j] = tmp;
    }
}
