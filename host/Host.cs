// The start: a short console program doing Unity's part. It builds a scene in code, calls its
// scripts' Awake, OnEnable, Start and Update, passes typed clicks, keys and text on, and prints
// what is on screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
	// the scene's main script, whose public methods `call` reaches
	public MonoBehaviour main;
	// the samples scene shows positions and sizes too
	public bool showPositions;
	public bool quit;

	/// <summary>
	/// Because this clears GameObject.roots, both scene builders make their Host before any object.
	/// </summary>
	public Host()
	{
		GameObject.roots.Clear();
		// Setting quit ends Main's loop after the current frame.
		Application.quitting += () => quit = true;
	}

	public static void Main(string[] args)
	{
		Host host = args.Length > 0 && args[0] == "samples" ? SamplesScene.Build() : GameScene.Build();
		Console.Write(host.Start());
		string line;
		// Reads until quit is set or input ends; each line is one frame, and its output is written
		// at once.
		while (!host.quit && (line = Console.ReadLine()) != null)
		{
			// A failing frame is printed and the loop goes on; errors thrown inside methods
			// reached by reflection arrive wrapped, so the inner exception is shown.
			try
			{
				Console.Write(host.Frame(line));
			}
			catch (Exception e)
			{
				Console.WriteLine((e.InnerException ?? e).ToString());
			}
		}
	}

	// the serializer's part, then Awake, OnEnable and Start on every active MonoBehaviour
	public string Start()
	{
		// Walks every object, hidden ones too, and fills each null public string, array or list
		// field with an empty one, as a scene's serializer would; other null fields stay null.
		foreach (GameObject g in Objects(true).Select(e => e.Key))
			foreach (MonoBehaviour behaviour in g.GetComponents<MonoBehaviour>())
				foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (field.GetValue(behaviour) == null)
					{
						Type type = field.FieldType;
						if (type == typeof(string))
							field.SetValue(behaviour, "");
						else if (type.IsArray)
							field.SetValue(behaviour, Array.CreateInstance(type.GetElementType(), 0));
						else if (typeof(IList).IsAssignableFrom(type))
							field.SetValue(behaviour, Activator.CreateInstance(type));
					}
		// All active objects get Awake before any gets OnEnable, then Start; the active set is
		// walked again for each message.
		foreach (string message in new[] { "Awake", "OnEnable", "Start" })
			foreach (GameObject g in Active())
				g.SendMessage(message);
		return Print();
	}

	// one typed line is one frame
	public string Frame(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : "";
		// Cleared each frame, so typed text or a key counts for one frame's Update only.
		Input.inputString = "";
		Input.keyDown = KeyCode.None;
		switch (words[0])
		{
			case "click":
			case "hover":
				string[] target = rest.Split(' ');
				// An optional index picks among active objects of that name in walk order, so
				// "click OvermapPrefab 2" takes the third; a non-number throws, which Main prints.
				GameObject found = Active().Where(g => g.name == target[0]).ElementAtOrDefault(target.Length > 1 ? int.Parse(target[1]) : 0);
				if (found == null)
					return "no active " + rest + "\n";
				if (words[0] == "click")
					foreach (IPointerClickHandler handler in found.GetComponents<IPointerClickHandler>())
						handler.OnPointerClick(new PointerEventData());
				else
					foreach (IPointerEnterHandler handler in found.GetComponents<IPointerEnterHandler>())
						handler.OnPointerEnter(new PointerEventData());
				break;
			case "type":
				Input.inputString = rest;
				// The text goes to Input.inputString and is also appended to the first active
				// InputField in walk order, if there is one.
				InputField field = Active().Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
				if (field != null)
					field.text += rest;
				break;
			case "key":
				// Matched case-insensitively, so "key return" gives Return; an unknown name
				// throws.
				Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
				break;
			case "call":
				Call(rest);
				break;
			default:
				// An unknown command returns this help and runs no Update.
				return "type: click NAME [N], hover NAME [N], type TEXT, key KEY or call METHOD [ARG]\n";
		}
		// Active() walks a list made now, so objects created during Update get no Update until the
		// next frame.
		foreach (GameObject g in Active())
			g.SendMessage("Update");
		return Print();
	}

	// calls a public method of the main script with one argument, as a scene's button binding does;
	// a further parameter gets the main script's first field of its type
	public void Call(string command)
	{
		string[] words = command.Split(new[] { ' ' }, 2);
		MethodInfo method = main == null ? null : main.GetType().GetMethod(words[0]);
		if (method == null)
		{
			Console.WriteLine("no method " + words[0]);
			return;
		}
		// The first parameter takes the rest of the command, split into words for string[] or
		// converted otherwise, so "SelectSlot 1" passes 1 to an int. Every other parameter, or the
		// first when no argument is given, takes main's first public field of a fitting type, and
		// First throws when there is none.
		method.Invoke(main, method.GetParameters().Select((p, i) => i == 0 && words.Length > 1
			? (p.ParameterType == typeof(string[]) ? words[1].Split(' ') : Convert.ChangeType(words[1], p.ParameterType))
			: main.GetType().GetFields().First(f => p.ParameterType.IsAssignableFrom(f.FieldType)).GetValue(main)).ToArray());
	}

	// the scene's objects in order with their depth: the active ones, or all
	List<KeyValuePair<GameObject, int>> Objects(bool all)
	{
		List<KeyValuePair<GameObject, int>> found = new List<KeyValuePair<GameObject, int>>();
		// A copy of the roots, so objects made while walking do not break the loop.
		foreach (GameObject root in GameObject.roots.ToList())
			Walk(root, 0, all, found);
		return found;
	}

	IEnumerable<GameObject> Active()
	{
		return Objects(false).Select(e => e.Key);
	}

	void Walk(GameObject g, int depth, bool all, List<KeyValuePair<GameObject, int>> found)
	{
		// An inactive object hides its whole subtree unless all are asked for.
		if (!all && !g.activeSelf)
			return;
		found.Add(new KeyValuePair<GameObject, int>(g, depth));
		foreach (Transform child in g.transform)
			Walk(child.gameObject, depth + 1, all, found);
	}

	public string Print()
	{
		StringBuilder screen = new StringBuilder("----\n");
		foreach (KeyValuePair<GameObject, int> entry in Objects(false))
		{
			GameObject g = entry.Key;
			// Two spaces of indent per level of depth.
			screen.Append(' ', entry.Value * 2).Append(g.name);
			foreach (Component c in g.GetComponents<Component>())
				screen.Append(Describe(c));
			if (showPositions)
				screen.Append(" at ").Append(g.transform.position).Append(" size ").Append(g.transform is RectTransform rect ? rect.sizeDelta : g.transform.localScale);
			screen.Append('\n');
		}
		return screen.ToString();
	}

	static string Describe(Component c)
	{
		switch (c)
		{
			case SuperTextMesh text:
				// Only the part read so far shows, up to latestNumber: "Once upon" read to index 3
				// prints "Once", and -1 gives an empty string. Newlines are escaped to keep one
				// line per object.
				return " \"" + text.hyphenedText.Substring(0, text.latestNumber + 1).Replace("\n", "\\n") + "\"" + Colour(text.color);
			case Button button:
				return button.interactable ? "" : " [off]";
			case Image image:
				return (image.sprite == null ? "" : " sprite " + image.sprite.name) + Colour(image.color);
			case SpriteRenderer sprite:
				return Colour(sprite.color);
			case InputField field:
				return " [" + field.text + "]";
			case AudioSource audio:
				AudioClip shot = audio.oneShot;
				// Cleared once shown, so a one-shot sound appears in a single Print only.
				audio.oneShot = null;
				string volume = " volume " + audio.volume.ToString("0.##", CultureInfo.InvariantCulture);
				return (audio.isPlaying ? " playing " + audio.clip.name + volume : "") + (shot == null ? "" : " one shot " + shot.name + volume);
			default:
				return "";
		}
	}

	static string Colour(Color color)
	{
		// White, the default, is left out.
		return color.Equals(Color.white) ? "" : " " + color;
	}
}
