using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Tests share one engine (static state), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the game tests: each test starts from a fresh engine, fresh game singletons and its own
/// data folder, then boots the game as the example does. Drive it with the example's commands.
/// At the end it checks that no exception was logged (call AllowExceptions() to skip that).
/// </summary>
public abstract class GameFixture : IDisposable
{
    /// <summary>The save folder of this test (GAME_DATA_DIR).</summary>
    protected readonly string DataDir;
    private bool m_bCheckExceptions = true;

    protected GameFixture()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "boatgame-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Boot();
    }

    /// <summary>Starts the game afresh on the same data folder, as a player reopening it.</summary>
    protected void Restart()
    {
        AssertNoExceptions();
        Boot();
    }

    private void Boot()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        EngineHost.Reset();
        ResetSingletons();
        GameHost.Boot();
    }

    /// <summary>Nulls every static field of a game type that holds that type, and every SingletonNoMono&lt;T&gt;.mInstance.</summary>
    public static void ResetSingletons()
    {
        foreach (Type t in typeof(UIManage).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition)
                continue;
            Null(t, t);
            if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingletonNoMono<>))
                Null(t.BaseType, t);
        }
    }

    private static void Null(Type owner, Type fieldType)
    {
        foreach (FieldInfo f in owner.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (f.FieldType == fieldType && !f.IsInitOnly && !f.IsLiteral)
                f.SetValue(null, null);
        }
    }

    public void AllowExceptions() { m_bCheckExceptions = false; }

    public void AssertNoExceptions()
    {
        if (EngineHost.ExceptionCount != 0)
            Assert.Fail(EngineHost.ExceptionCount + " exception(s) logged:\n" + string.Join("\n", EngineHost.Logs));
    }

    public virtual void Dispose()
    {
        try
        {
            if (m_bCheckExceptions)
                AssertNoExceptions();
        }
        finally
        {
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }

    // ---- driving the game ----
    protected void Frames(int n) { EngineHost.Frames(n); }

    /// <summary>Runs one example command (frames, click, type, key, touch, send, focus, show); fails on its error line.</summary>
    protected string Run(string command)
    {
        string output = GameHost.Run(command);
        Assert.False(output.StartsWith("error:"), command + " -> " + output);
        return output;
    }

    /// <summary>Clicks an active canvas object by path, e.g. "MainPanel/StartBtn", then runs one frame.</summary>
    protected void Click(string path) { Run("click " + path); }

    /// <summary>The screen as the example's show prints it.</summary>
    protected string Screen() { return GameHost.Show(); }

    /// <summary>A canvas object by path (active or not), or null.</summary>
    protected GameObject Find(string path) { return GameHost.Find(path); }

    protected bool Active(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    protected string TextOf(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no " + path);
        InputField input = go.GetComponent<InputField>();
        return input != null ? input.text : go.GetComponent<Text>().text;
    }

    /// <summary>A registered panel, e.g. Panel&lt;ShopPanel&gt;("ShopPanel").</summary>
    protected T Panel<T>(string name) where T : UIBase { return (T)UIManage.Instance.GetPanel(name); }

    /// <summary>Runs frames until cond holds (checked before each frame); fails after maxFrames. Returns the frames run.</summary>
    protected int RunUntil(Func<bool> cond, int maxFrames = 600, string what = "condition")
    {
        for (int i = 0; i <= maxFrames; i++)
        {
            if (cond())
                return i;
            if (i < maxFrames)
                EngineHost.Step();
        }
        Assert.Fail(what + " not reached in " + maxFrames + " frames. Screen:\n" + Screen());
        return maxFrames;
    }

    /// <summary>Boots through the splash and loading screen to the main menu.</summary>
    protected void ToMainMenu()
    {
        RunUntil(() => Active("MainPanel") && !Active("LoadingPanel"), 1000, "main menu");
        Frames(2);
    }
}
