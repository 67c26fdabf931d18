// Stand-in for the engine's (UnityEngine) physics, kept plain (not the real engine): colliders are
// axis-aligned boxes (Collider/BoxCollider/CharacterController) whose world bounds come from their
// center and size, the transform's position and lossyScale (rotation is ignored); each frame
// Physics.Simulate sends OnTriggerEnter/Stay/Exit for overlapping pairs (a CharacterController's
// colliders swept along the frame's moves); CharacterController.Move moves and lands;
// Physics.Raycast tests collider bounds. No forces are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	// A bare Collider (what a placeholder gets) is a 1 x 1 x 1 box around its transform.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal bool Live { get { return IsAlive && enabled && gameObject.activeInHierarchy; } }

		// The object that moves this collider: the nearest one, itself or above, with a Rigidbody or
		// a CharacterController (components looked up without a placeholder's auto-add).
		internal GameObject Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.GetComponents<Rigidbody>().Length > 0 || t.gameObject.GetComponents<CharacterController>().Length > 0)
						return t.gameObject;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	// The capsule is taken as its bounding box. Its center is (0, 1, 0) by default, so that the
	// transform's pivot is at the feet, as characters are built. Move rule: the transform moves by
	// the motion; when the motion does not go up, the controller lands on the highest ground its
	// feet reached, that is the top of a non-trigger collider under it whose top was at most
	// stepOffset above the feet before the move, or the plane y = 0 (when the feet were not already
	// more than stepOffset below it); then isGrounded is true and
	// Move returns CollisionFlags.Below. A move up never lands.
	public class CharacterController : Collider
	{
		internal Vector3 center = new Vector3(0f, 1f, 0f);
		internal float radius = 0.5f, height = 2f, stepOffset = 0.3f;
		public bool isGrounded { get; private set; }

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		// Where the controller stood before its first move of the frame: the frame's trigger check
		// sweeps its colliders from there, so a fast move does not pass through a trigger.
		internal Vector3 sweepFrom;
		internal int sweepFrame = -1;

		public CollisionFlags Move(Vector3 motion)
		{
			if (sweepFrame != Time.frameCount) { sweepFrame = Time.frameCount; sweepFrom = transform.position; }
			float feetBefore = bounds.min.y;
			transform.position += motion;
			isGrounded = false;
			if (motion.y > 0f) return CollisionFlags.None;
			Bounds b = bounds;
			float ground = feetBefore >= -stepOffset ? 0f : float.NegativeInfinity;
			GameObject body = Body;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c == this || c.isTrigger || !c.Live || (body != null && c.Body == body)) continue;
				Bounds o = c.bounds;
				if (o.max.y > feetBefore + stepOffset || o.max.y <= ground) continue;
				if (b.center.x < o.min.x || b.center.x > o.max.x || b.center.z < o.min.z || b.center.z > o.max.z) continue;
				ground = o.max.y;
			}
			if (float.IsNegativeInfinity(ground) || b.min.y > ground + 1e-4f) return CollisionFlags.None;
			transform.position += new Vector3(0f, ground - b.min.y, 0f);
			isGrounded = true;
			return CollisionFlags.Below;
		}
	}

	// Holds its velocity; AddForce changes it as for a body of mass 1 over one frame. Nothing moves it.
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			bool perStep = mode == ForceMode.Force || mode == ForceMode.Acceleration;
			velocity += perStep ? force * Time.deltaTime : force;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);

		// Overlapping trigger pairs of the last frame, by the pair's instance ids.
		static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

		// The nearest enabled collider on an active object, in the layer mask, whose bounds the ray
		// enters within maxDistance (triggers included, as the engine does by default).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = float.MaxValue;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (!b.IntersectRay(ray, out float d) || d > maxDistance || d >= best) continue;
				best = d;
				Vector3 p = ray.GetPoint(d);
				hitInfo = new RaycastHit { collider = c, point = p, distance = d, normal = Normal(b, p, ray.direction) };
			}
			return hitInfo.collider != null;
		}

		// The normal of the box face nearest to the hit point (the ray's reverse when it starts inside).
		static Vector3 Normal(Bounds b, Vector3 p, Vector3 dir)
		{
			Vector3 lo = b.min, hi = b.max;
			float[] gaps = { Math.Abs(p.x - lo.x), Math.Abs(p.x - hi.x), Math.Abs(p.y - lo.y), Math.Abs(p.y - hi.y), Math.Abs(p.z - lo.z), Math.Abs(p.z - hi.z) };
			Vector3[] normals = { Vector3.left, Vector3.right, Vector3.down, Vector3.up, Vector3.back, Vector3.forward };
			int k = Array.IndexOf(gaps, gaps.Min());
			return gaps[k] > 1e-3f ? -dir : normals[k];
		}

		// Called by the player loop once a frame after FixedUpdate. A pair counts when its bounds
		// overlap, one of the two is a trigger, one is moved by a Rigidbody or CharacterController,
		// and they do not belong to the same such body. Enter goes to both objects on the first
		// frame, Stay on the later ones, Exit once they part or one is disabled, deactivated or
		// destroyed (Exit goes only to objects still active).
		internal static void Simulate()
		{
			var live = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
			var bodies = new GameObject[live.Length];
			var bounds = new Bounds[live.Length];
			for (int i = 0; i < live.Length; i++)
			{
				bodies[i] = live[i].Body;
				bounds[i] = live[i].bounds;
				CharacterController cc = bodies[i] == null ? null : bodies[i].GetComponents<CharacterController>().FirstOrDefault();
				if (cc != null && cc.sweepFrame == Time.frameCount)
					bounds[i].Encapsulate(new Bounds(bounds[i].center + cc.sweepFrom - bodies[i].transform.position, bounds[i].size));
			}
			var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Length; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < live.Length; j++)
				{
					if (i == j || (bodies[j] != null && j < i) || bodies[i] == bodies[j]) continue;
					if (!live[i].isTrigger && !live[j].isTrigger) continue;
					if (!bounds[i].Intersects(bounds[j])) continue;
					Collider a = live[i], b = live[j];
					if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
					now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			var before = touching;
			touching = now;
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key)) Send("OnTriggerExit", pair.Value.Key, pair.Value.Value);
			foreach (var pair in now)
				Send(before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value.Key, pair.Value.Value);
		}

		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

		static void Send(string message, Collider a, Collider b)
		{
			if (a != null && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b != null && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { touching.Clear(); }
	}
}
