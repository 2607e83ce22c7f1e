/*
 * One card's state kept for undo: flip, CardPosition and transform.
 */
using UnityEngine;

[System.Serializable]
public class CardUndo {
    public bool CanUndo;
    public bool Flipped;
    public CardPosition CardPosition;
    public Vector3 Position;
    public Vector3 Rotation;
}
