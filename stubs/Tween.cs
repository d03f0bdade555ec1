// Stand-in for DOTween (DG.Tweening): DOScale tweens on transforms, advanced once a frame by the engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

// Runs from the value at its first frame to the end value over its duration (game time).
public class Tweener
{
    internal readonly Transform m_target;
    private readonly Vector3 m_end;
    private readonly float m_fDuration;
    private Vector3 m_start;
    private float m_fElapsed;
    private bool m_bStarted;
    internal bool m_bKilled;

    internal Tweener(Transform target, Vector3 end, float duration) { m_target = target; m_end = end; m_fDuration = duration; }
    private void Apply(float t)
    {
        if (!m_bStarted) { m_bStarted = true; m_start = m_target.localScale; }
        // DOTween's default ease, OutQuad.
        m_target.localScale = Vector3.LerpUnclamped(m_start, m_end, 1 - (1 - t) * (1 - t));
    }
    // One frame; true when finished.
    internal bool Step(float dt)
    {
        m_fElapsed += dt;
        bool done = m_fElapsed >= m_fDuration;
        Apply(done ? 1f : m_fElapsed / m_fDuration);
        if (done) { m_bKilled = true; }
        return done;
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => DOTween.Add(new Tweener(t, endValue, duration));
    public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
}

public static class DOTween
{
    private static readonly List<Tweener> s_lst = new();
    internal static Tweener Add(Tweener t) { s_lst.Add(t); return t; }

    public static void KillAll() { s_lst.Clear(); }

    // Called by the engine once a frame; tweens of destroyed targets just stop.
    internal static void Step(float dt)
    {
        foreach (Tweener t in s_lst.ToArray())
        {
            if (t.m_bKilled) continue;
            if (t.m_target == null) { t.m_bKilled = true; continue; }
            try { t.Step(dt); }
            catch (Exception e) { t.m_bKilled = true; UnityEngine.Debug.LogException(e); }
        }
        s_lst.RemoveAll(t => t.m_bKilled);
    }
}
