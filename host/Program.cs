/*
 * Reads commands from stdin after resetting the engine, building the main scene and running one
 * frame. Run sends each line to one of three kinds of action: engine input (tap, click, drag),
 * time (wait, pause), or reflection into live game objects (call, text, event). Target and
 * FindType turn a "Type#N" spec into a type and an object, searching the Game assembly before the
 * engine's own. A failing command prints an error and the loop goes on. Input ends on "quit", end
 * of input or Engine.QuitRequested, and then Engine.Quit runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the main scene, then runs frames from the commands on stdin (README.md lists
// them). End of input is quit.
public static class Program
{
	static readonly Assembly GameAssembly = Assembly.Load("Game");

	public static int Main(string[] args)
	{
		Engine.Reset();
		MainScene.Build();
		Engine.RunFrame();
		string line;
		// QuitRequested is checked before reading, so once it is set no further line is consumed.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			if (line == "quit") break;
			// For reflected calls the TargetInvocationException is unwrapped, so the printed
			// message is the game method's own.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine($"error: {line}: {(e is TargetInvocationException t ? t.InnerException : e).Message}"); }
		}
		Engine.Quit();
		return 0;
	}

	static void Run(string line)
	{
		// A null separator splits on whitespace, and the cap of three keeps spaces in the last
		// word: "text Login.field hello world" gives "text", "Login.field" and "hello world".
		string[] words = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			// Unlike click, tap runs no frame afterwards.
			case "tap": Engine.Click(Screen.width / 2f, Screen.height / 2f); break;
			case "click": Engine.Click(Number(words[1]), Number(words[2])); Engine.RunFrame(); break;
			// drag needs four numbers, so it re-splits the whole line without the three-word cap.
			case "drag": string[] d = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries); Engine.Drag(Number(d[1]), Number(d[2]), Number(d[3]), Number(d[4])); Engine.RunFrame(); break;
			case "wait": Engine.Run(Number(words[1])); break;
			case "pause": Engine.Pause(Number(words[1])); Engine.RunFrame(); break;
			case "call": Call(line.Substring(4).Trim()); Engine.RunFrame(); break;
			case "text": Text(words[1], words.Length > 2 ? words[2] : ""); Engine.RunFrame(); break;
			case "event": Event(words[1], words.Length > 2 ? words[2] : null); Engine.RunFrame(); break;
			case "screen": PrintScreen(); break;
			default: Console.WriteLine($"error: unknown command '{words[0]}'"); break;
		}
	}

	/// <summary>
	/// The invariant culture makes "1.5" parse the same under any system locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// "Type#N" or "Type": the type found by name in the game (then the stand-ins), and the Nth live one
	// (for a type that is not a component: its static Instance, if it has one).
	static (Type type, object target) Target(string spec)
	{
		string[] parts = spec.Split('#');
		Type type = FindType(parts[0]) ?? throw new ArgumentException($"no type '{parts[0]}'");
		// "Enemy#2" gives n = 2 and a bare "Enemy" gives 0. An index past the live count yields a
		// null target.
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
		// For a type that is not a component, n is ignored and the target is the static Instance,
		// or null.
		if (!typeof(Component).IsAssignableFrom(type)) return (type, type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null));
		List<Component> live = Engine.Components(type);
		return (type, n < live.Count ? live[n] : null);
	}

	/// <summary>
	/// The first match wins, by short or full name, with the game assembly searched first.
	/// </summary>
	static Type FindType(string name) =>
		new[] { GameAssembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name || t.FullName == name);

	static void Call(string rest)
	{
		List<string> tokens = Tokens(rest);
		// LastIndexOf keeps namespace dots in the type part: "Game.Shop#1.Buy" gives "Game.Shop#1"
		// and "Buy".
		int dot = tokens[0].LastIndexOf('.');
		(Type type, object target) = Target(tokens[0].Substring(0, dot));
		string method = tokens[0].Substring(dot + 1);
		string[] args = tokens.Skip(1).ToArray();
		// Overloads are tried in reflection order. The first one whose parameters accept the
		// arguments is invoked.
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == method))
		{
			if (!m.IsStatic && target == null) throw new ArgumentException($"no live {tokens[0].Substring(0, dot)}");
			// A press can't reach what isn't shown: an inactive object or a disabled behaviour.
			if (!m.IsStatic && target is Component h && Hidden(h)) { Console.WriteLine("hidden"); return; }
			// While a click block is up (a boss fight, a chest opening), the screens' canvas takes no clicks.
			if (!m.IsStatic && UIScreenManager.ClickBlocked && target is Component c && c.transform.IsChildOf(UIScreenManager.Instance.transform)) { Console.WriteLine("blocked"); return; }
			object[] values = Convert(m.GetParameters(), args);
			// A null means the arguments did not fit this overload, so the next one is tried.
			if (values == null) continue;
			object result = m.Invoke(m.IsStatic ? null : target, values);
			Console.WriteLine(m.ReturnType == typeof(void) ? "ok" : $"-> {result}");
			return;
		}
		// This is reached only when no overload took the arguments.
		throw new ArgumentException($"no public {type.Name}.{method} taking {args.Length} argument(s)");
	}

	static bool Hidden(Component c) => !c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled);

	static object[] Convert(ParameterInfo[] ps, string[] args)
	{
		// Too many arguments, or a required parameter left without one, rejects the overload. For
		// (int a, int b = 3) with one argument, b gets 3.
		if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional)) return null;
		var values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			if (i >= args.Length) { values[i] = ps[i].DefaultValue; continue; }
			// A parameter of type int? is parsed as int.
			Type t = Nullable.GetUnderlyingType(ps[i].ParameterType) ?? ps[i].ParameterType;
			try
			{
				// Enum names match ignoring case. Any parse failure returns null, which Call reads
				// as a mismatch.
				values[i] = t == typeof(string) ? args[i]
					: t.IsEnum ? Enum.Parse(t, args[i], true)
					: System.Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
			}
			catch (Exception) { return null; }
		}
		return values;
	}

	// Words, or "quoted words".
	static List<string> Tokens(string s)
	{
		var tokens = new List<string>();
		for (int i = 0; i < s.Length; i++)
		{
			if (char.IsWhiteSpace(s[i])) continue;
			// A quoted token runs to the next quote, or to the end if unclosed. A bare token ends
			// at a space or tab.
			int end = s[i] == '"' ? s.IndexOf('"', i + 1) : s.IndexOfAny(new[] { ' ', '\t' }, i);
			if (end < 0) end = s.Length;
			tokens.Add(s[i] == '"' ? s.Substring(i + 1, end - i - 1) : s.Substring(i, end - i));
			// After this, the loop's i++ steps past the closing quote or separator.
			i = end;
		}
		return tokens;
	}

	// An animation event: the playing clip sends that message (with a number or word) to the component's object.
	static void Event(string spec, string arg)
	{
		int dot = spec.LastIndexOf('.');
		Component target = Target(spec.Substring(0, dot)).target as Component ?? throw new ArgumentException($"no live {spec.Substring(0, dot)}");
		// The argument is tried as int, then float, then kept as a string: "3" becomes int 3,
		// "2.5" becomes a float, and "hit" stays a string. With no argument, null is sent.
		object value = arg == null ? null : int.TryParse(arg, out int i) ? i : float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : (object)arg;
		target.SendMessage(spec.Substring(dot + 1), value);
		Console.WriteLine("ok");
	}

	// Types TEXT into the input field held by that component's field.
	static void Text(string spec, string text)
	{
		int dot = spec.LastIndexOf('.');
		(Type type, object target) = Target(spec.Substring(0, dot));
		string name = spec.Substring(dot + 1);
		if (target == null) throw new ArgumentException($"no live {spec.Substring(0, dot)}");
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		// A field is looked up first, then a property, public or not.
		object field = type.GetField(name, flags)?.GetValue(target) ?? type.GetProperty(name, flags)?.GetValue(target)
			?? throw new ArgumentException($"no field {type.Name}.{name}");
		// Any object with a "text" property is accepted.
		PropertyInfo textProperty = field.GetType().GetProperty("text") ?? throw new ArgumentException($"{type.Name}.{name} has no text");
		textProperty.SetValue(field, text);
		Console.WriteLine("ok");
	}

	static void PrintScreen()
	{
		Console.WriteLine($"== screen {Screen.width}x{Screen.height}, frame {Time.frameCount}, t={Time.time:F2}s ==");
		Console.WriteLine("-- IMGUI (back to front) --");
		foreach (GuiDraw d in Engine.LastFrameDraws) Console.WriteLine("  " + d);

		Console.WriteLine("-- uGUI --");
		foreach (Component c in Engine.Components(typeof(Component)))
		{
			if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
			// Buttons from any assembly are listed. Text is listed only for engine-assembly
			// components that have a string text property.
			if (c is Button button) Console.WriteLine($"  button {Engine.PathOf(c.gameObject)}{(button.interactable ? "" : " (not interactable)")}");
			else if (c.GetType().Assembly == typeof(Engine).Assembly && c.GetType().GetProperty("text", typeof(string)) is PropertyInfo p)
				Console.WriteLine($"  text {Engine.PathOf(c.gameObject)} ({c.GetType().Name}): \"{p.GetValue(c)}\"");
		}

		Console.WriteLine("-- components --");
		// The index is the component's position among live components of its exact type, matching
		// the "Type#N" form used by call, text and event.
		foreach (Component c in Engine.Components(typeof(Component)).Where(c => c.GetType().Assembly == GameAssembly))
			Console.WriteLine($"  {c.GetType().Name}#{Engine.Components(c.GetType()).IndexOf(c)} {Engine.PathOf(c.gameObject)}{(Hidden(c) ? " (hidden)" : "")}");
	}
}
