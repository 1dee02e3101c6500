// A script of src/ run by the stand-in's frame loop.
using UnityEngine;
using Xunit;

public class LoopTests
{
    [Fact]
    public void SpaceTurnsRotatePlayerSixtyDegrees()
    {
        Engine.Register("loop", () => new GameObject("Preview").AddComponent<RotatePlayer>());
        Engine.Load("loop");
        Input.Hold(new[] { KeyCode.Space }, new System.Collections.Generic.Dictionary<string, float>());
        for (int i = 0; i < 100; i++) Engine.Frame();
        Assert.Equal(60, GameObject.Find("Preview").transform.eulerAngles.y, 1);
    }
}
