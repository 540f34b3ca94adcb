// Stand-in for the game engine's physics (UnityEngine): box colliders around their object's world
// position, rigidbodies that fall until they touch a collider outside their own hierarchy and then
// rest, and casts along a line. No real physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// These boxes stay aligned to the world axes whatever the object's rotation, unlike a
		/// Unity box collider, which turns with its transform.
		/// </summary>
		internal float Min(int axis) => Axis(transform.position, axis) - Axis(size, axis) / 2;
		internal float Max(int axis) => Min(axis) + Axis(size, axis);
		internal bool Holds(Vector3 p) => Enumerable.Range(0, 3).All(i => Axis(p, i) >= Min(i) && Axis(p, i) <= Max(i));
		internal bool Touches(Collider other) => Enumerable.Range(0, 3).All(i => Min(i) <= other.Max(i) && other.Min(i) <= Max(i));
		internal static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool resting;
	}

	public class Collision
	{
		public Collider other;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		static IEnumerable<T> All<T>() where T : Component =>
			Engine.objects.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();

		internal static void Step()
		{
			IEnumerable<Collider> colliders = All<Collider>();
			foreach (Rigidbody body in All<Rigidbody>().Where(b => !b.resting)) {
				body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
				var own = Colliders(body.transform, new List<Collider>());
				var others = colliders.Except(own).ToList();
				foreach (Collider mine in own)
					foreach (Collider other in others.Where(mine.Touches)) {
						body.resting = true;
						body.velocity = Vector3.zero;
						Engine.Send(mine.gameObject, "OnCollisionEnter", new Collision { other = other });
					}
			}
		}

		static List<Collider> Colliders(Transform t, List<Collider> found)
		{
			found.AddRange(t.gameObject.components.OfType<Collider>());
			foreach (Transform child in t) Colliders(child, found);
			return found;
		}

		// The nearest collider on the line, leaving out colliders that hold its start.
		static bool Cast(Vector3 origin, Vector3 direction, float distance, out RaycastHit hit)
		{
			hit = default;
			foreach (Collider c in All<Collider>().Where(c => !c.Holds(origin))) {
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++) {
					float o = Collider.Axis(origin, i), d = Collider.Axis(direction, i);
					if (System.Math.Abs(d) < 1e-6f) {
						if (o < c.Min(i) || o > c.Max(i)) near = far + 1;
					} else {
						float t1 = (c.Min(i) - o) / d, t2 = (c.Max(i) - o) / d;
						near = System.Math.Max(near, System.Math.Min(t1, t2));
						far = System.Math.Min(far, System.Math.Max(t1, t2));
					}
				}
				if (near <= far) {
					hit = new RaycastHit { collider = c };
					distance = near;
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) =>
			Cast(origin, direction.normalized, distance, out hitInfo);

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
			Cast(start, (end - start).normalized, Vector3.Distance(start, end), out hitInfo);
	}
}
