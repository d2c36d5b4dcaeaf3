using UnityEngine;

/// <summary>
/// A piece on the board: its cell, set by MoveablePiece, and the Grid that holds it.
/// </summary>
public class GamePiece : MonoBehaviour
{
    public int X;
    public int Y;
    public Grid GridRef;

    /// <summary>
    /// Called by ThrowBird when the bird lands on this piece.
    /// </summary>
    public void BirdHit()
    {
        GridRef.ClearPiece(this);
        GridRef.Refill();
    }

    void OnMouseDown()
    {
        GridRef.PressPiece(this);
    }
}
