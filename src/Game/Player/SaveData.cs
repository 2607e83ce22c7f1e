/*
 * Holds the settings and the player list that Main writes to save.sav as JSON. Backup copies the
 * settings into private shadow fields, and Restore copies them back and applies them again through
 * Main and Card.UpdateGraphics. Restore should follow a Backup, or it restores false and 0 values.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;
using TMPro;

[Serializable]
public class SaveData
{
    public bool CustomCursor = true;
    private bool _CustomCursor;

    public bool FullScreen = true;
    private bool _FullScreen;

    public float MusicVolume = 0.7f;
    private float _MusicVolume;

    public float SfxVolume = 0.7f;
    private float _SfxVolume;

    public bool ShowHelp = true;
    private bool _ShowHelp;

    public int CardDeck = 1;
    private int _CardDeck;

    public int CardFront = 1;
    private int _CardFront;

    /// <summary>
    /// A value of -1 means no player is selected, and Main.player then returns null.
    /// </summary>
    public int ActivePlayerIndex = -1;

    public string GameLanguage = string.Empty;

    public List<Player> playerList = new List<Player>();

    public void Backup()
    {
        _FullScreen = FullScreen;
        _MusicVolume = MusicVolume;
        _SfxVolume = SfxVolume;
        _CustomCursor = CustomCursor;
        _ShowHelp = ShowHelp;

        _CardDeck = CardDeck;
        _CardFront = CardFront;
    }

    public void Restore()
    {
        FullScreen = _FullScreen;
        MusicVolume = _MusicVolume;
        SfxVolume = _SfxVolume;
        CustomCursor = _CustomCursor;
        ShowHelp = _ShowHelp;

        CardDeck = _CardDeck;
        CardFront = _CardFront;

        // Card graphics are refreshed before Main applies the screen mode, volumes and cursor.
        Card.UpdateGraphics();

        Main.main.SetFullScreen(FullScreen);
        Main.main.SetMusicVolume(MusicVolume);
        Main.main.SetSFXVolume(SfxVolume);
        Main.main.SetCustomCursor(CustomCursor);
    }

    /// <summary>
    /// Exact, case-sensitive match on player names; an empty list gives false.
    /// </summary>
    public bool TemPlayer(string text)
    {
        bool _temPlayer = false;

        foreach (Player _player in playerList)
        {
            if (_player.SaveData.Name == text)
            {
                _temPlayer = true;
                break;
            }
        }

        return _temPlayer;
    }
}
