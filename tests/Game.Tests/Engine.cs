using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Objects built as a caller would, and the engine's log read back.</summary>
static class Engine {
    public static GameObject Make(string name, params Type[] components) {
        var go = new GameObject(name);
        foreach (Type type in components) {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>What the engine logged while action ran.</summary>
    public static string Log(Action action) {
        TextWriter original = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try {
            action();
        }
        finally {
            Console.SetError(original);
        }
        return log.ToString();
    }
}

/// <summary>Ground, walls and the player as the level holds them: collision layer 8, player layer 9.</summary>
static class Level {
    public const int Ground = 8;

    public static GameObject Box(string name, float x, float y, float width, float height, float angle = 0f, int layer = Ground) {
        GameObject box = Engine.Make(name, typeof(BoxCollider2D));
        box.layer = layer;
        box.transform.position = new Vector3(x, y, 0);
        box.transform.rotation = Quaternion.Euler(0, 0, angle);
        box.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    public static Player2D Player(float x, float y) {
        GameObject player = Box("Player", x, y, 6, 8, 0, 9);
        player.tag = "Player";
        player.AddComponent<Character2DPlatformController>();
        player.AddComponent<Player2D>();
        player.GetComponent<Character2DPlatformController>().CollisionMask = 1 << Ground;
        return player.GetComponent<Player2D>();
    }
}
