// Stand-in for the game engine's physics: box colliders taken axis-aligned at their world position
// and scale, raycasts against them by layer mask, trigger-enter messages when bounds begin to
// overlap, and the project's layer names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
		public bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}
	}

	public struct Ray
	{
		Vector3 _direction;
		public Vector3 origin;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct LayerMask
	{
		static string[] _names;

		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		// The layer names come from the project's settings file, ProjectSettings/TagManager.txt
		// beside the program: one "index name" a line.
		static string[] Names
		{
			get
			{
				if (_names == null)
				{
					_names = new string[32];
					string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
					foreach (string line in File.ReadAllLines(file))
					{
						string l = line.Trim();
						int space = l.IndexOf(' ');
						if (space > 0) _names[int.Parse(l.Substring(0, space))] = l.Substring(space + 1).Trim();
					}
				}
				return _names;
			}
		}

		public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Scene.Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components)
				{
					Collider col = c as Collider;
					if (col != null && col.enabled && !col._destroyed) list.Add(col);
				}
			}
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (Hit(ray, c.bounds, out t) && t <= best)
				{
					best = t;
					hitInfo.collider = c;
					hitInfo.distance = t;
					hitInfo.point = ray.GetPoint(t);
				}
			}
			return hitInfo.collider != null;
		}

		// Slab test; a ray starting inside a box does not hit it, as in the engine.
		static bool Hit(Ray ray, Bounds b, out float distance)
		{
			distance = 0f;
			if (b.Contains(ray.origin)) return false;
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = ray.origin[axis], d = ray.direction[axis];
				float lo = b.min[axis], hi = b.max[axis];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			distance = tMin;
			return true;
		}

		// Called once a frame after FixedUpdate: OnTriggerEnter to both objects of each pair, one of
		// them a trigger, whose bounds have begun to overlap.
		internal static void Simulate()
		{
			List<Collider> live = Live();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (_touching.Contains((a, b))) continue;
					a.gameObject.Deliver("OnTriggerEnter", b);
					b.gameObject.Deliver("OnTriggerEnter", a);
				}
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}
	}
}
