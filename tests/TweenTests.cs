using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TweenTests
{
    [Fact]
    public void TranslateToEndsOnTheEndPoint()
    {
        Player.RegisterScene(9, () => new GameObject("MoveObject", typeof(MoveObject)));
        Player.Load(9);
        Transform box = new GameObject("Box").transform;
        MoveObject.use.StartCoroutine(MoveObject.use.TranslateTo(box, new Vector3(2, 0, 0), 0.5f, MoveObject.MoveType.Time));
        Player.Run(0.2f);
        Assert.InRange(box.position.x, 0.01f, 1.99f);
        Player.Run(0.4f);
        Assert.Equal(2, box.position.x);
    }
}
