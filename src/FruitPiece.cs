using UnityEngine;

/// <summary>
/// The fruit that a piece shows; LEVELS names the type in its fruit targets.
/// </summary>
public class FruitPiece : MonoBehaviour
{
    public enum FruitType
    {
        Apple,
        Banana,
        Cherry,
        Grape,
        Orange
    }

    public FruitType Type;
}
