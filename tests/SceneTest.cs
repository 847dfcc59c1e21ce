using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in, singletons and PlayerPrefs are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins from an empty scene at time 0 with no PlayerPrefs.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
    }

    protected static void RunFor(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// Sets a private serialized field, as the Inspector does.
    /// </summary>
    protected static void Wire(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
