// Stands in for the Unity engine's physics without dynamics: colliders with bounds from their
// transforms, rigidbodies and joints as plain state, and Raycast, SphereCast and OverlapSphere
// answered from the colliders' bounds. Contacts come from the host through Engine.Trigger/Collide.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Queries gather enabled colliders on active objects, filter them by layer bit and trigger
	/// flag, and test each world bounds box built from eight transformed corners. SphereCast grows
	/// those boxes by the radius, skips boxes that contain the origin and keeps the nearest hit
	/// within maxDistance. Raycast is a SphereCast with a radius of zero.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds { get { return WorldBounds(Vector3.zero, Vector3.zero); } }
		internal virtual Bounds WorldBounds(Vector3 center, Vector3 size)
		{
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) != 0 ? 1 : -1, (i & 2) != 0 ? 1 : -1, (i & 4) != 0 ? 1 : -1))));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds(Vector3 c, Vector3 s) { return base.WorldBounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds WorldBounds(Vector3 c, Vector3 s) { return base.WorldBounds(center, Vector3.one * radius * 2f); }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Acceleration falls through to the last branch and is added as a direct velocity
			// change here. Unity treats it as a continuous acceleration that is scaled by the
			// fixed time step and ignores mass.
			if (!isKinematic) velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass : mode == ForceMode.Impulse ? force / mass : force;
		}
		public void AddExplosionForce(float force, Vector3 at, float radius) { AddExplosionForce(force, at, radius, 0f); }
		public void AddExplosionForce(float force, Vector3 at, float radius, float upwards)
		{
			var dir = position - at;
			if (dir.magnitude <= radius) AddForce((dir.normalized + Vector3.up * upwards) * force * (1f - dir.magnitude / Mathf.Max(radius, 0.0001f)), ForceMode.Impulse);
		}
		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
	}

	public struct JointMotor
	{
		public float targetVelocity { get; set; }
		public float force { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}
	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public bool useLimits;
	}
	public class FixedJoint : Joint { }

	public class Collision
	{
		readonly Collider m_Collider;
		readonly Vector3 m_Velocity;
		internal Collision(Collider other, Vector3 relativeVelocity) { m_Collider = other; m_Velocity = relativeVelocity; }
		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public Vector3 relativeVelocity { get { return m_Velocity; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Prize", "Coin", "Floor", "Pusher" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(s_Names, layerName); }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static IEnumerable<Collider> Live(int layerMask, QueryTriggerInteraction q)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 &&
				!(c.isTrigger && q == QueryTriggerInteraction.Ignore));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask, q);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask, q);
		}
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (var c in Live(layerMask, q))
			{
				var b = c.bounds;
				b.Expand(radius * 2f);
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hitInfo.collider != null;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Live(layerMask, q).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}
	}
}
