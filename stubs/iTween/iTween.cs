// Stand-in for iTween: tweens that move an object along a path or fade its colour over simulated time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only two of iTween's many ease types exist here, so any other name given as "easetype" fails
	/// in Enum.Parse in Configure.
	/// </summary>
	public enum EaseType
	{
		easeOutExpo,
		linear
	}

	Hashtable tweenArguments;
	string type;
	float time = 1f;
	float delay;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal;
	bool isRunning;
	float runningTime;
	float percentage;
	Vector3[] pathPoints;
	Renderer fadeRenderer;
	Color colorFrom;
	Color colorTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
			hashTable.Add(args[i], args[i + 1]);
		return hashTable;
	}

	// Takes "path" (Vector3[]), "movetopath", "time" or "speed", "delay", "easetype", "islocal",
	// "oncomplete", "oncompletetarget", "oncompleteparams".
	public static void MoveTo(GameObject target, Hashtable args)
	{
		// Only the path form is taken: without "path" this logs an error and does nothing, whereas
		// iTween's MoveTo also moves to a "position" or to "x", "y" and "z".
		if (!args.Contains("path"))
		{
			Debug.LogError("iTween Error: MoveTo needs a \"path\" here.");
			return;
		}
		args["type"] = "move";
		Launch(target, args);
	}

	// Fades the colour of the target's renderer (and of its children's) to alpha.
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	static void FadeTo(GameObject target, Hashtable args)
	{
		args["type"] = "color";
		foreach (Transform child in target.transform)
		{
			Hashtable argsCopy = (Hashtable)args.Clone();
			argsCopy["ischild"] = true;
			FadeTo(child.gameObject, argsCopy);
		}
		Launch(target, args);
	}

	static void Launch(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.Configure(args);
	}

	void Configure(Hashtable args)
	{
		tweenArguments = args;
		type = (string)args["type"];
		if (args.Contains("time"))
			time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay"))
			delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype"))
		{
			object e = args["easetype"];
			easeType = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
		}
		if (args.Contains("islocal"))
			isLocal = (bool)args["islocal"];
	}

	IEnumerator Start()
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		TweenStart();
	}

	void TweenStart()
	{
		// A newer tween of the same kind takes over from one still running on the object.
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.type == type && other.isRunning)
				Destroy(other);
		if (type == "move")
			GenerateMoveToPathTargets();
		else
			GenerateColorToTargets();
		isRunning = true;
	}

	void Update()
	{
		if (!isRunning)
			return;
		if (percentage < 1f)
		{
			Apply();
			runningTime += Time.deltaTime;
			percentage = runningTime / time;
		}
		else
			TweenComplete();
	}

	void TweenComplete()
	{
		isRunning = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply();
		Destroy(this);
		CallBack("oncomplete");
	}

	void CallBack(string callbackType)
	{
		if (!tweenArguments.Contains(callbackType) || tweenArguments.Contains("ischild"))
			return;
		GameObject target = tweenArguments.Contains(callbackType + "target") ? (GameObject)tweenArguments[callbackType + "target"] : gameObject;
		target.SendMessage((string)tweenArguments[callbackType], tweenArguments[callbackType + "params"], SendMessageOptions.DontRequireReceiver);
	}

	Vector3 CurrentPosition
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	// A Catmull-Rom spline through the path, with a control point added at each end; unless
	// "movetopath" is false, the object first travels from where it stands to the path's start.
	void GenerateMoveToPathTargets()
	{
		// Only a Vector3[] path is taken; iTween also accepts a Transform[] path, which this cast
		// rejects with an InvalidCastException.
		Vector3[] suppliedPath = (Vector3[])((Vector3[])tweenArguments["path"]).Clone();
		bool plotStart = CurrentPosition != suppliedPath[0] && (!tweenArguments.Contains("movetopath") || (bool)tweenArguments["movetopath"]);
		int offset = plotStart ? 2 : 1;
		Vector3[] points = new Vector3[suppliedPath.Length + offset + 1];
		if (plotStart)
			points[1] = CurrentPosition;
		Array.Copy(suppliedPath, 0, points, offset, suppliedPath.Length);
		int last = points.Length - 1;
		points[0] = points[1] + (points[1] - points[2]);
		points[last] = points[last - 1] + (points[last - 1] - points[last - 2]);
		if (points[1] == points[last - 1])
		{
			points[0] = points[last - 2];
			points[last] = points[2];
		}
		pathPoints = points;
		if (tweenArguments.Contains("speed"))
			time = PathLength(points) / Convert.ToSingle(tweenArguments["speed"]);
	}

	static float PathLength(Vector3[] points)
	{
		float length = 0f;
		Vector3 prev = Interp(points, 0f);
		int steps = (points.Length - 2) * 20;
		for (int i = 1; i <= steps; i++)
		{
			Vector3 current = Interp(points, (float)i / steps);
			length += Vector3.Distance(prev, current);
			prev = current;
		}
		return length;
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int numSections = pts.Length - 3;
		int currPt = System.Math.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - currPt;
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	void GenerateColorToTargets()
	{
		// Only a Renderer's material colour is faded; iTween's colour tweens also drive lights and
		// GUI elements.
		fadeRenderer = GetComponent<Renderer>();
		if (fadeRenderer == null)
			return;
		colorFrom = fadeRenderer.material.color;
		colorTo = colorFrom;
		colorTo.a = Convert.ToSingle(tweenArguments["alpha"]);
	}

	void Apply()
	{
		float t = Ease(percentage);
		if (type == "move")
			CurrentPosition = Interp(pathPoints, Mathf.Clamp01(t));
		else if (fadeRenderer != null)
			fadeRenderer.material.color = new Color(
				Lerp(colorFrom.r, colorTo.r, t),
				Lerp(colorFrom.g, colorTo.g, t),
				Lerp(colorFrom.b, colorTo.b, t),
				Lerp(colorFrom.a, colorTo.a, t));
	}

	static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	float Ease(float value)
	{
		if (easeType == EaseType.linear)
			return value;
		return -System.MathF.Pow(2f, -10f * value) + 1f;
	}
}
