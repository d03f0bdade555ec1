// Stand-in for Unity (UnityEngine systems): time, logging, application, screen, input, prefs, Java bridge, layers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

// Each frame is 1/60 s.
public static class Time
{
    public static float deltaTime => (float)Engine.FRAME;
    public static int frameCount => Engine.s_iFrame;
}

// Lines go to EngineHost.Logs and OnLog; errors and exceptions count in EngineHost.ExceptionCount.
public static class Debug
{
    private static void Add(string line, bool error)
    {
        if (error) EngineHost.ExceptionCount++;
        EngineHost.Logs.Add(line);
        EngineHost.OnLog?.Invoke(line);
    }
    public static void LogWarning(object message) => Add("Warning: " + message, false);
    public static void LogError(object message) => Add("Error: " + message, true);
    // The type, message and first lines of the stack.
    public static void LogException(Exception e) =>
        Add("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').Take(6)).TrimEnd(), true);
}

public static class Application
{
    public static int targetFrameRate = -1;
    // GAME_DATA_DIR if set (read each time), else SaveData beside the program.
    public static string persistentDataPath =>
        Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d.Length > 0 ? d : Path.Combine(AppContext.BaseDirectory, "SaveData");
    // OnApplicationQuit on every script, prefs saved, then EngineHost.QuitRequested.
    public static void Quit()
    {
        foreach (MonoBehaviour mb in Engine.s_lstBehaviours.ToArray())
            if (!mb.m_bDestroyed) Engine.Call(mb, "OnApplicationQuit", null, false);
        PlayerPrefs.Save();
        EngineHost.QuitRequested = true;
    }
}

public static class SleepTimeout
{
    public const int NeverSleep = -1, SystemSetting = -2;
}

// A 720x1280 portrait screen.
public static class Screen
{
    public static int width => 720;
    public static int height => 1280;
    public static int sleepTimeout = SleepTimeout.SystemSetting;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
    public Vector2 position, deltaPosition;
    public TouchPhase phase;
}

public enum KeyCode { Escape = 27 }

// What EngineHost.PressKey/SetTouch queued for this frame; the touch also sets mousePosition.
public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.s_keysNow.Contains(key);
    public static Vector3 mousePosition => Engine.s_mousePos;
    public static int touchCount => Engine.s_touchNow.HasValue ? 1 : 0;
    public static Touch GetTouch(int index) =>
        index == 0 && Engine.s_touchNow.HasValue ? Engine.s_touchNow.Value : throw new ArgumentException("Index out of bounds.");
}

// Kept in memory; written as persistentDataPath/PlayerPrefs.txt (JSON) by Save and on Quit.
public static class PlayerPrefs
{
    internal static Dictionary<string, string> s_dic;  // value prefixed with its type: i, f or s
    private static string s_strPath;
    private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
    private static Dictionary<string, string> Dic
    {
        get
        {
            if (s_dic != null && s_strPath == FilePath) return s_dic;
            (s_strPath, s_dic) = (FilePath, null);
            try { s_dic = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_strPath)); }
            catch (Exception e) when (e is IOException || e is JsonException) { }  // none yet, or unreadable: start empty
            return s_dic ??= new Dictionary<string, string>();
        }
    }
    private static string Get(string key, char type) => Dic.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static void SetInt(string key, int value) => Dic[key] = "i" + value;
    public static void SetString(string key, string value) => Dic[key] = "s" + value;
    public static void Save()
    {
        string json = JsonSerializer.Serialize(Dic, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        Directory.CreateDirectory(Path.GetDirectoryName(s_strPath));
        File.WriteAllText(s_strPath, json);
    }
}

// Off Android, as here, the Java bridge throws.
public class AndroidJavaObject
{
    protected static Exception NotHere() => new Exception("AndroidJavaObject is only supported on Android");
    protected AndroidJavaObject() { }
    public void Call(string methodName, params object[] args) => throw NotHere();
    public T Call<T>(string methodName, params object[] args) => throw NotHere();
    public void CallStatic(string methodName, params object[] args) => throw NotHere();
    public T GetStatic<T>(string fieldName) => throw NotHere();
}
public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) => throw NotHere();
}

// Layers: 0 Default, 2 Ignore Raycast, 5 UI, 8 Ground.
public struct LayerMask
{
    private static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground" };
    public static int NameToLayer(string name) => Array.IndexOf(s_names, name);
    public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
}

// Finishes at the start of a later frame (Step counts its frames down).
public class AsyncOperation : YieldInstruction
{
    internal int m_iFramesLeft;
    private readonly Action m_onDone;
    public bool isDone { get; private set; }
    internal AsyncOperation(int frames, Action onDone)
    {
        m_iFramesLeft = frames;
        m_onDone = onDone;
        Engine.s_lstOps.Add(this);
    }
    internal void Finish()
    {
        isDone = true;
        m_onDone?.Invoke();
    }
}
