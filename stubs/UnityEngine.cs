// A plain stand-in for the Unity engine, which can't be had on these machines; not a defect.
// It holds only the members that the scripts in src/ call, written from those calls. It renders and
// plays nothing: it records what was drawn and played, and Engine.cs beside it runs the frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Clones the original's game object, each component a copy with its public fields, places
		/// the clone in the running scene and returns the clone of what was passed.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.renderer.material = source.renderer.material;
			Object result = clone;
			foreach (Component component in source.components)
			{
				Component copy = clone.Add((Component)Activator.CreateInstance(component.GetType()));
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					field.SetValue(copy, field.GetValue(component));
				}
				if (component == original)
				{
					result = copy;
				}
			}
			Engine.Add(clone);
			return (T)result;
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform = new Transform();
		public readonly Renderer renderer = new Renderer();
		public readonly AudioSource audio = new AudioSource();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		internal Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
	}

	/// <summary>
	/// Its Start, Update, OnGUI, OnMouseOver and OnMouseExit are found by name, as Engine calls them.
	/// </summary>
	public class MonoBehaviour : Component
	{
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	public class Renderer
	{
		public Material material;
	}

	public class AudioSource
	{
		/// <summary>
		/// Every clip played, in order; the host reads it in place of hearing it.
		/// </summary>
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip, float volume = 1f)
		{
			played.Add(clip);
		}
	}

	/// <summary>
	/// A named blank: there is nothing to draw with.
	/// </summary>
	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// A named blank: there is nothing to play.
	/// </summary>
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class GUISkin : Object
	{
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static readonly Quaternion identity = new Quaternion { w = 1f };

		/// <summary>
		/// The rotation by these angles in degrees: about z first, then x, then y.
		/// </summary>
		public static Quaternion Euler(Vector3 degrees)
		{
			return About(0f, 1f, 0f, degrees.y) * About(1f, 0f, 0f, degrees.x) * About(0f, 0f, 1f, degrees.z);
		}

		/// <summary>
		/// The rotation by that many degrees about the unit axis (x, y, z).
		/// </summary>
		static Quaternion About(float x, float y, float z, float degrees)
		{
			double half = degrees * Math.PI / 360.0;
			float sine = (float)Math.Sin(half);
			return new Quaternion { x = x * sine, y = y * sine, z = z * sine, w = (float)Math.Cos(half) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion
			{
				w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
				x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			};
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>
		/// A whole number from min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}
	}

	public static class GUI
	{
		public static GUISkin skin;

		public static void Box(Rect position, string text)
		{
			Engine.drawn.Add(text);
		}

		/// <summary>
		/// Drawn as "[caption]"; true in the frame that its caption is clicked.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			Engine.drawn.Add("[" + text + "]");
			return text == Engine.clickedCaption;
		}
	}

	public static class Screen
	{
		public static int width => 1024;
	}

	public static class Input
	{
		/// <summary>
		/// True in the frame of a click of that button; 0 is the left one, the only one the host has.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Engine.leftButtonDown;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;

		/// <summary>
		/// The scene is swapped at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.requestedLevel = index;
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(Engine.IndexOf(name));
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
