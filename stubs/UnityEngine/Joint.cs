// Stand-in for the engine's Joint: ties this object's body to connectedBody at the point where they
// were when joined. Physics keeps the two together, moving the lighter share of each correction onto
// the heavier body (a kinematic body or a missing Rigidbody does not move), and gives them a common
// velocity; the joint breaks (OnJointBreak, then destroyed) once the force holding them reaches
// breakForce. Bodies joined this way do not collide with each other.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;

		Rigidbody anchoredBody;
		Vector3 connectedAnchor;
		Quaternion connectedRotation;
		Vector3 lastPosition;
		internal bool broken;

		internal virtual bool keepsRotation
		{
			get { return false; }
		}

		internal bool Active
		{
			get { return !broken && connectedBody != null && gameObject.activeInHierarchy && connectedBody.gameObject.activeInHierarchy; }
		}

		static float InverseMass(Rigidbody body)
		{
			return body == null ? 0f : body.inverseMass;
		}

		internal void Solve(float dt)
		{
			Rigidbody own = GetComponent<Rigidbody>(), other = connectedBody;
			Transform a = transform, b = other.transform;
			if (anchoredBody != other)
			{
				anchoredBody = other;
				connectedAnchor = b.InverseTransformPoint(a.position);
				connectedRotation = Quaternion.Inverse(b.rotation) * a.rotation;
				lastPosition = a.position;
			}
			float wa = InverseMass(own), wb = InverseMass(other);
			if (wa + wb == 0f)
				return;
			float shareA = wa / (wa + wb);
			if (keepsRotation)
			{
				a.rotation = Quaternion.Slerp(Quaternion.identity, b.rotation * connectedRotation * Quaternion.Inverse(a.rotation), shareA) * a.rotation;
				b.rotation = Quaternion.Inverse(b.rotation * connectedRotation * Quaternion.Inverse(a.rotation)) * b.rotation;
			}
			Vector3 error = b.TransformPoint(connectedAnchor) - a.position;
			a.position += error * shareA;
			b.position -= error * (1f - shareA);

			// A body that physics does not move (kinematic, or none) moves at the speed scripts move it.
			Vector3 va = wa == 0f ? (a.position - lastPosition) / dt : own.velocity;
			lastPosition = a.position;
			Vector3 vb = other.velocity;
			Vector3 common = wa == 0f ? va : wb == 0f ? vb : (va / wa + vb / wb) / (1f / wa + 1f / wb);
			float load = wb > 0f ? (common - vb).magnitude / wb / dt : (common - va).magnitude / wa / dt;
			if (own != null && wa > 0f)
			{
				own.velocity = common;
				if (keepsRotation)
					own.angularVelocity = other.angularVelocity;
			}
			if (wb > 0f)
			{
				other.velocity = common;
				if (keepsRotation && own != null)
					other.angularVelocity = own.angularVelocity;
			}
			if (load >= breakForce)
			{
				broken = true;
				gameObject.SendMessage("OnJointBreak", breakForce, SendMessageOptions.DontRequireReceiver);
				Destroy(this);
			}
		}
	}
}
