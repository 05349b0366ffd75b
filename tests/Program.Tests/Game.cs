using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program for a test: a fresh data folder and fresh static state, the host's scene
/// started, commands run through the host.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string Data;
    readonly StringWriter m_Output = new StringWriter();

    public Game(string data = null)
    {
        Data = data ?? Directory.CreateTempSubdirectory("program-test-").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
        SetStatic(typeof(GlobalData), "m_Instance", null);
        // The game's dice are seeded, so that a run goes the same way every time.
        SetField(GlobalData.Instance, "m_random", new System.Random(1));
        SetStatic(typeof(Helper), "s_Gui", null);
        SetStatic(typeof(Helper), "s_SocketClient", null);
        SetStatic(typeof(Helper), "s_NetClient", null);
        CanvasMgr.g_pCore = null;
        MyNet.GameServer.Reset();
        Vungle.Reset();
        Host.Start();
        Engine.Out = m_Output;
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        int start = m_Output.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Host.Run(line);
        }
        return m_Output.ToString().Substring(start);
    }

    public string Output => m_Output.ToString();

    public static Transform At(string path) => Engine.FindPath(path);

    public static bool Shown(string path)
    {
        Transform t = Engine.FindPath(path);
        return t != null && t.gameObject.activeInHierarchy;
    }

    public static T Field<T>(object obj, string name)
    {
        return (T)FieldOf(obj.GetType(), name).GetValue(obj);
    }

    public static void SetField(object obj, string name, object value)
    {
        FieldOf(obj.GetType(), name).SetValue(obj, value);
    }

    static FieldInfo FieldOf(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                return f;
            }
        }
        throw new MissingFieldException(name);
    }

    static void SetStatic(Type type, string name, object value)
    {
        FieldOf(type, name).SetValue(null, value);
    }

    /// <summary>A swipe on the wall: one touch that moves by axis, over three frames.</summary>
    public void Swipe(string axis) => Run("touch began 375 300", "touch moved " + axis, "touch ended 375 300");

    /// <summary>Runs frames until done holds and returns how many ran; fails after max frames.</summary>
    public int Until(Func<bool> done, int max = 3000)
    {
        int i = 0;
        for (; !done(); i++)
        {
            Assert.True(i < max, "condition not reached in " + max + " frames");
            Run("frames 1");
        }
        return i;
    }

    /// <summary>Empties every tile, so that no landing picks up or calls an eagle.</summary>
    public static void Calm()
    {
        Dictionary<int, GridType> types = Field<Dictionary<int, GridType>>(At("Canvas/GridParent").GetComponent<LayoutCtrl>(), "m_GridTypeMap");
        foreach (int key in new List<int>(types.Keys))
        {
            types[key] = GridType.Empty;
        }
    }

    /// <summary>From the start screen to the game: loading, and the guide on a first login.</summary>
    public void ToGame()
    {
        Run("frames 2", "send Canvas/Start ChangeToLoading");
        while (!Shown("Canvas/Guide") && !Shown("Canvas/GridParent"))
        {
            Run("frames 1");
        }
        if (Shown("Canvas/Guide"))
        {
            Run("send Canvas/Guide PressTouch", "send Canvas/Guide PressTouch", "send Canvas/Guide PressTouch");
        }
        Run("frames 2");
    }

    public void Dispose()
    {
        Engine.Out = Console.Out;
    }
}
