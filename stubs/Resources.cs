// Stand-in for Unity (UnityEngine.Resources): assets under <program>/Resources; prefabs are text views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine;

public class ResourceRequest : AsyncOperation
{
    internal ResourceRequest(Object asset) : base(2, null) { this.asset = asset; }  // done 2 frames later
    public Object asset { get; }
}

// Load(path) reads Resources/path.ext: .prefab a GameObject template (kept out of the scene),
// .png Texture2D, .mat Material, .mp3 AudioClip, .json/.txt TextAsset. The name is the file's.
public static class Resources
{
    /// <summary>
    /// Only files with these six extensions are ever found, tried in this order. Unity, by
    /// contrast, loads any imported asset type from a Resources folder.
    /// </summary>
    private static readonly string[] s_exts = { ".prefab", ".png", ".mat", ".mp3", ".json", ".txt" };
    internal static readonly Dictionary<string, Object> s_cache = new();
    private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    private static Object LoadFile(string file)
    {
        if (s_cache.TryGetValue(file, out Object o)) return o;
        string name = Path.GetFileNameWithoutExtension(file);
        switch (Path.GetExtension(file))
        {
            case ".prefab": o = Prefab.Parse(File.ReadAllText(file), name); break;
            case ".png":
                byte[] b = File.ReadAllBytes(file);  // size from the PNG header
                o = b.Length < 24 ? new Texture2D(0, 0) : new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
                break;
            // The .mat and .mp3 files are never read, so every material and clip is blank apart
            // from its name. Unity instead imports the shader, the properties and the audio data.
            case ".mat": o = new Material(); break;
            case ".mp3": o = new AudioClip(); break;
            default: o = new TextAsset(File.ReadAllText(file)); break;
        }
        o.name = name;
        return s_cache[file] = o;
    }
    private static Object Fit(Object o, Type type) =>
        type.IsInstanceOfType(o) ? o : o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    public static Object Load(string path, Type type)
    {
        foreach (string ext in s_exts)
            if (File.Exists(Path.Combine(Root, path + ext)) && Fit(LoadFile(Path.Combine(Root, path + ext)), type) is Object o) return o;
        return null;
    }
    // Every asset of the type in the folder and below, ordered by path.
    public static T[] LoadAll<T>(string path) where T : Object
    {
        string dir = Path.Combine(Root, path);
        if (!Directory.Exists(dir)) return new T[0];
        return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => s_exts.Contains(Path.GetExtension(f)))
            .OrderBy(f => f, StringComparer.Ordinal).Select(f => Fit(LoadFile(f), typeof(T))).OfType<T>().ToArray();
    }
    // Loaded at once; isDone turns true 2 frames later.
    public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
}

/// <summary>
/// A view: one object a line, two spaces of indentation per depth, then tokens (whitespace outside (), [] and
/// quotes separates them): components "Name" or "Name(field=value, ...)", flags "!inactive", "tag=X",
/// "layer=N|Name", "pos=(x,y,z)", "scale=(x,y,z)". Values: numbers, true/false, words or "text", (x,y[,z]),
/// paths from the root ("." is the root) for references, [a, b] for lists.
/// </summary>
internal static class Prefab
{
    private static readonly Dictionary<string, Type> s_types = new();

    internal static GameObject Parse(string text, string assetName)
    {
        List<GameObject> stack = new();
        List<(object target, string field, string value, string where)> pending = new();
        string[] lines = text.Replace("\r", "").Split('\n');
        for (int n = 0; n < lines.Length; n++)
        {
            string line = lines[n].TrimEnd(), where = assetName + ".prefab line " + (n + 1) + ": ";
            if (line.Trim().Length == 0) continue;
            int depth = (line.Length - line.TrimStart(' ').Length) / 2;
            if (depth > stack.Count || (depth == 0) != (stack.Count == 0)) throw new FormatException(where + "bad indentation");
            List<string> toks = Split(line.Trim(), ' ');
            GameObject go = new(Unquote(toks[0]), true);
            if (depth > 0)
            {
                go.m_transform.m_parent = stack[depth - 1].m_transform;
                stack[depth - 1].m_transform.m_children.Add(go.m_transform);
            }
            stack.RemoveRange(depth, stack.Count - depth);
            stack.Add(go);
            foreach (string tok in toks.Skip(1))
            {
                int eq = tok.IndexOf('='), paren = tok.IndexOf('(');
                if (tok == "!inactive") go.m_bActive = false;
                else if (eq > 0 && (paren < 0 || eq < paren)) Flag(go, tok.Substring(0, eq), tok.Substring(eq + 1), where);
                else
                {
                    string cname = paren < 0 ? tok : tok.Substring(0, paren);
                    Type t = FindType(cname) ?? throw new FormatException(where + "unknown component " + cname);
                    Component c = go.AddComponent(t);
                    if (paren > 0)
                        foreach (string arg in Split(tok.Substring(paren + 1, tok.Length - paren - 2), ','))
                        {
                            int e = arg.IndexOf('=');
                            if (e <= 0) throw new FormatException(where + "expected field=value, got " + arg);
                            pending.Add((c, arg.Substring(0, e).Trim(), arg.Substring(e + 1).Trim(), where + cname + "." + arg.Substring(0, e).Trim() + ": "));
                        }
                }
            }
        }
        GameObject root = stack.Count > 0 ? stack[0] : throw new FormatException(assetName + ".prefab is empty");
        root.name = assetName;
        foreach (var p in pending) SetMember(p.target, p.field, p.value, root, p.where);
        return root;
    }

    private static void Flag(GameObject go, string key, string value, string where)
    {
        if (key == "tag") go.tag = Unquote(value);
        else if (key == "layer") go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value) is int k && k >= 0 ? k : throw new FormatException(where + "unknown layer " + value);
        else if (key == "pos") go.m_transform.m_localPos = (Vector3)Convert(value, typeof(Vector3), go, where);
        else if (key == "scale") go.m_transform.m_localScale = (Vector3)Convert(value, typeof(Vector3), go, where);
        else throw new FormatException(where + "unknown flag " + key);
    }

    // Splits on the separator (' ' means any whitespace) outside (), [] and quotes; parts trimmed, empty ones dropped for ' '.
    private static List<string> Split(string s, char sep)
    {
        List<string> parts = new();
        int depth = 0, start = 0;
        bool quoted = false;
        for (int i = 0; i <= s.Length; i++)
        {
            char c = i < s.Length ? s[i] : sep;
            if (quoted) { if (c == '"') quoted = false; continue; }
            if (c == '"') quoted = true;
            else if (c == '(' || c == '[') depth++;
            else if (c == ')' || c == ']') depth--;
            else if (depth == 0 && (c == sep || (sep == ' ' && char.IsWhiteSpace(c))))
            {
                string part = s.Substring(start, i - start).Trim();
                if (part.Length > 0 || sep != ' ') parts.Add(part);
                start = i + 1;
            }
        }
        if (quoted || depth != 0) throw new FormatException("unbalanced quotes or brackets in " + s);
        return parts.Count == 1 && parts[0].Length == 0 ? new List<string>() : parts;
    }

    private static string Unquote(string s) =>
        s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

    // A component type by simple name; the game's own win over the engine's.
    private static Type FindType(string name)
    {
        if (s_types.TryGetValue(name, out Type found)) return found;
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (Type t in types)
                if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType && (found == null || found.Assembly == typeof(Object).Assembly))
                    found = t;
        }
        return s_types[name] = found;
    }

    private static void SetMember(object target, string name, string value, GameObject root, string where)
    {
        const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            if (t.GetField(name, F) is FieldInfo f) { f.SetValue(target, Convert(value, f.FieldType, root, where)); Engine.AddViewField(f); return; }
            if (t.GetProperty(name, F) is PropertyInfo p && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root, where)); return; }
        }
        throw new FormatException(where + "no such field or property");
    }

    private static object Convert(string v, Type type, GameObject root, string where)
    {
        if (type == typeof(string)) return Unquote(v);
        if (type.IsEnum) return Enum.Parse(type, Unquote(v), true);
        if (type == typeof(bool)) return bool.Parse(v);
        if (type.IsPrimitive) return System.Convert.ChangeType(double.Parse(v, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        if (type == typeof(Vector3) || type == typeof(Vector2))
        {
            if (!v.StartsWith("(") || !v.EndsWith(")")) throw new FormatException(where + "expected (x,y,...), got " + v);
            float[] f = Split(v.Substring(1, v.Length - 2), ',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).Concat(new float[4]).ToArray();
            return type == typeof(Vector3) ? new Vector3(f[0], f[1], f[2]) : new Vector2(f[0], f[1]);
        }
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            if (!v.StartsWith("[") || !v.EndsWith("]")) throw new FormatException(where + "expected [a, b], got " + v);
            Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            List<object> items = Split(v.Substring(1, v.Length - 2), ',').Select(s => Convert(s, et, root, where)).ToList();
            IList l = type.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++) { if (type.IsArray) l[i] = items[i]; else l.Add(items[i]); }
            return l;
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            Transform t = v == "." ? root.m_transform : root.m_transform.Find(v);
            if (t == null) throw new FormatException(where + "no object at path " + v);
            return type == typeof(GameObject) ? t.m_go : t.m_go.GetComponent(type) ?? throw new FormatException(where + "no " + type.Name + " on " + v);
        }
        throw new FormatException(where + "cannot set a " + type.Name);
    }
}
