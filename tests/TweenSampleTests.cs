using UnityEngine;
using Xunit;

public class TweenSampleTests : GameTest
{
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.05f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void SamplesAndJellierMoveWhatTheyDrive()
    {
        Run("wait 1");
        var cubeA = new GameObject("cubeA").transform;
        var cubeB = new GameObject("cubeB").transform;
        cubeA.position = new Vector3(1, 1, 0);
        cubeB.position = new Vector3(3, 0, 0);
        var basics = new GameObject("basics").AddComponent<Basics>();
        basics.cubeA = cubeA;
        basics.cubeB = cubeB;
        var target = new GameObject("target").transform;
        new GameObject("sequences").AddComponent<Sequences>().target = target;

        // Basics: both cubes go by (-2,2) in a second and yoyo back the next.
        Run("wait 0.5");
        Assert.NotEqual(new Vector3(1, 1, 0), cubeA.position);
        Assert.NotEqual(new Vector3(3, 0, 0), cubeB.position);
        Run("wait 0.5");
        Near(new Vector3(-1, 3, 0), cubeA.position);
        Near(new Vector3(1, 2, 0), cubeB.position);
        // Sequences: up to y 2 and turned 135 about y in the first second, squashed to 0.2 in the next, 4 along x over both.
        Near(new Vector3(0, 135, 0), target.eulerAngles);
        Assert.Equal(2f, target.position.y, 2);
        Run("wait 1");
        Near(new Vector3(1, 1, 0), cubeA.position);
        Near(new Vector3(4, 2, 0), target.position);
        Assert.Equal(0.2f, target.localScale.y, 2);
        // The yoyo brings it back by the end of the second loop.
        Run("wait 2");
        Near(Vector3.zero, target.position);
        Assert.Equal(1f, target.localScale.y, 2);

        // Jellier, run by the top state's list: x and y scales swing apart, then the scale rests and the effect goes.
        var sprite = new GameObject("jelly").AddComponent<SpriteRenderer>();
        sprite.transform.localScale = new Vector3(2, 2, 1);
        var jellier = sprite.gameObject.AddComponent<Jellier>();
        jellier.Init(sprite, 10f, 0.3f);
        Top.AddGameObject(jellier);
        Run("wait 0.1");
        Assert.NotEqual(sprite.transform.localScale.x, sprite.transform.localScale.y);
        Run("wait 1");
        Assert.Equal(new Vector3(2, 2, 2), sprite.transform.localScale);
        Assert.Null(sprite.GetComponent<Jellier>());
    }
}
