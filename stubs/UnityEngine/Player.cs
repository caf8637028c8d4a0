// The host's side of the Unity stand-in: plays the frames of the objects that the start built, and hands them
// taps, clicks, typed text and keys read as commands from the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public int frame;
		}

		const string Usage = "commands: tap NAME, click X Y, type TEXT, key Escape, look";

		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> destroying = new List<Object>();
		internal static readonly List<string> drawn = new List<string>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static (float x, float y)? click;
		internal static string typed;
		static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static readonly List<GameObject> taps = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static int frame;

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool Quit { get; internal set; }

		public static void Tap(GameObject target) => taps.Add(target);

		/// <summary>
		/// A click at a screen point, in pixels from the top-left, for the next frame's GUI.
		/// </summary>
		public static void Click(float x, float y) => click = (x, y);

		public static void Type(string text) => typed = text;

		public static void Key(KeyCode key) => keysPressed.Add(key);

		public static void Frame()
		{
			frame++;
			keysDown = keysPressed;
			keysPressed = new HashSet<KeyCode>();
			foreach (MonoBehaviour behaviour in Behaviours(false).Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (GameObject target in taps.Where(t => t.activeSelf))
			{
				foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
				{
					behaviour.Call("OnMouseDown");
					behaviour.Call("OnMouseUp");
				}
			}
			taps.Clear();
			Behaviours(true).ForEach(b => b.Call("Update"));
			Resume(r => r.wait is WWW www ? www.isDone : r.wait is not WaitForEndOfFrame && r.frame < frame);
			drawn.Clear();
			Behaviours(true).ForEach(b => b.Call("OnGUI"));
			click = null;
			typed = null;
			Resume(r => r.wait is WaitForEndOfFrame);
			foreach (Object obj in destroying)
			{
				Remove(obj);
			}
			destroying.Clear();
		}

		static List<MonoBehaviour> Behaviours(bool started) => Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started || !started).ToList();

		static void Remove(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				Objects.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>
		/// Runs the routine at once up to its first yield.
		/// </summary>
		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

		internal static void StopRoutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

		static void Step(Routine routine)
		{
			routines.Remove(routine);
			if (routine.owner != null && routine.body.MoveNext())
			{
				routine.wait = routine.body.Current;
				routine.frame = frame;
				routines.Add(routine);
			}
		}

		static void Resume(Func<Routine, bool> ready) => routines.Where(ready).ToList().ForEach(Step);

		/// <summary>
		/// Destroys the whole scene, for a new start.
		/// </summary>
		public static void Clear()
		{
			Objects.ToList().ForEach(Remove);
			routines.Clear();
			destroying.Clear();
			drawn.Clear();
			taps.Clear();
			keysPressed.Clear();
			click = null;
			typed = null;
			Quit = false;
		}

		/// <summary>
		/// What the GUI drew in the last frame, then every active GameObject with its position and colour.
		/// </summary>
		public static string Look()
		{
			IEnumerable<string> sprites = Objects.Where(o => o.activeSelf).Select(o => $"{o.name} {o.transform.position} {o.GetComponent<SpriteRenderer>()?.color}");
			return string.Join("\n", drawn.Concat(sprites).Select(line => line.TrimEnd()));
		}

		public static void Do(string command)
		{
			string[] words = command.Split(' ', 2);
			string argument = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
			case "tap":
				GameObject target = Objects.FirstOrDefault(o => o.activeSelf && o.name == argument && o.components.OfType<MonoBehaviour>().Any(b => b.Has("OnMouseDown") || b.Has("OnMouseUp")));
				if (target == null)
				{
					Console.WriteLine("nothing to tap is named " + argument);
				}
				else
				{
					Tap(target);
				}
				break;
			case "click":
				float[] point = argument.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
				Click(point[0], point[1]);
				break;
			case "type":
				Type(argument);
				break;
			case "key":
				Key(Enum.Parse<KeyCode>(argument));
				break;
			case "look":
				Console.WriteLine(Look());
				break;
			default:
				Console.WriteLine(Usage);
				break;
			}
		}

		/// <summary>
		/// Plays a second, then reads a command a line, each but look followed by a second of frames, until
		/// the input ends or the game quits.
		/// </summary>
		public static void Run(TextReader input)
		{
			Play();
			string line;
			while (!Quit && (line = input.ReadLine()) != null)
			{
				try
				{
					Do(line.Trim());
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
				{
					Console.WriteLine(Usage);
				}
				if (line.Trim() != "look")
				{
					Play();
				}
			}
		}

		static void Play()
		{
			for (int i = 0; i < 60 && !Quit; i++)
			{
				Frame();
				Thread.Sleep(1000 / 60);
			}
		}
	}
}
