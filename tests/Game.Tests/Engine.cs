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
