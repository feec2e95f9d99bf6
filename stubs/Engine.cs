// Part of the plain stand-in for the Unity engine (see UnityEngine.cs): the frame loop that runs the
// scripts, and the few calls by which a host registers scenes and feeds in the mouse and the buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Game time that each frame adds, in seconds.
		/// </summary>
		public const float step = 0.125f;

		static float time;

		/// <summary>
		/// The running scene's objects: what the scene held when it loaded and what Instantiate made since.
		/// </summary>
		public static readonly List<GameObject> objects = new List<GameObject>();

		/// <summary>
		/// What the last frame's OnGUI drew: each box's text, each button as "[caption]".
		/// </summary>
		public static readonly List<string> drawn = new List<string>();

		internal static string clickedCaption;
		internal static bool leftButtonDown;
		internal static int requestedLevel = -1;

		static (string name, Func<GameObject[]> build)[] scenes = { };
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<(IEnumerator routine, float resumeAt)> waiting = new List<(IEnumerator, float)>();
		static GameObject mouseOn;
		static GameObject mouseWasOn;

		/// <summary>
		/// The scenes in build-settings order; each builds the objects that its scene holds.
		/// </summary>
		public static void SetScenes(params (string name, Func<GameObject[]> build)[] list)
		{
			scenes = list;
		}

		internal static int IndexOf(string name)
		{
			return Array.FindIndex(scenes, scene => scene.name == name);
		}

		/// <summary>
		/// Drops the running scene's objects and coroutines and builds the named one; statics stay.
		/// </summary>
		public static void Load(string name)
		{
			Load(IndexOf(name));
		}

		static void Load(int index)
		{
			objects.Clear();
			started.Clear();
			waiting.Clear();
			mouseOn = mouseWasOn = null;
			Application.loadedLevel = index;
			objects.AddRange(scenes[index].build());
		}

		internal static void Add(GameObject gameObject)
		{
			objects.Add(gameObject);
		}

		/// <summary>
		/// Puts the mouse over that object (null: over nothing).
		/// </summary>
		public static void MoveMouse(GameObject target)
		{
			mouseOn = target;
		}

		/// <summary>
		/// The left button goes down in the next frame.
		/// </summary>
		public static void PressLeftButton()
		{
			leftButtonDown = true;
		}

		/// <summary>
		/// The button with that caption is clicked in the next frame.
		/// </summary>
		public static void Click(string caption)
		{
			clickedCaption = caption;
		}

		public static void Frame()
		{
			time += step;
			// By index, so that what a Start instantiates is started in this frame too.
			for (int i = 0; i < objects.Count; i++)
			{
				foreach (MonoBehaviour behaviour in Behaviours(new[] { objects[i] }))
				{
					if (started.Add(behaviour))
					{
						Call(behaviour, "Start");
					}
				}
			}
			if (mouseWasOn != null && mouseWasOn != mouseOn)
			{
				Send(new[] { mouseWasOn }, "OnMouseExit");
			}
			mouseWasOn = mouseOn;
			if (mouseOn != null)
			{
				Send(new[] { mouseOn }, "OnMouseOver");
			}
			Send(objects, "Update");
			foreach (var entry in waiting.ToArray())
			{
				if (entry.resumeAt <= time)
				{
					waiting.Remove(entry);
					Resume(entry.routine);
				}
			}
			drawn.Clear();
			Send(objects, "OnGUI");
			clickedCaption = null;
			leftButtonDown = false;
			if (requestedLevel >= 0)
			{
				Load(requestedLevel);
				requestedLevel = -1;
			}
		}

		/// <summary>
		/// A snapshot, so that what the calls instantiate waits for the next frame.
		/// </summary>
		static MonoBehaviour[] Behaviours(IEnumerable<GameObject> owners)
		{
			return owners.SelectMany(owner => owner.components).OfType<MonoBehaviour>().ToArray();
		}

		/// <summary>
		/// Calls the method of that name on each started behaviour of the owners that has one.
		/// </summary>
		static void Send(IEnumerable<GameObject> owners, string method)
		{
			foreach (MonoBehaviour behaviour in Behaviours(owners))
			{
				if (started.Contains(behaviour))
				{
					Call(behaviour, method);
				}
			}
		}

		/// <summary>
		/// A method that returns IEnumerator runs as a coroutine: up to its first yield now.
		/// </summary>
		static void Call(MonoBehaviour behaviour, string name)
		{
			MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
			if (method != null && method.Invoke(behaviour, null) is IEnumerator routine)
			{
				Resume(routine);
			}
		}

		static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
			}
		}
	}
}
