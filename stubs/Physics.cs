// Stand-in for Unity (UnityEngine physics): world-axis boxes, rays, and trigger enter.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// A world-axis box; disabled or inactive colliders take no part.
public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    internal bool Live => enabled && !m_bDestroyed && m_go.activeInHierarchy;
    internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
}

public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;
    public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale)));
}

// A box 2*radius x height x 2*radius around center. Move moves the transform, without collisions.
public class CharacterController : Collider
{
    public float radius = 0.5f, height = 2f;
    public Vector3 center;
    public override Bounds bounds
    {
        get
        {
            Vector3 s = Abs(transform.lossyScale);
            float r = radius * Math.Max(s.x, s.z);
            return new Bounds(transform.TransformPoint(center), new Vector3(r * 2, Math.Max(height * s.y, r * 2), r * 2));
        }
    }
    /// <summary>
    /// Returns nothing and only shifts the transform, whereas Unity's Move collides with other
    /// colliders and returns CollisionFlags.
    /// </summary>
    public void Move(Vector3 motion)
    {
        if (!Live)
        {
            Debug.LogError("CharacterController.Move called on inactive controller");
            return;
        }
        transform.position += motion;
    }
}

public struct RaycastHit
{
    public Vector3 point, normal;
    public float distance;
    public Collider collider;
    public Transform transform => collider != null ? collider.transform : null;
}

public static class Physics
{
    public const int DefaultRaycastLayers = ~(1 << 2);

    // Slab test; a ray starting inside the box hits it at distance 0.
    private static bool HitBox(Bounds b, Ray ray, out float dist, out Vector3 normal)
    {
        float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
        float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
        double tmin = 0, tmax = double.MaxValue;
        int axis = -1;
        dist = 0;
        normal = -ray.direction;
        for (int i = 0; i < 3; i++)
        {
            if (Math.Abs(d[i]) < 1e-9) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
            double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > tmin) { tmin = t1; axis = i; }
            tmax = Math.Min(tmax, t2);
            if (tmin > tmax) return false;
        }
        // With the origin inside the box tmin stays 0, so the hit lies at distance 0 with a normal
        // facing against the ray, whereas Unity's raycasts do not detect colliders the ray starts
        // inside.
        dist = (float)tmin;
        if (axis >= 0) normal = new Vector3(axis == 0 ? -Math.Sign(d[0]) : 0, axis == 1 ? -Math.Sign(d[1]) : 0, axis == 2 ? -Math.Sign(d[2]) : 0);
        return true;
    }

    // Hits on live colliders of the mask's layers (triggers too), nearest first.
    private static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask)
    {
        List<RaycastHit> hits = new();
        foreach (Collider c in Engine.s_lstColliders)
            if (c.Live && (layerMask & (1 << c.m_go.layer)) != 0 && HitBox(c.bounds, ray, out float d, out Vector3 n) && d <= maxDistance)
                hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
        hits.Sort((a, b) => a.distance.CompareTo(b.distance));
        return hits.ToArray();
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
    {
        RaycastHit[] hits = Cast(ray, maxDistance, layerMask);
        hitInfo = hits.Length > 0 ? hits[0] : default;
        return hits.Length > 0;
    }
    /// <summary>
    /// Hits come back sorted nearest first here, whereas Unity's RaycastAll returns its hits in no
    /// guaranteed order.
    /// </summary>
    public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
        Cast(ray, maxDistance, layerMask);
    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
        Cast(new Ray(origin, direction), maxDistance, layerMask);

    // A trigger and the CharacterController of another object: OnTriggerEnter on both objects once
    // when they begin to overlap.
    internal static void StepTriggers()
    {
        List<Collider> triggers = Engine.s_lstColliders.FindAll(c => c.Live && c.isTrigger && !(c is CharacterController));
        List<Collider> movers = Engine.s_lstColliders.FindAll(c => c.Live && c is CharacterController);
        HashSet<(Collider, Collider)> now = new();
        foreach (Collider t in triggers)
            foreach (Collider m in movers)
                if (m.m_go != t.m_go && t.bounds.Overlaps(m.bounds, true)) now.Add((t, m));
        HashSet<(Collider, Collider)> before = Engine.s_setOverlaps;
        Engine.s_setOverlaps = now;
        // Only entering pairs get a message, whereas Unity also sends OnTriggerStay and
        // OnTriggerExit.
        foreach ((Collider t, Collider m) in now)
            if (!before.Contains((t, m))) { Send(t, "OnTriggerEnter", m); Send(m, "OnTriggerEnter", t); }
    }

    private static void Send(Collider to, string msg, Collider other)
    {
        if (to.m_bDestroyed || other.m_bDestroyed) return;
        foreach (Component c in to.m_go.m_lstComp.ToArray())
            if (c is MonoBehaviour mb && !mb.m_bDestroyed) Engine.Call(mb, msg, other, true);
    }
}
