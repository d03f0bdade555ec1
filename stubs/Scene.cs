// Stand-in for Unity (UnityEngine.SceneManagement): scenes by name; the host builds their objects on sceneLoaded.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single }

public struct Scene
{
    internal string m_strName;
    public string name => m_strName ?? "";
}

// A load replaces the scene at a later frame: every root but the DontDestroyOnLoad ones is
// destroyed, then sceneLoaded is raised. LoadScene takes one frame, LoadSceneAsync 30 frames.
public static class SceneManager
{
    private static Scene s_active;
    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
    internal static void ResetState() { sceneLoaded = null; s_active = default; }

    public static void LoadScene(string sceneName) => new AsyncOperation(0, () => Load(sceneName));
    public static AsyncOperation LoadSceneAsync(string sceneName) => new AsyncOperation(30, () => Load(sceneName));  // 30 frames

    private static void Load(string sceneName)
    {
        foreach (GameObject go in Engine.s_lstObjects.ToArray())
            if (!go.m_bDestroyed && go.m_transform.m_parent == null && !go.m_bDDOL) Engine.DestroyNow(go);
        s_active = new Scene { m_strName = sceneName };
        foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            try { h(s_active, LoadSceneMode.Single); } catch (Exception e) { Debug.LogException(e); }
    }
}
