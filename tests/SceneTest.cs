using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the stand-in's one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, with what the game logs kept in Log.
public abstract class SceneTest
{
    protected StringWriter Log = new StringWriter();

    protected SceneTest()
    {
        Host.Clear();
        Console.SetOut(Log);
    }

    protected static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
        {
            Host.Frame();
        }
    }

    // An object with a box collider, as the scene would hold it.
    protected static GameObject Box(string name, string tag, Vector3 position, bool isTrigger = false)
    {
        GameObject box = new GameObject(name) { tag = tag };
        box.transform.position = position;
        box.AddComponent<Collider>().isTrigger = isTrigger;
        return box;
    }
}
