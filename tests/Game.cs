using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the example's scenes on the stand-in and drives them as the host would.
/// </summary>
static class Game
{
    public static void Open(int scene)
    {
        Scenes.Register();
        Player.Load(scene);
        Player.Frame();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static void Key(KeyCode key)
    {
        Player.Press(key);
        Player.Frame();
    }

    public static GamePiece[] Pieces() => Find<Grid>().gameObject.GetComponentsInChildren<GamePiece>();

    public static GamePiece Piece(int x, int y) => Pieces().First(p => p.X == x && p.Y == y);

    /// <summary>
    /// Every cell holds one piece, resting on its cell's position.
    /// </summary>
    public static void AssertFull(int cells)
    {
        Grid grid = Find<Grid>();
        Assert.Equal(cells, Pieces().Select(p => (p.X, p.Y)).Distinct().Count());
        Assert.All(Pieces(), p => Assert.Equal(grid.GetWorldPosition(p.X, p.Y), p.transform.position));
        Assert.False(grid.IsFilling);
    }
}
