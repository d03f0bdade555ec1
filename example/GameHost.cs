/*
 * Sets up and drives the game without a person at the screen. Boot hooks scene loads so that
 * BuildScene adds the objects that carry each scene's scripts. Run turns one text command into a
 * click, typing, a key, a touch, a message or a frame step through EngineHost. Show renders the
 * active UI tree and the playing music as indented text. Find, Active and Show reach the UI only
 * through CanvasRoot, so they see nothing until an object named UICamera exists. Click, key and
 * touch each call EngineHost.Step once, so the next command sees their effect; frames advances
 * time on its own.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game: builds each scene's objects as the engine scenes would hold them,
/// turns command lines into input and frames, and prints the screen. Program and tests share it.
/// </summary>
public static class GameHost
{
    /// <summary>Builds scenes on load and loads the first one (it appears at the next frame).</summary>
    public static void Boot()
    {
        // Each call adds another handler, so calling Boot twice would build every scene's objects
        // twice.
        SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
        SceneManager.LoadScene("FlashScene");
    }

    /// <summary>The objects that carry the project's scripts in each scene, with their inspector fields.</summary>
    public static void BuildScene(string _name)
    {
        // A scene name with no case builds nothing.
        switch (_name)
        {
            case "FlashScene":
                new GameObject("FlashPanel").AddComponent<FlashPanel>();
                break;
            case "MainScene":
                new GameObject("MainSceneMgr").AddComponent<MainSceneMgr>();
                break;
            case "GameScene":
                BuildGameScene();
                break;
        }
    }

    private static void BuildGameScene()
    {
        new GameObject("TestLoad").AddComponent<TestLoad>();
        new GameObject("RefreshUpdateData").AddComponent<RefreshUpdateData>();
        new GameObject("UICommunicator").AddComponent<UICommunicator>();

        GameObject camObj = new GameObject("GameCamera");
        // The position matches CameraMgr's offset of (0, 30, -20), and 56.3 degrees is about
        // atan2(30, 20), the pitch that LateUpdate sets every frame anyway.
        camObj.transform.position = new Vector3(0, 30, -20);
        camObj.transform.eulerAngles = new Vector3(56.3f, 0, 0);
        Camera cam = camObj.AddComponent<Camera>();
        cam.fieldOfView = 60;
        camObj.AddComponent<CameraMgr>();

        GameObject ground = new GameObject("Ground");
        ground.layer = 8;
        // Centre -0.5 with height 1 puts the top face at y = 0, level with the water height that
        // KeepOnWater holds boats to; this box is solid, not a trigger.
        Box(ground, new Vector3(0, -0.5f, 0), new Vector3(300, 1, 300), false);

        // Three fountains, each with its spray effect as a child; the manager picks one at a time.
        GameObject fountainObj = new GameObject("FountainMgr");
        // Kept index-aligned: entry i of the collider array and entry i of the effect array belong
        // to the same fountain.
        BoxCollider[] cols = new BoxCollider[3];
        GameObject[] effs = new GameObject[3];
        Vector3[] fountainPos = { new Vector3(0, 0, 0), new Vector3(-15, 0, 12), new Vector3(15, 0, -12) };
        for (int i = 0; i < 3; i++)
        {
            GameObject f = Child(fountainObj, "Fountain" + i, fountainPos[i]);
            // BoatPlayer.OnTriggerEnter recognises fountains by this tag, so the tag and the
            // trigger flag below are both needed for a boat to fly.
            f.tag = "Fountain";
            cols[i] = Box(f, Vector3.zero, new Vector3(4, 4, 4), true);
            // Child sets the world position, so giving the fountain's own position leaves the
            // effect at local zero under its fountain.
            effs[i] = Child(f, "Effect" + i, fountainPos[i]);
        }
        FountainMgr fountainMgr = fountainObj.AddComponent<FountainMgr>();
        fountainMgr.m_fountainCols = cols;
        fountainMgr.m_fountainEffs = effs;

        GameObject fly = new GameObject("FlySkyAimat");
        Child(fly, "Model", Vector3.zero);
        fly.AddComponent<FlySkyAimat>();

        // Four road points on a square; each knows its two neighbours.
        Vector3[] roadPos = { new Vector3(40, 0, 40), new Vector3(40, 0, -40), new Vector3(-40, 0, -40), new Vector3(-40, 0, 40) };
        GameObject[] points = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            points[i] = new GameObject("RoadPoint" + i);
            points[i].transform.position = roadPos[i];
            Box(points[i], Vector3.zero, new Vector3(6, 4, 6), true);
        }
        // This is a second pass because each point links to objects created later in the first
        // loop; for example, point 0's left neighbour is points[3].
        for (int i = 0; i < 4; i++)
        {
            RoadPoint rp = points[i].AddComponent<RoadPoint>();
            // (i + 3) % 4 is i - 1 wrapped around: i = 0 gives 3, so the links form a closed ring.
            rp.m_leftPoint = points[(i + 3) % 4];
            rp.m_rightPoint = points[(i + 1) % 4];
        }
    }

    /// <summary>
    /// The parent is set before the position, and position is in world space, so _pos is where the
    /// object ends up whatever the parent's transform is.
    /// </summary>
    private static GameObject Child(GameObject _parent, string _name, Vector3 _pos)
    {
        GameObject go = new GameObject(_name);
        go.transform.SetParent(_parent.transform);
        go.transform.position = _pos;
        return go;
    }

    private static BoxCollider Box(GameObject _go, Vector3 _center, Vector3 _size, bool _bTrigger)
    {
        BoxCollider col = _go.AddComponent<BoxCollider>();
        col.center = _center;
        col.size = _size;
        col.isTrigger = _bTrigger;
        return col;
    }

    /// <summary>The UI canvas, or null before the UI exists (looked up so as not to create it early).</summary>
    public static Transform CanvasRoot()
    {
        GameObject cam = GameObject.Find("UICamera");
        // The canvas is taken to be the first child of UICamera. GameObject.Find skips inactive
        // objects, so a hidden UI camera also gives null.
        return cam == null ? null : cam.transform.GetChild(0);
    }

    /// <summary>A canvas object by path (e.g. "MainPanel/StartBtn"), active or not; null if absent.</summary>
    public static GameObject Find(string _path)
    {
        Transform canvas = CanvasRoot();
        // Transform.Find follows a slash path and also returns inactive children, which is why
        // Find reports hidden panels too.
        Transform t = canvas == null ? null : canvas.Find(_path);
        return t == null ? null : t.gameObject;
    }

    /// <summary>Runs one command line; returns what it prints (empty for none, "error: …" on failure).</summary>
    public static string Run(string _line)
    {
        // A null line counts as empty. Repeated spaces between words produce no empty arguments.
        string[] a = (_line ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A line starting with # is a comment and prints nothing.
        if (a.Length == 0 || a[0].StartsWith("#"))
            return "";
        try
        {
            switch (a[0])
            {
                case "frames":
                    EngineHost.Frames(int.Parse(a[1]));
                    return "";
                case "click":
                    // Active throws HostError for a missing or hidden object, so a click never
                    // reaches something the player could not see.
                    EngineHost.Click(Active(a[1]));
                    EngineHost.Step();
                    return "";
                case "type":
                    {
                        // Typing sets the text directly and does not step a frame.
                        InputField field = Active(a[1]).GetComponent<InputField>();
                        if (field == null)
                            return "error: " + a[1] + " has no InputField";
                        // The words are rejoined with single spaces, so "type Panel/Input a  b"
                        // stores "a b"; with no text, the field is cleared.
                        field.text = a.Length > 2 ? string.Join(" ", a, 2, a.Length - 2) : "";
                        return "";
                    }
                case "key":
                    // Key names are matched without regard to case. An unknown name throws
                    // ArgumentException, which the filter below turns into an error line.
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    EngineHost.Step();
                    return "";
                case "touch":
                    // The arguments are phase, then x, then y. For example, "touch began 100 200"
                    // parses both numbers with the invariant culture.
                    EngineHost.SetTouch((TouchPhase)Enum.Parse(typeof(TouchPhase), a[1], true), Num(a[2]), Num(a[3]));
                    EngineHost.Step();
                    return "";
                case "send":
                    {
                        // Unlike click and type, this searches the whole scene by name or path
                        // rather than the canvas, and finds only active objects.
                        GameObject go = GameObject.Find(a[1]);
                        if (go == null)
                            return "error: no object " + a[1];
                        // The rest of the line goes to the method as a single string argument, or
                        // an empty string when nothing follows.
                        go.SendMessage(a[2], a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : "");
                        return "";
                    }
                case "focus":
                    EngineHost.Focus(bool.Parse(a[1]));
                    return "";
                case "show":
                    return Show();
                default:
                    return "error: unknown command " + a[0] + " (frames click type key touch send focus show)";
            }
        }
        catch (IndexOutOfRangeException)
        {
            // A command that is missing an argument fails on a[1], a[2] or a[3] and lands here.
            // The catch sits inside the null check above, so _line is not null at this point.
            return "error: missing argument in '" + _line.Trim() + "'";
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is HostError)
        {
            // Only parse, argument, overflow and host errors become text. Any other exception
            // propagates to the caller.
            return "error: " + e.Message;
        }
    }

    private class HostError : Exception
    {
        public HostError(string _msg) : base(_msg) { }
    }

    private static GameObject Active(string _path)
    {
        GameObject go = Find(_path);
        if (go == null)
            throw new HostError("no object " + _path + " under the canvas");
        if (!go.activeInHierarchy)
            throw new HostError(_path + " is not active");
        return go;
    }

    private static float Num(string _s)
    {
        // The invariant culture makes "1.5" parse the same whatever the machine's locale.
        return float.Parse(_s, CultureInfo.InvariantCulture);
    }

    /// <summary>The screen: every active object under the canvas, indented by depth, then the music.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        Transform canvas = CanvasRoot();
        if (canvas != null)
        {
            ShowChildren(canvas, 0, sb);
        }
        string music = Music();
        if (music != null)
            sb.Append("music: ").Append(music).Append('\n');
        // The trailing newline is dropped so the caller adds its own. Output appears only when
        // there is no visible canvas content and no music.
        return sb.Length == 0 ? "(empty screen)" : sb.ToString().TrimEnd('\n');
    }

    /// <summary>The playing background music (a looping, playing AudioSource's clip), or null.</summary>
    public static string Music()
    {
        GameObject audio = GameObject.Find("SEHAudioManager");
        if (audio == null)
            return null;
        // Returns the first matching source found. GetComponentsInChildren includes the object
        // itself but, by default, skips inactive children.
        foreach (AudioSource src in audio.GetComponentsInChildren<AudioSource>())
        {
            if (src.loop && src.isPlaying && src.clip != null)
                return src.clip.name;
        }
        return null;
    }

    private static void ShowChildren(Transform _t, int _depth, StringBuilder _sb)
    {
        // Identical one-line siblings in a row (e.g. the menu's models) print once with a count.
        string last = null;
        int count = 0;
        // The loop runs one step past the last child. On that extra step line stays null, which
        // forces the pending line to be written out.
        for (int i = 0; i <= _t.childCount; i++)
        {
            string line = null;
            if (i < _t.childCount)
            {
                StringBuilder one = new StringBuilder();
                ShowObject(_t.GetChild(i), _depth, one);
                line = one.ToString();
                // Inactive children print nothing and are skipped without ending a run, so equal
                // siblings with a hidden one between them still merge.
                if (line.Length == 0)
                    continue;
            }
            // Only single-line entries merge, meaning the one newline is the last character. An
            // object printed with its children never merges.
            if (line == last && line != null && line.IndexOf('\n') == line.Length - 1)
            {
                count++;
                continue;
            }
            if (last != null)
                _sb.Append(count > 1 ? last.TrimEnd('\n') + " x" + count + "\n" : last);
            last = line;
            count = 1;
        }
    }

    private static void ShowObject(Transform _t, int _depth, StringBuilder _sb)
    {
        // Stopping here also hides the whole subtree, because children are printed only by the
        // recursion below.
        if (!_t.gameObject.activeSelf)
            return;
        _sb.Append(' ', _depth * 2).Append(_t.name);
        InputField input = _t.GetComponent<InputField>();
        Text text = _t.GetComponent<Text>();
        Image image = _t.GetComponent<Image>();
        RawImage raw = _t.GetComponent<RawImage>();
        // An InputField's text, in brackets, takes precedence over a Text component on the same
        // object.
        if (input != null)
            _sb.Append(" [").Append(input.text).Append(']');
        else if (text != null)
            _sb.Append(" \"").Append(text.text).Append('"');
        // A full image shows fill only when its name contains "Progress". The "0.##" format prints
        // 0.5 as "0.5" and 0.333 as "0.33".
        if (image != null && (image.fillAmount < 1 || _t.name.Contains("Progress")))
            _sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        if (raw != null && raw.texture != null)
            _sb.Append(" tex=").Append(raw.texture.name);
        if (IsModel(_t))
        {
            // A 3D model shown in the UI: one line with its animation state, its parts folded.
            Animator anim = _t.GetComponentInChildren<Animator>();
            _sb.Append(" (3D").Append(anim != null && anim.LastTrigger != null ? " anim=" + anim.LastTrigger : "").Append(")\n");
            return;
        }
        _sb.Append('\n');
        // Children are indented two more spaces per level.
        ShowChildren(_t, _depth + 1, _sb);
    }

    private static bool IsModel(Transform _t)
    {
        // A UI Graphic is never treated as a model, even if it also has a renderer.
        if (_t.GetComponent<Graphic>() != null)
            return false;
        if (_t.GetComponent<Animator>() != null || _t.GetComponent<Renderer>() != null)
            return true;
        // Only direct children are checked. An Animator or Renderer found deeper than one level
        // does not make the object a model.
        for (int i = 0; i < _t.childCount; i++)
        {
            Transform c = _t.GetChild(i);
            if (c.GetComponent<Animator>() != null || c.GetComponent<Renderer>() != null)
                return true;
        }
        return false;
    }
}
