using UnityEngine;
using System.Collections;

/// <summary>
/// Juice on the main camera: shaking, and zooming its orthographic size. A shake moves the camera
/// around its resting place by up to the intensity, and the intensity drops by the decay each
/// frame; a decay of 0 keeps shaking until a later call gives one.
/// </summary>
public class CameraScript : MonoBehaviour {

	private Camera theCamera;
	private Vector3 restPosition;
	private float restSize;

	private float shakeIntensity = 0;
	private float shakeDecay = 0;

	void Start()
	{
		// Read in Start, after PlayScene's Awake has fixed the size for tablets.
		theCamera = GetComponent<Camera>();
		restPosition = transform.position;
		restSize = theCamera.orthographicSize;
	}

	void LateUpdate()
	{
		if(shakeIntensity > 0)
		{
			Vector3 offset = new Vector3(Random.Range(-shakeIntensity, shakeIntensity), Random.Range(-shakeIntensity, shakeIntensity), 0);
			transform.position = restPosition + offset;
			shakeIntensity -= shakeDecay;

			if(shakeIntensity <= 0)
			{
				transform.position = restPosition;
			}
		}
	}

	public void shakeCamera(float iIntensity, float iDecay)
	{
		shakeIntensity = iIntensity;
		shakeDecay = iDecay;
	}

	/// <summary>
	/// Zooms to iSize over iZoomInTime, stays iStayTime, then comes back over iZoomOutTime. A new
	/// zoom replaces one still running.
	/// </summary>
	public void ZoomToSize(float iSize, float iZoomInTime, float iStayTime, float iZoomOutTime)
	{
		StopCoroutine("ZoomEnum");
		StartCoroutine("ZoomEnum", new float[]{iSize, iZoomInTime, iStayTime, iZoomOutTime});
	}

	private IEnumerator ZoomEnum(float[] iZoom)
	{
		yield return ChangeSize(iZoom[0], iZoom[1]);
		yield return new WaitForSeconds(iZoom[2]);
		yield return ChangeSize(restSize, iZoom[3]);
	}

	/// <summary>
	/// Zooms to iSize over iDuration while moving to look at iTransform, and stays there.
	/// </summary>
	public void ZoomToTransform(float iSize, float iDuration, Transform iTransform)
	{
		StopCoroutine("ZoomEnum");
		Vector3 target = new Vector3(iTransform.position.x, iTransform.position.y, restPosition.z);
		StartCoroutine(MoveTo(target, iDuration));
		StartCoroutine(ChangeSize(iSize, iDuration));
	}

	private IEnumerator ChangeSize(float iSize, float iDuration)
	{
		float startSize = theCamera.orthographicSize;
		float elapsed = 0;
		while(elapsed < iDuration)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / iDuration);
			theCamera.orthographicSize = startSize + (iSize - startSize) * t;
			yield return null;
		}
		theCamera.orthographicSize = iSize;
	}

	private IEnumerator MoveTo(Vector3 iPosition, float iDuration)
	{
		Vector3 startPosition = restPosition;
		float elapsed = 0;
		while(elapsed < iDuration)
		{
			elapsed += Time.deltaTime;
			restPosition = Vector3.Lerp(startPosition, iPosition, Mathf.Clamp01(elapsed / iDuration));
			transform.position = restPosition;
			yield return null;
		}
		restPosition = iPosition;
		transform.position = restPosition;
	}
}
