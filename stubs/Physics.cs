// Stand-in for the engine's 2D physics components (UnityEngine): a plain stand-in with no
// simulation. Bodies keep their velocity and kinematic flag, and a force changes the velocity of a
// moving body as one physics step would; colliders answer OverlapPoint from their shape. Contacts
// and triggers are delivered by the host with SendMessage.
using System;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;

		/// <summary>A moving body takes the force as one physics step would: unit mass over 0.02 s.</summary>
		public void AddForce(Vector2 force) {
			if (!isKinematic) velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
		}

		public bool IsSleeping() {
			return velocity.magnitude == 0f;
		}
	}

	public class PhysicsMaterial2D : Object {
		public float friction;
	}

	public class Collider2D : Behaviour {
		public PhysicsMaterial2D sharedMaterial;

		public virtual bool OverlapPoint(Vector2 point) {
			return false;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		/// <summary>Inside the circle around the object's position, its radius scaled as the object is.</summary>
		public override bool OverlapPoint(Vector2 point) {
			float scale = 1f;
			for (Transform t = transform; t != null; t = t.parent) {
				scale *= Math.Max(Math.Abs(t.localScale.x), Math.Abs(t.localScale.y));
			}
			Vector3 centre = transform.position;
			return Vector3.Distance(new Vector3(centre.x, centre.y, 0f), new Vector3(point.x, point.y, 0f)) <= radius * scale;
		}
	}

	public class BoxCollider : Behaviour {
	}

	public struct ContactPoint2D {
		public Vector2 point;
	}

	/// <summary>A contact as the host delivers it.</summary>
	public class Collision2D {
		public Collider2D collider;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;

		public Transform transform { get { return collider.transform; } }
	}
}
