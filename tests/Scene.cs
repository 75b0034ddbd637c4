using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scene objects as the editor would hold them; each test starts from an empty host.</summary>
public abstract class SceneTest
{
    protected SceneTest() { Host.Reset(); }

    protected static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, params Type[] components)
    {
        var o = new GameObject(name, components);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    protected static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, x, y, z).AddComponent<T>();
    }

    /// <summary>A main camera at (0, 0, -10) looking along +z: the screen centre hits the origin.</summary>
    protected static Camera MainCamera()
    {
        var camera = Add<Camera>("Main Camera", 0, 0, -10);
        camera.gameObject.tag = "MainCamera";
        return camera;
    }

    protected static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
    }
}
