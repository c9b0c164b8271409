// Small working replacement of the path-following library: the scenes hold no obstacles, so every path
// is the straight line; AILerp walks it toward its target and reports arrival by clearing AI_Can_move.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    // A path as a list of points, start first.
    public class Path
    {
        public readonly List<Vector3> vectorPath = new List<Vector3>();

        public static Path Straight(Vector3 from, Vector3 to)
        {
            var p = new Path();
            p.vectorPath.Add(from);
            p.vectorPath.Add(to);
            return p;
        }
    }
}

// The scene's path graph. Set as AstarPath.active when it wakes.
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    // How many times the graph was scanned.
    public int scanCount;

    void Awake() { active = this; }
    void OnDestroy() { if (ReferenceEquals(active, this)) active = null; }

    // Takes the scene as it is: no obstacles, nothing to record.
    public void Scan() { scanCount++; }

    public Pathfinding.Path GetPath(Vector3 from, Vector3 to) => Pathfinding.Path.Straight(from, to);
}

// Moves its object toward target at speed (units per second), facing the way it goes; on arrival
// AI_Can_move turns false.
public class AILerp : MonoBehaviour
{
    public Transform target;
    public bool AI_Can_move;
    public float speed = 3f;

    void Update()
    {
        if (!AI_Can_move || target == null) return;
        Vector3 from = transform.position;
        Pathfinding.Path path = AstarPath.active != null
            ? AstarPath.active.GetPath(from, target.position)
            : Pathfinding.Path.Straight(from, target.position);
        Vector3 next = path.vectorPath[1];
        Vector3 dir = next - from;
        if (dir.sqrMagnitude > 1e-10f) transform.rotation = Quaternion.LookRotation(dir);
        float step = speed * Time.deltaTime;
        if (dir.magnitude <= step)
        {
            transform.position = next;
            if (path.vectorPath.Count == 2) AI_Can_move = false; // arrived
        }
        else transform.position = from + dir.normalized * step;
    }
}
