// Plays the example's scenes as a user does, through the example's own input lines.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static void Start(string scene) { Program.Start(scene); }
    public static void Play(string line) { Program.Run(line); }
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static PlayerController Player => Find("PlayerContainer").GetComponent<PlayerController>();
    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    public static string[] Held => Player.inventory.Select(i => i.id).ToArray();
    public static void StandAt(string name) { StandAt(Find(name).transform.position); }
    /// <summary>Puts the player there for a frame, in which the triggers it stands in see it enter.</summary>
    public static void StandAt(Vector3 at)
    {
        Player.transform.position = at;
        Engine.Frame();
    }

    /// <summary>Runs frames until done holds, failing after the limit.</summary>
    public static void Until(Func<bool> done, int frames = 2000)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        Assert.True(done());
    }
}
