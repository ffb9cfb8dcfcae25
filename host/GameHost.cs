// The start: does the engine player's part. Loads the first scene's objects (Resources/Scene/FirstScene,
// plain prefab data of the game's own classes), runs simulated frames, feeds touches, presses buttons
// as a tap on them would, and lists what a player would see.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameHost
{
	public const string FirstScene = "Scene/FirstScene";
	// The project's settings: the shot weapons' layer, whose objects never collide with each other.
	public const int WeaponLayer = 11;

	// Builds the first scene on the given save folder and runs its first frame.
	public static GameHost Start(string saveFolder, bool tablet = false)
	{
		// The game's scripts are found by name in the loaded assemblies: load the game's.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GameModel).TypeHandle);
		Engine.Reset();
		// A start is a new process for the game: no handler of the game's objects of an earlier start is
		// still subscribed to its static delegates (the tests' own handlers stay).
		foreach (Type type in typeof(GameModel).Assembly.GetTypes())
			foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral && !type.ContainsGenericParameters)
				{
					Delegate handlers = (Delegate)field.GetValue(null);
					if (handlers != null)
						foreach (Delegate handler in handlers.GetInvocationList())
							if (handler.Target != null && handler.Target.GetType().Assembly == typeof(GameModel).Assembly)
								handlers = Delegate.Remove(handlers, handler);
					field.SetValue(null, handlers);
				}
		Application.persistentDataPath = saveFolder;
		UnityEngine.Screen.width = tablet ? 1024 : 1136;
		UnityEngine.Screen.height = tablet ? 768 : 640;
		Physics.IgnoreLayerCollision(WeaponLayer, WeaponLayer);
		camerasFrame = -1;
		GameHost host = new GameHost();
		Object.Instantiate(Resources.Load(FirstScene));
		Engine.Frame();
		return host;
	}

	public void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	void Touch(TouchPhase phase, float x, float y)
	{
		Input.SetTouches(new UnityEngine.Touch { fingerId = 0, position = new Vector2(x, y), phase = phase, tapCount = 1 });
		Engine.Frame();
	}

	public void Tap(float x, float y)
	{
		Touch(TouchPhase.Began, x, y);
		Touch(TouchPhase.Ended, x, y);
	}

	public void Hold(float x, float y, float seconds)
	{
		Touch(TouchPhase.Began, x, y);
		for (int i = 0; i < Mathf.CeilToInt(seconds / UnityEngine.Time.FrameLength); i++)
			Touch(TouchPhase.Stationary, x, y);
		Touch(TouchPhase.Ended, x, y);
	}

	public void Drag(float x1, float y1, float x2, float y2, float seconds)
	{
		int steps = Math.Max(1, Mathf.CeilToInt(seconds / UnityEngine.Time.FrameLength));
		Touch(TouchPhase.Began, x1, y1);
		for (int i = 1; i <= steps; i++)
			Touch(TouchPhase.Moved, x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
		Touch(TouchPhase.Ended, x2, y2);
	}

	// Presses the named button (or text field) as a tap on it would, or holds it for holdSeconds (the one
	// nearest the camera where several share a name); false when no such button is shown.
	public bool Press(string name, float holdSeconds = 0f)
	{
		Component best = null;
		float bestDepth = float.MaxValue;
		foreach (Component b in Buttons())
		{
			float depth = Depth(b.transform);
			if (b.name == name && depth < bestDepth)
			{
				best = b;
				bestDepth = depth;
			}
		}
		// A text field takes the tap as the engine's click on its collider.
		if (best == null)
			foreach (InputField field in Object.FindObjectsOfType<InputField>())
				if (field.name == name && field.isActiveAndEnabled && OnScreen(field.transform))
					best = field;
		if (best == null)
			return false;
		try
		{
			if (best is tk2dButton && holdSeconds > 0f)
			{
				((tk2dButton)best).Down();
				Engine.Run(holdSeconds);
				((tk2dButton)best).Release();
			}
			else if (best is tk2dButton)
				((tk2dButton)best).Press();
			else if (best is UIButton)
				((UIButton)best).Press();
			else
				best.gameObject.SendMessage("OnMouseUpAsButton");
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		Engine.Frame();
		return true;
	}

	// Scrolls the named list (0 the top, 1 the end) as a swipe on it would; false when no such list is shown.
	public bool Scroll(string name, float position)
	{
		foreach (UIScrollList list in Object.FindObjectsOfType<UIScrollList>())
			if (list.name == name && OnScreen(list.transform))
			{
				list.ScrollPosition = position;
				Engine.Frame();
				return true;
			}
		return false;
	}

	static IEnumerable<Component> Buttons()
	{
		foreach (tk2dButton b in Object.FindObjectsOfType<tk2dButton>())
			if (b.enabled && OnScreen(b.transform))
				yield return b;
		foreach (UIButton b in Object.FindObjectsOfType<UIButton>())
			if (OnScreen(b.transform))
				yield return b;
	}

	// On screen for a camera that draws the object's layer (the HUD camera, on the HUD layer, draws the
	// HUD layer; the others the rest), in front of it, not hidden by a switched-off renderer nor clipped by
	// a scroll list it lies in.
	static bool OnScreen(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent)
			if (p.GetComponent<UIScrollList>() != null && !p.GetComponent<UIScrollList>().Shows(t))
				return false;
		return Depth(t) < float.MaxValue;
	}

	static Camera[] cameras;
	static int camerasFrame = -1;

	static float Depth(Transform t)
	{
		return ScreenPoint(t).z;
	}

	// Where a camera that draws the object puts it on the screen, z its depth (float.MaxValue where none does).
	static Vector3 ScreenPoint(Transform t)
	{
		Renderer r = t.GetComponent<Renderer>();
		if (r != null && !r.enabled)
			return new Vector3(0f, 0f, float.MaxValue);
		if (camerasFrame != UnityEngine.Time.frameCount)
		{
			cameras = Object.FindObjectsOfType<Camera>();
			camerasFrame = UnityEngine.Time.frameCount;
		}
		foreach (Camera c in cameras)
		{
			if (!c.enabled || (c.gameObject.layer == Layer.HUD) != (t.gameObject.layer == Layer.HUD))
				continue;
			Vector3 p = c.WorldToScreenPoint(t.position);
			if (p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height
				&& p.z >= c.nearClipPlane && p.z <= c.farClipPlane)
				return p;
		}
		return new Vector3(0f, 0f, float.MaxValue);
	}

	static string Point(Transform t)
	{
		Vector3 p = ScreenPoint(t);
		return p.z == float.MaxValue ? "off the screen" : "at " + Math.Round(p.x) + " " + Math.Round(p.y);
	}

	// The renderer's stand-in: the texts, buttons, boss and drops a player would see now, one a line.
	public List<string> ShowScreen()
	{
		List<string> lines = new List<string>();
		foreach (SpriteText t in Object.FindObjectsOfType<SpriteText>())
		{
			string text = System.Text.RegularExpressions.Regex.Replace(t.Text ?? "", @"\[#[0-9A-Fa-f]{6,8}\]", "");
			if (text.Trim() != "" && OnScreen(t.transform))
				lines.Add("text " + t.name + ": " + text);
		}
		foreach (Component b in Buttons())
			lines.Add("button " + b.name);
		if (LoadingModel.instance.isBusySpinShown)
			lines.Add("busy spinner");
		foreach (UIScrollList list in Object.FindObjectsOfType<UIScrollList>())
			if (list.Count > 0 && OnScreen(list.transform))
				lines.Add("list " + list.name + ": " + list.Count + " items, at " + list.ScrollPosition.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		foreach (BossScript boss in Object.FindObjectsOfType<BossScript>())
			if (OnScreen(boss.head.transform) || OnScreen(boss.body.transform))
				lines.Add("boss: head " + Point(boss.head.transform) + ", body " + Point(boss.body.transform) + (boss.IsBossDead() ? ", knocked out" : ""));
		foreach (StageDropItemScript drop in Object.FindObjectsOfType<StageDropItemScript>())
			if (OnScreen(drop.transform))
				lines.Add("drop " + drop.rewardType + ": " + drop.amount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + ", " + Point(drop.transform));
		return lines;
	}
}
