using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity's part: builds one level, then runs the engine stand-in's steps as the commands on standard input ask.
/// </summary>
public static class Program {
	/// <summary>
	/// The first argument picks the level; "plane" takes an optional level number, 1 when left out,
	/// and anything else prints the usage.
	/// </summary>
	public static void Main(string[] args) {
		if (args.Length > 0 && args[0] == "bus") Scene.BuildBus();
		else if (args.Length > 0 && args[0] == "plane") Scene.BuildPlane(args.Length > 1 ? int.Parse(args[1]) : 1);
		else {
			Console.WriteLine("usage: bus | plane [level]");
			return;
		}
		// The level's first frame, as when Unity starts a scene.
		EngineHost.Step();
		string line;
		// Commands run until input ends. Any failure, such as a missing word or a bad number,
		// prints its message and the loop goes on.
		while ((line = Console.ReadLine()) != null) {
			try {
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}

	static void Run(string[] words) {
		if (words.Length == 0) return;
		switch (words[0]) {
			case "hold":
				// Enum.Parse throws on a key name outside KeyCode. The key is released after the
				// given seconds.
				KeyCode key = Enum.Parse<KeyCode>(words[1]);
				EngineHost.SetKey(key, true);
				EngineHost.Run(Number(words[2]));
				EngineHost.SetKey(key, false);
				break;
			case "wait":
				EngineHost.Run(Number(words[1]));
				break;
			case "send":
				Send(Get(words[1]), words[2], words.Length > 3 ? words[3] : null);
				break;
			case "move":
				Get(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
				break;
			case "show":
				Show(words.Skip(1));
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
	static GameObject Get(string name) => EngineHost.Find(name) ?? throw new ArgumentException("unknown object " + name);

	// The host's contacts: OnTrigger… gets the other object's collider, OnCollision… a Collision at its position.
	static void Send(GameObject to, string message, string arg) {
		object value = null;
		// A number is tried first, so an object whose name parses as a number can't be passed as
		// the argument.
		if (arg != null && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) value = number;
		else if (arg != null) {
			GameObject other = Get(arg);
			value = message.StartsWith("OnTrigger") ? other.collider
				: message.StartsWith("OnCollision") ? new Collision(other, other.transform.position) : other;
		}
		to.SendMessage(message, value);
	}

	static void Show(IEnumerable<string> names) {
		Console.WriteLine("state " + Singleton<GameManager>.Instance.stateManager.GetCurrentState().name);
		foreach (string name in names) {
			GameObject go = Get(name);
			Console.WriteLine($"{name} at {go.transform.position} turned {go.transform.eulerAngles}");
			foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform))) {
				IEnumerable<string> fields = c.GetType().GetFields().Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType))
					.Select(f => f.Name + "=" + Format(f.GetValue(c)));
				// Only parameterless Get… and Is… methods that return primitives, minus those
				// first declared on object, such as GetHashCode.
				IEnumerable<string> calls = c.GetType().GetMethods()
					.Where(m => (m.Name.StartsWith("Get") || m.Name.StartsWith("Is")) && m.ReturnType.IsPrimitive && m.GetParameters().Length == 0
						&& m.GetBaseDefinition().DeclaringType != typeof(object))
					.Select(m => m.Name + "()=" + Format(m.Invoke(c, null)));
				Console.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", fields.Concat(calls)));
			}
		}
	}

	/// <summary>
	/// Floats keep at most two decimals. Strings are kept out of the list case so they don't print
	/// as characters.
	/// </summary>
	static string Format(object value) => value switch {
		Component c => c.gameObject.name,
		UnityEngine.Object o => o.name,
		float f => f.ToString("0.##", CultureInfo.InvariantCulture),
		LayerMask mask => "" + mask.value,
		IEnumerable list and not string => "[" + string.Join(",", list.Cast<object>().Select(Format)) + "]",
		_ => "" + value
	};
}
