// Stand-in for Unity (UnityEngine cameras, rect transforms, renderers, assets, audio, animation): state only.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Projects onto the whole 720x1280 screen: perspective (fieldOfView) or orthographic (orthographicSize).
public class Camera : Behaviour
{
    public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f;
    public bool orthographic;
    public float aspect => (float)Screen.width / Screen.height;
    private float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

    // Pixels from the bottom left; z is the depth in front of the camera.
    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
        float h = HalfHeight(v.z);
        if (h == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, v.z);
        return new Vector3((v.x / (h * aspect) + 1f) * Screen.width / 2f, (v.y / h + 1f) * Screen.height / 2f, v.z);
    }
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float h = HalfHeight(p.z);
        Vector3 v = new((p.x * 2f / Screen.width - 1f) * h * aspect, (p.y * 2f / Screen.height - 1f) * h, p.z);
        return transform.position + transform.rotation * v;
    }
    // From the near plane through the screen point.
    public Ray ScreenPointToRay(Vector3 p)
    {
        Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
        return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
    }
}

// anchoredPosition3D is the local position; sizeDelta is kept (no layout).
public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    public Vector3 anchoredPosition3D { get => m_localPos; set => m_localPos = value; }
}

public class Canvas : Behaviour
{
    public Camera worldCamera;
}

public static class RectTransformUtility
{
    // The screen point cast through cam (straight on without one) onto the rect's plane, in the rect's local space.
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        localPoint = Vector2.zero;
        Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -1e4f), Vector3.forward);
        Vector3 n = rect.rotation * Vector3.back;
        float den = Vector3.Dot(ray.direction, n);
        if (Math.Abs(den) < 1e-6f) return false;
        float d = Vector3.Dot(rect.position - ray.origin, n) / den;
        if (d < 0) return false;
        localPoint = rect.InverseTransformPoint(ray.GetPoint(d));
        return true;
    }
}

// Holds float properties and a color.
public class Material : Object
{
    private readonly Dictionary<string, float> m_dicFloats = new();
    public Color color = Color.white;
    internal Material() { }
    public Material(Material source) : this()
    {
        name = source.name;
        color = source.color;
        foreach (KeyValuePair<string, float> kv in source.m_dicFloats) m_dicFloats[kv.Key] = kv.Value;
    }
    public void SetFloat(string n, float v) => m_dicFloats[n] = v;
}

// .material gives this renderer its own copy on first use, as Unity does; sharedMaterial does not.
public class Renderer : Component
{
    private Material m_mat;
    [NonSerialized] private bool m_bOwn;
    public Material sharedMaterial { get => m_mat; }
    public Material material
    {
        get
        {
            if (!m_bOwn) m_mat = new Material(m_mat ?? new Material { name = "Default-Material" }) { name = (m_mat?.name ?? "Default-Material") + " (Instance)" };
            m_bOwn = true;
            return m_mat;
        }
        set { m_mat = value; m_bOwn = true; }
    }
}
public class SkinnedMeshRenderer : Renderer { }

public class Texture : Object
{
    public int width, height;
}
public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class TextAsset : Object
{
    public string text { get; }
    public TextAsset(string text) { this.text = text ?? ""; }
}

public class AudioClip : Object { }

// Playing is a flag: isPlaying is true from Play until Stop. PlayOneShot clips are listed in OneShots.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop, mute;
    [NonSerialized] private bool m_bPlaying;
    [NonSerialized] public readonly List<AudioClip> OneShots = new();
    public bool isPlaying => m_bPlaying;
    public void Play() => m_bPlaying = clip != null;
    public void Stop() => m_bPlaying = false;
    public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) OneShots.Add(c); }
}

// Keeps the triggers set, in order; LastTrigger is the latest.
public class Animator : Behaviour
{
    [NonSerialized] public readonly List<string> Triggers = new();
    public string LastTrigger => Triggers.Count > 0 ? Triggers[Triggers.Count - 1] : null;
    public void SetTrigger(string name) => Triggers.Add(name);
}

// Keeps what was played; Play() with no name plays the default clip ("").
public class Animation : Behaviour
{
    [NonSerialized] public readonly List<string> Played = new();
    public bool Play() => Play("");
    public bool Play(string animation) { Played.Add(animation ?? ""); return true; }
}
