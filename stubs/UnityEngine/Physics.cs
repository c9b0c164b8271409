// Engine stand-in: Collider, BoxCollider, Physics.Raycast and RaycastHit (boxes only, no dynamics).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        /// <summary>
        /// A plain Collider acts as a unit box here, unlike Unity, where the base class has no
        /// shape and only subclasses such as BoxCollider or SphereCollider are hit.
        /// </summary>
        internal virtual Vector3 LocalSize => new Vector3(1, 1, 1);

        // World axis-aligned box around the transformed local box.
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = LocalCenter, h = LocalSize * 0.5f;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
        }

        // Distance along the ray to where it enters the box (in local space), or -1.
        internal float Enter(Ray ray)
        {
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 c = LocalCenter, h = LocalSize * 0.5f;
            float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z;
                float ca = a == 0 ? c.x : a == 1 ? c.y : c.z, ha = System.Math.Abs(a == 0 ? h.x : a == 1 ? h.y : h.z);
                if (System.Math.Abs(da) < 1e-12f)
                {
                    if (oa < ca - ha || oa > ca + ha) return -1;
                    continue;
                }
                float t1 = (ca - ha - oa) / da, t2 = (ca + ha - oa) / da;
                tin = System.Math.Max(tin, System.Math.Min(t1, t2));
                tout = System.Math.Min(tout, System.Math.Max(t1, t2));
            }
            return tin >= 0 && tin <= tout ? tin : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// Always the collider's transform, unlike Unity, which gives the attached Rigidbody's
        /// transform when there is one.
        /// </summary>
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {

        // The nearest enabled collider of an active scene object that the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (GameObject g in Host.SceneObjects(true))
                foreach (Component c in g.comps)
                    if (c is Collider col && col.enabled)
                    {
                        float d = col.Enter(ray);
                        if (d >= 0 && d <= maxDistance && d < best)
                        {
                            best = d;
                            hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
                        }
                    }
            return hitInfo.collider != null;
        }
    }
}
