using UnityEngine;
using I2.Loc;

using DarkTonic.MasterAudio;

/// <summary>
/// Holds one map dialog entry: a Tag, a Char, an optional Char to use after an item is received,
/// item strings, and the chapter tied to UnlockItem. The optional strings default to empty and
/// CharAfterReceiveItem defaults to -1.
/// </summary>
public class MapDialogInfo
{
    public MapDialogInfo(int _UnlockItemChapter, string _Tag, int _Char, string _FoundItemToChar = "", string _FoundItemToBook = "", string _UnlockItem = "", int _CharAfterReceiveItem = -1)
    {
        Tag = _Tag;
        Char = _Char;
        CharAfterReceiveItem = _CharAfterReceiveItem;
        UnlockItemChapter = _UnlockItemChapter;
        FoundItemToChar = _FoundItemToChar;
        FoundItemToBook = _FoundItemToBook;
        UnlockItem = _UnlockItem;
    }

    public string Tag;
    public int Char;
    public int CharAfterReceiveItem;
    public string FoundItemToChar;
    public string FoundItemToBook;
    public string UnlockItem;
    /// <summary>
    /// The constructor always overwrites this initializer of 1.
    /// </summary>
    public int UnlockItemChapter = 1;
}
