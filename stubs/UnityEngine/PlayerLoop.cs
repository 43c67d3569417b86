// Stand-in for UnityEngine: the player's frame loop (Unity has no need to publish it): the host calls PlayerLoop.Step
// once a frame; it runs the pending Awake/Start, the Updates, Invokes, coroutines, engine components and LateUpdates.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private sealed class PendingInvoke
		{
			internal MonoBehaviour Owner;
			internal string Method;
			internal float Due;
		}

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

		// When true, an exception thrown by a script stops the step; otherwise it is logged (as Unity does) and the frame goes on.
		public static bool RethrowExceptions;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Unregister(GameObject go)
		{
			objects.RemoveAll(x => ReferenceEquals(x, go));
		}

		internal static GameObject[] LiveObjects()
		{
			return objects.ToArray();
		}

		internal static void ReportException(Exception e)
		{
			if (RethrowExceptions)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			Console.Error.WriteLine(e);
		}

		// Runs one frame of deltaTime seconds of real time (scaled by Time.timeScale for game time).
		public static void Step(float deltaTime)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;

			var behaviours = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					behaviours.AddRange(go.ComponentList);

			foreach (Component c in behaviours)
				if (!(c is Animator) && IsRunning(c))
					c.EngineFrame(Time.deltaTime);
			foreach (Component c in behaviours)
				if (c is MonoBehaviour && !c.lcStarted && IsRunning(c))
				{
					c.lcStarted = true;
					Lifecycle.Call(c, "Start");
				}
			foreach (Component c in behaviours)
				if (c is MonoBehaviour && c.lcStarted && IsRunning(c))
					Lifecycle.Call(c, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (Component c in behaviours)
				if (c is Animator && IsRunning(c))
					c.EngineFrame(Time.deltaTime);
			foreach (Component c in behaviours)
				if (c is MonoBehaviour && c.lcStarted && IsRunning(c))
					Lifecycle.Call(c, "LateUpdate");
			RunDestroys();
			Input.EndFrame();
		}

		// Sends OnApplicationQuit to every script, as the player does when it closes.
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray())
				Lifecycle.SendToObject(go, "OnApplicationQuit", null);
		}

		private static bool IsRunning(Component c)
		{
			return !c.isDestroyed && c.lcEnabledNotified && c.gameObjectValue != null && c.gameObjectValue.activeInHierarchy;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new PendingInvoke { Owner = owner, Method = method, Due = Time.time + Math.Max(0f, delay) });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke i in invokes.ToArray())
			{
				if (i.Due > Time.time + 1e-5f || !invokes.Contains(i))
					continue;
				invokes.Remove(i);
				if (!i.Owner.isDestroyed)
					Lifecycle.Call(i.Owner, i.Method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Coroutine only)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Owner == (object)owner && (only == null || co == only))
				{
					co.Done = true;
					coroutines.Remove(co);
				}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.Done)
					continue;
				if (co.Owner.isDestroyed || !co.Owner.gameObject.activeInHierarchy)
				{
					co.Done = true;
					coroutines.Remove(co);
					continue;
				}
				if (co.IsWaiting())
					continue;
				Advance(co);
			}
		}

		// Moves a coroutine on until it yields something to wait for; nested IEnumerators run as part of it.
		private static void Advance(Coroutine co)
		{
			while (!co.Done)
			{
				IEnumerator top = co.Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					co.Done = true;
					coroutines.Remove(co);
					ReportException(e);
					return;
				}
				if (!more)
				{
					co.Stack.Pop();
					if (co.Stack.Count == 0)
					{
						co.Done = true;
						coroutines.Remove(co);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.Stack.Push(nested);
					continue;
				}
				co.Wait(yielded);
				return;
			}
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		private static void RunDestroys()
		{
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time + 1e-5f)
				{
					destroys.Remove(d);
					Object.Destroy(d.Key);
				}
		}

		// The host loads another scene: every root object not kept by DontDestroyOnLoad is destroyed, with its children.
		public static void UnloadScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.isDestroyed && go.transform.parent == null && !go.keepOnLoad)
					Object.Destroy(go);
		}

		// Forgets every object, invoke and coroutine and resets the clock and input (a fresh player, for tests).
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				go.isDestroyed = true;
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.Reset();
			Camera.main = null;
			Physics.ClearGroundPlanes();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal bool Done;
		private Coroutine waitFor;
		private WWW waitForDownload;
		private int waitFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Stack.Push(routine);
		}

		internal void Wait(object yielded)
		{
			waitFrame = Time.frameCount;
			waitFor = yielded as Coroutine;
			waitForDownload = yielded as WWW;
		}

		// Whatever was yielded, the coroutine goes on in a later frame at the earliest.
		internal bool IsWaiting()
		{
			if (Time.frameCount <= waitFrame)
				return true;
			if (waitFor != null && !waitFor.Done)
				return true;
			return waitForDownload != null && !waitForDownload.isDone;
		}
	}
}
