// Stand-in for the engine's Transform (UnityEngine): a plain stand-in holding position, rotation
// (as Euler angles) and scale through the parent chain; the rotation maths hands on to
// System.Numerics.
using System;
using System.Collections;
using System.Collections.Generic;
using Q = System.Numerics.Quaternion;
using V = System.Numerics.Vector3;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPos, localEuler;
		Vector3 scale = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }

		/// <summary>Setting the parent keeps the world position, as in the engine.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.ToWorld(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.ToLocal(value); }
		}

		/// <summary>
		/// World angles here are the parent's angles plus the local ones, added axis by axis. Unity
		/// composes rotations as quaternions, so the two agree only when all rotation is about one
		/// axis.
		/// </summary>
		public Vector3 eulerAngles {
			get { return parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler; }
			set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		static Q Rotation(Vector3 euler) {
			const float rad = (float)(Math.PI / 180.0);
			return Q.CreateFromYawPitchRoll(euler.y * rad, euler.x * rad, euler.z * rad);
		}

		static Vector3 Rotate(Vector3 v, Q q) {
			V r = V.Transform(new V(v.x, v.y, v.z), q);
			return new Vector3(r.X, r.Y, r.Z);
		}

		Vector3 ToWorld(Vector3 local) {
			Vector3 p = Rotate(new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z), Rotation(localEuler)) + localPos;
			return parentTransform == null ? p : parentTransform.ToWorld(p);
		}

		Vector3 ToLocal(Vector3 world) {
			Vector3 p = (parentTransform == null ? world : parentTransform.ToLocal(world)) - localPos;
			p = Rotate(p, Q.Inverse(Rotation(localEuler)));
			return new Vector3(p.x / scale.x, p.y / scale.y, p.z / scale.z);
		}

		/// <summary>
		/// Adds the angles to the local Euler angles. Unity's Rotate turns about the object's own
		/// axes, which gives the same result only for rotation about a single axis.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localEuler = localEuler + new Vector3(xAngle, yAngle, zAngle);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Q q = Q.CreateFromAxisAngle(V.Normalize(new V(axis.x, axis.y, axis.z)), (float)(angle * Math.PI / 180.0));
			position = point + Rotate(position - point, q);
			eulerAngles = eulerAngles + axis * angle;
		}

		/// <summary>Turns the forward (z) axis toward the target.</summary>
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180.0 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI), 0f);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		internal void CopyLocal(Transform original, Transform newParent) {
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			localPos = original.localPos;
			localEuler = original.localEuler;
			scale = original.scale;
		}
	}
}
