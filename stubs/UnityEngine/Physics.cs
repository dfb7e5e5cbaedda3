// Stand-in for Unity's physics and camera: no simulation, only rigidbody state, box colliders with a
// real ray test, and tk2d's orthographic camera at one world unit a screen pixel.
using System;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float sleepVelocity;

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}
	}

	public class Collider : Component {
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	/// <summary>A box of the given size, centred on its transform.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float near = 0f, far = maxDistance;
			for (int axis = 0; axis < 3; axis++) {
				float min = transform.position[axis] - size[axis] / 2, max = min + size[axis];
				float origin = ray.origin[axis], direction = ray.direction[axis];
				if (direction == 0f) {
					if (origin < min || origin > max) return false;
					continue;
				}
				float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			hitInfo.distance = near;
			return near <= far;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public float distance;
	}

	public static class Physics {
		/// <summary>Whether any active collider lies on the ray within maxDistance.</summary>
		public static bool Raycast(Ray ray, float maxDistance) {
			return Host.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<Collider>()
				.Any(c => c.Raycast(ray, out _, maxDistance));
		}
	}

	public class Camera : Component {
		public Ray ScreenPointToRay(Vector2 position) {
			return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0f, 0f, 1f));
		}
	}
}
