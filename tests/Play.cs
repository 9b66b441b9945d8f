using System;
using System.IO;
using Reign;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a clean state and drives the game as the typed commands do.
/// </summary>
public static class Play
{
    public static GameObject Corgi { get { return GameObject.FindGameObjectWithTag("Player"); } }

    /// <summary>
    /// Every object, saved setting, sign-in and open dialog gone; the platforms' order fixed.
    /// </summary>
    public static void Reset()
    {
        while (MessageBoxManager.Answer(MessageBoxResult.CANCEL)) { }
        Host.Reset();
        PlayerPrefs.DeleteAll();
        ScoreManager.Reset();
        InAppPurchaseManager.TestAnswersPaid = false;
        Screen.SetResolution(1080, 1920, true);
        UnityEngine.Random.InitState(1);
    }

    /// <summary>
    /// A clean start of scene 0, with the saved setting pref if one is named, the corgi down and the
    /// platforms spawned.
    /// </summary>
    public static void Start(string pref = null, int value = 0)
    {
        Reset();
        if (pref != null)
            PlayerPrefs.SetInt(pref, value);
        Commands.Start();
        Commands.Run("wait 2");
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " is not " + actual);
    }

    public static GameObject Find(string name) { return Host.Objects.Find(go => go.name == name); }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Until(Func<bool> condition, int frames = 3000)
    {
        for (int i = 0; i < frames && !condition(); i++)
            Host.Frame();
        Assert.True(condition());
    }

    /// <summary>
    /// Taps once the chaser is over a platform, one that prefer accepts if one comes within two turns,
    /// and returns the platform once the corgi has landed.
    /// </summary>
    public static GameObject Hop(Func<Transform, bool> prefer = null)
    {
        int frame = 0;
        Until(() =>
        {
            Transform under = Commands.PlatformUnderChaser();
            frame++;
            return under != null && (prefer == null || frame > 450 || prefer(under));
        });
        GameObject target = Commands.PlatformUnderChaser().gameObject;
        Commands.Run("tap");
        Commands.Run("wait 0.4");
        return target;
    }

    public static void Die()
    {
        Until(() => Commands.PlatformUnderChaser() == null);
        Commands.Run("tap");
    }

    /// <summary>
    /// How far the chaser turns around the corgi in one frame, in degrees.
    /// </summary>
    public static float Turn()
    {
        Transform chaser = GameObject.FindGameObjectWithTag("ChaseObject").transform;
        float before = MathF.Atan2(chaser.localPosition.x, chaser.localPosition.z);
        Host.Frame();
        return Mathf.DeltaAngle(before * Mathf.Rad2Deg, MathF.Atan2(chaser.localPosition.x, chaser.localPosition.z) * Mathf.Rad2Deg);
    }
}
