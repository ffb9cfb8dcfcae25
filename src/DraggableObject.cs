using UnityEngine;

/// <summary>
/// Lets a finger drag this object's body. While dragged, a kinematic dragger follows the finger
/// and a fixed joint carries the body along; letting go removes the dragger. Positions come in as
/// screen points.
/// </summary>
public class DraggableObject : MonoBehaviour {

	public bool isDraggable = true;
	public bool isBeingDragged {get; private set;}

	private GameObject dragger;

	public void touchBegan(Vector3 iScreenPos)
	{
		isBeingDragged = true;

		dragger = new GameObject("Dragger");
		dragger.transform.position = GetDragPosition(iScreenPos);
		Rigidbody draggerBody = dragger.AddComponent<Rigidbody>();
		draggerBody.isKinematic = true;

		// The joint keeps the grab point where the finger touched the object.
		FixedJoint joint = dragger.AddComponent<FixedJoint>();
		joint.connectedBody = GetComponent<Rigidbody>();
	}

	public void touchMoved(Vector3 iScreenPos)
	{
		dragger.transform.position = GetDragPosition(iScreenPos);
	}

	public void touchEnded(Vector3 iScreenPos)
	{
		destroyDragger();
	}

	public void destroyDragger()
	{
		if(dragger != null)
		{
			Destroy(dragger);
			dragger = null;
		}
		isBeingDragged = false;
	}

	private Vector3 GetDragPosition(Vector3 iScreenPos)
	{
		// The finger moves the object in its own plane.
		Vector3 worldPos = PlayScene.instance.mainCamera.ScreenToWorldPoint(iScreenPos);
		worldPos.z = transform.position.z;
		return worldPos;
	}

	void OnDestroy()
	{
		destroyDragger();
	}
}
