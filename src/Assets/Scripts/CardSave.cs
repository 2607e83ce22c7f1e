/*
 * Serializable saved state of one card: kind, number, suit, flip, obstacle, fixed flag and
 * transform.
 */
using UnityEngine;

[System.Serializable]
public class CardSave {
    public CardType CardType;
    public int CardNumber;
    public Naipe CardNaipe;
    public bool Flipped;
    public string Obstacle = string.Empty;
    public bool FixedCard;
    public Vector3 Position;
    public Vector3 Rotation;
}
