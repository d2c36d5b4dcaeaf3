/*
 * Every test starts from a fresh level 1 and uses MoveObject.use to host tween coroutines. The
 * tests check coroutine-driven motion: pieces gliding to new cells, a bird thrown along points
 * into a piece, new birds flying in turn, and move and rotate tweens in time and speed modes. The
 * last test checks the size of a smoothed curve. Coroutines start and run to their first yield at
 * once, then step once per frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MotionTests
{
    readonly MoveObject tween;

    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own freshly loaded level 1.
    /// </summary>
    public MotionTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("LevelBtn", 1);
        Game.Open(1);
        // This is read only after Game.Open, when the scene's scripts have awoken and started.
        tween = MoveObject.use;
    }

    [Fact]
    public void PieceMoveGlidesToItsNewCellAndANewMoveStopsTheOld()
    {
        Grid grid = Game.Find<Grid>();
        GamePiece piece = Game.Piece(0, 0);
        MoveablePiece moveable = piece.GetComponent<MoveablePiece>();
        moveable.Move(2, 3, 0.5f);
        // The cell changes at once, while the position only glides there over the given time.
        Assert.Equal((2, 3), (piece.X, piece.Y));
        Player.Run(0.1f);
        Assert.NotEqual(grid.GetWorldPosition(0, 0), piece.transform.position);
        Assert.NotEqual(grid.GetWorldPosition(2, 3), piece.transform.position);
        // The second move starts before the first's 0.5 s are up. After 0.6 s the piece rests on
        // (1, 1), not (2, 3).
        moveable.Move(1, 1, 0.2f);
        Player.Run(0.6f);
        Assert.Equal(grid.GetWorldPosition(1, 1), piece.transform.position);
    }

    [Fact]
    public void ThrownBirdFliesThroughThePointsThenHitsThePiece()
    {
        GamePiece piece = Game.Piece(2, 2);
        ThrowBird bird = new GameObject("Bird", typeof(ThrowBird)).GetComponent<ThrowBird>();
        bird.speed = 10;
        bird.StartBirdThrow(piece.transform, piece, new[] { new Vector3(-10, 0, 0), new Vector3(0, 10, 0), piece.transform.position });
        Player.Run(0.5f);
        // At speed 10 for 0.5 s, the bird is between the first two points, on the line y = x + 10
        // that joins them.
        Assert.InRange(bird.transform.position.x, -9.99f, -0.01f);
        Assert.Equal(bird.transform.position.x + 10, bird.transform.position.y, 3);
        Assert.True(piece != null);
        // The bird reaches the piece and both are destroyed. The 0.5 s after that let the board
        // refill.
        Player.Run(2.5f);
        Assert.True(piece == null && bird == null);
        Player.Run(0.5f);
        Game.AssertFull(16);
    }

    [Fact]
    public void ThrownBirdSparesTheCellOfAPieceAlreadyGone()
    {
        GamePiece piece = Game.Piece(2, 3);
        ThrowBird bird = new GameObject("Bird", typeof(ThrowBird)).GetComponent<ThrowBird>();
        bird.StartBirdThrow(piece.transform, piece, new[] { Vector3.left, piece.transform.position });
        // The hammer removes the bird's piece first. The bird must still vanish, and only that one
        // cell refills, back to 16.
        Game.Find<UIscript>().Hammer();
        piece.gameObject.SendMessage("OnMouseDown");
        Player.Run(0.5f);
        Assert.True(bird == null);
        Game.AssertFull(16);
    }

    [Fact]
    public void NewBirdsFlyInTurnTowardTheCounterAndVanish()
    {
        Transform spawn = new GameObject("Spawn").transform;
        spawn.position = new Vector3(1, 1, 0);
        NewBirdCreator.CreateBirds(3, spawn);
        NewBirdController[] birds = Player.Objects.Select(go => go.GetComponent<NewBirdController>()).Where(b => b != null).ToArray();
        // Each bird starts 0.3 s after the one before it.
        Assert.Equal(new[] { 0, 0.3f, 0.6f }, birds.Select(b => b.starttime));
        Assert.All(birds, b => Assert.Equal(spawn.position, b.transform.position));
        Player.Run(0.2f);
        Assert.Equal(GameObject.FindGameObjectWithTag("CounterPosition").transform, birds[0].target);
        Assert.NotEqual(spawn.position, birds[0].transform.position);
        // At 0.2 s only the first bird has started, so the second is still at the spawn point.
        Assert.Equal(spawn.position, birds[1].transform.position);
        Player.Run(5);
        Assert.All(birds, b => Assert.True(b == null));
    }

    [Fact]
    public void TweensMoveAndRotateToTheirEnds()
    {
        Transform box = new GameObject("Box").transform;
        // TranslateTo moves to an absolute point. Translation below adds an offset: (2, 0, 0) plus
        // (0, 3, 0) gives (2, 3, 0).
        tween.StartCoroutine(tween.TranslateTo(box, new Vector3(2, 0, 0), 0.5f, MoveObject.MoveType.Time));
        Player.Run(0.2f);
        Assert.InRange(box.position.x, 0.01f, 1.99f);
        Player.Run(0.4f);
        Assert.Equal(new Vector3(2, 0, 0), box.position);
        tween.StartCoroutine(tween.Translation(box, new Vector3(0, 3, 0), 0.5f, MoveObject.MoveType.Time));
        Player.Run(0.6f);
        Assert.Equal(new Vector3(2, 3, 0), box.position);
        tween.StartCoroutine(tween.Rotation(box, new Vector3(0, 0, 90), 0.5f));
        Player.Run(0.6f);
        // A 90 degree turn about z takes the box's right axis onto up.
        Assert.True(Vector3.Distance(Vector3.up, box.right) < 1e-4f);
    }

    [Fact]
    public void SpeedModeTakesDistanceOverSpeedAndTimeModeTheValue()
    {
        Transform timed = new GameObject("Timed").transform, paced = new GameObject("Paced").transform;
        Vector3 end = new Vector3(10, 0, 0);
        tween.StartCoroutine(tween.Translation(timed, Vector3.left, end, 1, MoveObject.MoveType.Time));
        // In speed mode, the 11 units from x = -1 to 10 at 5.5 a second take 2 s. At 1.1 s the box
        // is near x = 5.05, inside 1 to 9, while the timed one has arrived.
        tween.StartCoroutine(tween.Translation(paced, Vector3.left, end, 5.5f, MoveObject.MoveType.Speed));
        Player.Run(1.1f);
        Assert.Equal(end, timed.position);
        Assert.InRange(paced.position.x, 1, 9);
        Player.Run(1.1f);
        Assert.Equal(end, paced.position);
    }

    [Fact]
    public void SmoothCurveKeepsAtLeastOnePointPerPathPoint()
    {
        Vector3[] points = { Vector3.left, Vector3.up, Vector3.right, Vector3.forward };
        NewCurver curver = new GameObject("Curve", typeof(NewCurver)).GetComponent<NewCurver>();
        // Four input points with 0.5 as the second argument give exactly four output points.
        Assert.Equal(4, curver.MakeSmoothCurve(points, 0.5f).Length);
    }
}
