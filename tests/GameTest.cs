using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a new scene of the start's, with commands typed as the start takes them.</summary>
public class GameTest
{
    protected readonly Scene scene;

    public GameTest()
    {
        PlayerPrefs.file = Path.GetTempFileName();
        scene = new Scene();
        Host.Frame();
    }

    protected Transform Player => scene.player.transform;

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) scene.Command(command);
    }

    protected void Place(float x, float z) => Player.position = new Vector3(x, 0, z);

    protected void Turn(float degrees) => Do(FormattableString.Invariant($"mouse {degrees / 2} 0"), "wait 20");
}
