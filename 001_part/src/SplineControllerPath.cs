/*
 * Builds a Catmull-Rom curve through the positions of SplineRoot's children, or through its own
 * children when SplineRoot is unset. Setup reads them; until it runs, getPoint returns this
 * object's position. A parameter from 0 to 1 is split evenly over the segments, whatever their
 * lengths. Rotations come from the curve's direction or from slerping node rotations.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A smooth path through the child nodes of SplineRoot (in child order), passed in Duration
/// seconds. getPoint/getQuaternion take the part of the path (0 start, 1 end), getPointAtTime the
/// seconds since the start.
/// </summary>
public class SplineController : MonoBehaviour
{
    public GameObject SplineRoot;
    public float Duration = 10;
    public eOrientationMode OrientationMode = eOrientationMode.NODE;
    public eWrapMode WrapMode = eWrapMode.ONCE;
    public eEndPointsMode EndPointsMode = eEndPointsMode.AUTO;

    private List<Vector3> points = new List<Vector3>();
    private List<Quaternion> rotations = new List<Quaternion>();

    /// <summary>
    /// Reads the nodes; hideNodes switches the node objects off.
    /// </summary>
    public void Setup(bool hideNodes)
    {
        Transform root = SplineRoot != null ? SplineRoot.transform : transform;
        points.Clear();
        rotations.Clear();
        for (int i = 0; i < root.childCount; i++)
        {
            Transform node = root.GetChild(i);
            points.Add(node.position);
            rotations.Add(node.rotation);
            if (hideNodes)
            {
                node.gameObject.SetActive(false);
            }
        }
        // AUTOCLOSED repeats the first node at the end, so the curve returns to it.
        if (EndPointsMode == eEndPointsMode.AUTOCLOSED && points.Count > 0)
        {
            points.Add(points[0]);
            rotations.Add(rotations[0]);
        }
    }

    private Vector3 Node(int i)
    {
        if (i < 0)
        {
            // Beyond the node list, EXPLICIT repeats the end node, while other modes mirror the
            // neighbour through it. For example, nodes (0,0,0) and (1,0,0) give (-1,0,0) before
            // the start.
            return EndPointsMode == eEndPointsMode.EXPLICIT ? points[0] : points[0] * 2 - points[1];
        }
        if (i >= points.Count)
        {
            int last = points.Count - 1;
            return EndPointsMode == eEndPointsMode.EXPLICIT ? points[last] : points[last] * 2 - points[last - 1];
        }
        return points[i];
    }

    private float Clamp01(float t)
    {
        if (WrapMode == eWrapMode.LOOP)
        {
            // LOOP wraps a parameter past 1 back to the start; other modes clamp it to 0..1.
            return Mathf.Repeat(t, 1f);
        }
        return Mathf.Clamp01(t);
    }

    public Vector3 getPoint(float t)
    {
        if (points.Count < 2)
        {
            return points.Count == 1 ? points[0] : transform.position;
        }
        // For example, with 5 nodes and t = 0.6, f = 2.4, giving segment 2 with u = 0.4. At t = 1,
        // f = 4, so i is held at 3 with u = 1, landing on the last node.
        float f = Clamp01(t) * (points.Count - 1);
        int i = Mathf.Min((int)f, points.Count - 2);
        float u = f - i;
        Vector3 p0 = Node(i - 1), p1 = Node(i), p2 = Node(i + 1), p3 = Node(i + 2);
        float u2 = u * u, u3 = u2 * u;
        // The cubic passes through p1 at u = 0 and through p2 at u = 1.
        return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
    }

    public Quaternion getQuaternion(float t)
    {
        if (points.Count < 2)
        {
            return transform.rotation;
        }
        if (OrientationMode == eOrientationMode.TANGENT)
        {
            // The direction is taken from a small step ahead. At a clamped end, both samples
            // match, so the first node's rotation is used.
            Vector3 dir = getPoint(t + 0.001f) - getPoint(t);
            return dir == Vector3.zero ? rotations[0] : Quaternion.LookRotation(dir);
        }
        float f = Clamp01(t) * (points.Count - 1);
        int i = Mathf.Min((int)f, points.Count - 2);
        return Quaternion.Slerp(rotations[i], rotations[i + 1], f - i);
    }

    public Vector3 getPointAtTime(float time)
    {
        // Duration must be non-zero.
        return getPoint(time / Duration);
    }
}
