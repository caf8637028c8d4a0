// A plain stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// and its start call. There is no renderer: Player (Player.cs) plays the frames and hands them taps, clicks,
// typed text and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using BigGustave;
using static System.FormattableString;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		/// <summary>
		/// Copies a GameObject with its components and their field values, at the root.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.SetActive(source.activeSelf);
			clone.transform.position = position;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				Component copy = (Component)component.MemberwiseClone();
				copy.gameObject = clone;
				if (copy is MonoBehaviour behaviour)
				{
					behaviour.started = false;
				}
				clone.components.Add(copy);
			}
			return clone;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Player.destroying.Add(obj);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = a is null || a.destroyed;
			bool bIsNull = b is null || b.destroyed;
			return aIsNull || bIsNull ? aIsNull == bIsNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o && this == o;

		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Player.Objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	/// <summary>
	/// position is in world terms; a child keeps its offset from its parent when the parent moves.
	/// </summary>
	public class Transform : Component
	{
		Vector3 localPosition;
		Transform parentTransform;

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				parentTransform = value;
				position = worldPosition;
			}
		}
	}

	public class MonoBehaviour : Component
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal bool started;

		internal bool Has(string method) => GetType().GetMethod(method, AnyInstance) != null;

		/// <summary>
		/// Calls the script's message, if it has one. As in Unity, an exception is logged and the frame goes on.
		/// </summary>
		internal void Call(string method)
		{
			try
			{
				GetType().GetMethod(method, AnyInstance)?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, AnyInstance).Invoke(this, null));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Player.StartRoutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Player.StopRoutines(this);
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	/// <summary>
	/// An orthographic camera looking down z from its position.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main => Player.Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 centre = transform.position;
			return new Vector3(
				centre.x + (position.x * 2 / Screen.width - 1) * orthographicSize * Screen.width / Screen.height,
				centre.y + (position.y * 2 / Screen.height - 1) * orthographicSize,
				centre.z + position.z);
		}
	}

	public static class Screen
	{
		public static int width => 800;

		public static int height => 480;
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString() => Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public Color(float r, float g, float b) : this(r, g, b, 1)
		{
		}

		public override string ToString() => Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public record struct Rect(float x, float y, float width, float height)
	{
		internal bool Contains(float pointX, float pointY) => pointX >= x && pointX < x + width && pointY >= y && pointY < y + height;

		public override string ToString() => Invariant($"({x}, {y}, {width}, {height})");
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		/// <summary>
		/// True during the one frame after the key was pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => Player.keysDown.Contains(key);
	}

	public static class Application
	{
		/// <summary>
		/// The player stops after this frame.
		/// </summary>
		public static void Quit() => Player.Quit = true;
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public struct RaycastHit2D
	{
	}

	public class GUIStyle
	{
	}

	/// <summary>
	/// Rects are in screen pixels from the top-left. Each call records what it drew, for Player.Look.
	/// </summary>
	public static class GUI
	{
		static void Draw(string kind, Rect position, string content)
		{
			Player.drawn.Add($"{kind} {position} {content.Replace("\n", "\\n")}");
		}

		public static void Box(Rect position, string text) => Draw("Box", position, text);

		public static void Label(Rect position, string text) => Draw("Label", position, text);

		public static void DrawTexture(Rect position, Texture2D image) => Draw("DrawTexture", position, image.GetPixel(0, 0).ToString());

		/// <summary>
		/// A click is consumed by the first button drawn in the frame whose rect holds it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style = null)
		{
			Draw("Button", position, text);
			if (Player.click is var (x, y) && position.Contains(x, y))
			{
				Player.click = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the text typed in this frame, if any, in place of its content.
		/// </summary>
		public static string TextField(Rect position, string text)
		{
			text = Player.typed ?? text;
			Player.typed = null;
			Draw("TextField", position, text);
			return text;
		}
	}

	public class Texture2D : Object
	{
		readonly int width;
		readonly int height;
		readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) => pixels[y * width + x];

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		/// <summary>
		/// With no renderer, the screen is one plain colour: a blank placeholder.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, new Color(0.5f, 0.5f, 0.5f));
				}
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = GetPixel(x, y);
					// Texture rows count from the bottom, PNG rows from the top.
					png.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, height - 1 - y);
				}
			}
			return png.Save();
		}

		static byte ToByte(float channel) => (byte)MathF.Round(Math.Clamp(channel, 0, 1) * 255);
	}

	/// <summary>
	/// Kept in a file in the working directory, so that values survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		const string Path = "PlayerPrefs.json";

		static Dictionary<string, string> Load() => File.Exists(Path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path)) : new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue) => Load().TryGetValue(key, out string value) ? value : defaultValue;

		public static int GetInt(string key, int defaultValue) => Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Load();
			if (!prefs.TryGetValue(key, out string old) || old != value)
			{
				prefs[key] = value;
				File.WriteAllText(Path, JsonSerializer.Serialize(prefs));
			}
		}

		public static void SetInt(string key, int value) => SetString(key, value.ToString());
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	/// <summary>
	/// Posts the form, url-encoded; a coroutine that yields it resumes once the answer came. The WWW_SERVER
	/// environment variable (address:port), where set, points every request at that server; the certificate of
	/// an https server must still be trusted and name the URL's host.
	/// </summary>
	public class WWW
	{
		static readonly string server = Environment.GetEnvironmentVariable("WWW_SERVER");
		static readonly HttpClient client = server == null ? new HttpClient() : new HttpClient(new SocketsHttpHandler
		{
			UseProxy = false,
			ConnectCallback = async (context, token) =>
			{
				Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
				await socket.ConnectAsync(IPEndPoint.Parse(server), token);
				return new NetworkStream(socket, true);
			}
		});

		internal volatile bool isDone;

		public string error { get; private set; }

		public WWW(string url, WWWForm form)
		{
			Send(url, form);
		}

		async void Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (!response.IsSuccessStatusCode)
				{
					error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}
	}
}
