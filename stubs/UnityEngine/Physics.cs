// Stand-in for the Unity engine (not Unity itself): bodies, colliders, wheels and ray casts, with no gravity and no collision solving.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
		public float drag, mass = 1;
		Vector3 force;

		public void AddForce(Vector3 f) => force += f;

		internal void Step() {
			velocity += force / mass * Time.deltaTime;
			force = Vector3.zero;
			velocity *= Mathf.Clamp(1 - drag * Time.deltaTime, 0, 1);
			transform.position += velocity * Time.deltaTime;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = new Vector3(1, 1, 1);
	}

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque, steerAngle, rpm, radius = 0.5f;

		// Pushes the body it hangs from along the body's forward; the brake never pushes past standstill.
		internal void Step() {
			Transform holder = transform;
			while (holder.rigidbody == null) holder = holder.parent;
			Rigidbody body = holder.rigidbody;
			Vector3 forward = holder.forward;
			float speed = Vector3.Dot(body.velocity, forward);
			// Torque turns straight into speed along forward, with no grip, slip or suspension,
			// unlike Unity's wheel model.
			float pushed = speed + motorTorque / radius / body.mass * Time.deltaTime;
			float braked = Math.Max(Math.Abs(pushed) - brakeTorque / radius / body.mass * Time.deltaTime, 0) * Math.Sign(pushed);
			body.velocity += forward * (braked - speed);
			rpm = braked * 60 / (2 * MathF.PI * radius);
		}
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public float distance;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;

		public Collision(GameObject other, Vector3 point) {
			gameObject = other;
			contacts = new[] { new ContactPoint { point = point } };
		}
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) => ignored.Add((a, b));

		// Active box colliders count as boxes along the world axes; a ray that starts inside or on a box misses it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider))) {
				if ((layerMask & 1 << box.gameObject.layer) == 0) continue;
				Vector3 center = box.transform.position + box.center;
				float near = 0, far = maxDistance;
				for (int axis = 0; axis < 3; axis++) {
					float a = (center[axis] - box.size[axis] / 2 - ray.origin[axis]) / ray.direction[axis];
					float b = (center[axis] + box.size[axis] / 2 - ray.origin[axis]) / ray.direction[axis];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near > 0 && near <= far && near < hitInfo.distance) hitInfo.distance = near;
			}
			return hitInfo.distance <= maxDistance;
		}
	}
}
