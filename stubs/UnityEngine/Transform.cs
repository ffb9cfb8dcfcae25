// Stand-in for the engine's Transform: the hierarchy and the local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		// As in the engine, a parent that would make a loop (this or one of its children) is refused.
		public void SetParent(Transform iParent, bool worldPositionStays)
		{
			for (Transform t = iParent; t != null; t = t.parentTransform)
				if (t == this)
					return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = owner.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = iParent;
			if (iParent != null)
				iParent.children.Add(this);
			// Only position and rotation are kept; Unity also changes localScale so that the world
			// scale stays the same, which this stub leaves as it was.
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (!owner.isAsset && wasActive != owner.activeInHierarchy)
				Engine.ActiveChanged(owner, !wasActive);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public Transform Find(string iName)
		{
			Transform current = this;
			foreach (string part in iName.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.owner.name == part && !child.isDestroyed)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			// As in the engine, a rotation is kept normalized (the scripts zero x and y of a look rotation).
			set { localRotation = parentTransform == null ? Quaternion.Normalize(value) : Quaternion.Inverse(parentTransform.rotation) * Quaternion.Normalize(value); }
		}

		/// <summary>
		/// Multiplies the scales axis by axis and ignores any rotation between them, whereas Unity
		/// derives lossyScale from the world matrix; the two differ under a rotated parent with
		/// non-uniform scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle, TransformDirection(axis)) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
