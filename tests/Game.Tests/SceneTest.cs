using System;
using System.Net;
using System.Net.Http;
using UnityEngine;

// The engine stand-in's state is global: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: starts from an empty engine and camera, and offers the host's usual steps.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        // Web requests go through a proxy on this machine that nobody serves: no test leaves it.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        Host.Reset();
        Vuforia.VuforiaStandIn.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
        Vuforia.VuforiaStandIn.Reset();
    }

    /// <summary>Runs n frames of dt seconds.</summary>
    protected static void Frames(int n, float dt = 0.1f)
    {
        for (int i = 0; i < n; i++)
        {
            Host.Frame(dt);
        }
    }

    /// <summary>A mouse press and release at one screen point, a frame each.</summary>
    protected static void Click(Vector3 pos, float dt = 0.1f)
    {
        Host.MouseDown(pos);
        Host.Frame(dt);
        Host.MouseUp(pos);
        Host.Frame(dt);
    }

    /// <summary>A new object holding one component, for scene builders.</summary>
    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }
}
