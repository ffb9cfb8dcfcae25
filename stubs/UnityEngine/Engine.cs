// Part of the engine stand-in: the player loop. Keeps the scene's objects, runs the life cycle
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke,
// and delayed Destroy, one simulated frame at a time. The host calls Frame(); tests call Reset().
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly HashSet<Component> enableNotified = new HashSet<Component>();

		// Exceptions that scripts threw; the engine logs them and goes on, as the player does.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		class PendingInvoke
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return scene.ToArray();
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		// Runs one frame of simulated time.
		public static void Frame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = Time.FrameLength;
			Time.unscaledTime += Time.FrameLength;
			float dt = Time.FrameLength * Time.timeScale;
			float frameTime = Time.time + dt;
			while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= frameTime + 1e-6f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.time = frameTime;
			Time.deltaTime = dt;
			CallAll("Update");
			RunInvokes();
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy)
					c.Step();
			coroutines.RemoveAll(c => c.done || !c.owner);
			CallAll("LateUpdate");
			RunDestroys();
			Input.EndFrame();
		}

		// Runs frames for the given seconds of unscaled time.
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / Time.FrameLength);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Destroys the whole scene (with OnDisable/OnDestroy), sets time back to zero and reseeds Random.
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (go && go.transform.parent == null)
					DestroyNow(go);
			scene.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			awoken.Clear();
			started.Clear();
			enableNotified.Clear();
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.InitState(0);
			Resources.UnloadAll();
		}

		static void CallAll(string message)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (go.isDestroyed || !go.activeInHierarchy)
					continue;
				List<Component> components = go.components;
				for (int i = 0; i < components.Count; i++)
				{
					MonoBehaviour mb = components[i] as MonoBehaviour;
					if (mb == null || mb.isDestroyed || !mb.enabled || !awoken.Contains(mb) || !go.activeInHierarchy)
						continue;
					if (!started.Contains(mb))
					{
						started.Add(mb);
						Call(mb, "Start");
						if (mb.isDestroyed || !mb.enabled || !go.activeInHierarchy)
							continue;
					}
					Call(mb, message);
				}
			}
		}

		static void Call(Component c, string message)
		{
			if (Messages.Find(c.GetType(), message) != null)
				Messages.Call(c, message, null);
		}

		internal static void ComponentAdded(Component c)
		{
			Awake(c);
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && c.gameObject.activeInHierarchy && !c.isDestroyed)
				Enable(b);
		}

		static void Awake(Component c)
		{
			if (awoken.Contains(c))
				return;
			awoken.Add(c);
			if (c is MonoBehaviour)
				Call(c, "Awake");
		}

		static void Enable(Behaviour b)
		{
			if (enableNotified.Contains(b))
				return;
			enableNotified.Add(b);
			if (b is MonoBehaviour)
				Call(b, "OnEnable");
		}

		static void Disable(Behaviour b)
		{
			if (!enableNotified.Remove(b))
				return;
			if (b is MonoBehaviour)
				Call(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool becameActive)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject o in all)
			{
				if (becameActive && !o.activeInHierarchy)
					continue;
				foreach (Component c in o.components.ToArray())
				{
					if (c.isDestroyed)
						continue;
					Behaviour b = c as Behaviour;
					if (becameActive)
					{
						Awake(c);
						if (b != null && b.enabled && o.activeInHierarchy)
							Enable(b);
					}
					else
					{
						if (b != null)
							Disable(b);
						if (c is MonoBehaviour)
							StopCoroutines((MonoBehaviour)c, r => true);
					}
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, all);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy || !awoken.Contains(b))
				return;
			if (b.enabled)
				Enable(b);
			else
				Disable(b);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return c;
			}
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && which(c))
					c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (methodName == null || i.methodName == methodName));
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.time)
					continue;
				if (!i.owner)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.repeatRate > 0f)
					i.time += i.repeatRate;
				else
					invokes.Remove(i);
				if (i.owner.gameObject.activeInHierarchy)
					Call(i.owner, i.methodName);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time + 1e-6f)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				if (go.transform.parentTransform != null)
					go.transform.parentTransform.children.Remove(go.transform);
				go.isDestroyed = true;
				scene.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
				// with an error and destroys nothing.
				if (comp is Transform)
					DestroyNow(comp.gameObject);
				else
				{
					DestroyComponent(comp);
					comp.gameObject.components.Remove(comp);
				}
				return;
			}
			obj.isDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
				Disable(b);
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, r => true);
				invokes.RemoveAll(i => i.owner == (object)c);
				if (awoken.Contains(c))
					Call(c, "OnDestroy");
			}
			c.isDestroyed = true;
			awoken.Remove(c);
			started.Remove(c);
		}

		internal static void Log(Exception e)
		{
			Exceptions.Add(e);
		}
	}
}
