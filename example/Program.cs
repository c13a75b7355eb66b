// The host: loads the Title scene, runs frames about 30 times a second, and delivers each stdin line as a touch.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Fixed frame time, about 33.3 ms; every Engine.Frame call gets it, and the loop also uses it
	/// to pace frames against the wall clock.
	/// </summary>
	const float Step = 1f / 30;
	/// <summary>
	/// Lets FieldValue reach private and static fields as well as public instance ones.
	/// </summary>
	const BindingFlags AnyField = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>
	/// "Type.field = text": at most one space after '=' is consumed, so "A.b =  x" sets the text to
	/// " x" with one leading space kept.
	/// </summary>
	static readonly Regex SetText = new Regex(@"^([\w.]+)\.(\w+)\s*=\s?(.*)$");
	static readonly Regex TapItem = new Regex(@"^([\w.]+)\.(\w+)\[(\d+)\](?:/(.+))?$");
	/// <summary>
	/// The type part may contain dots, and the last dotted word is the method: "Ns.Type.run 5"
	/// gives type "Ns.Type", method "run", argument "5".
	/// </summary>
	static readonly Regex Call = new Regex(@"^([\w.]+)\.(\w+)(?:\s+(.*))?$");

	public static int Main(string[] args)
	{
		string host = "127.0.0.1";
		int port = 35000;
		if (args.Length > 0)
		{
			// "host:port": ":9000" keeps the default host and changes only the port; a non-numeric
			// port makes int.Parse throw before anything is loaded.
			string[] hp = args[0].Split(':');
			if (hp[0].Length > 0) host = hp[0];
			if (hp.Length > 1) port = int.Parse(hp[1]);
		}
		Net.IP_LOGIN = host;
		Net.PORT_LOGIN = port;

		// What the service config and the phone's carrier would set: the ad ids (comma-separated,
		// the third the AdMob id; set means ads on) and the carrier.
		string ads = Environment.GetEnvironmentVariable("GAME_AD_IDS");
		if (!string.IsNullOrEmpty(ads))
		{
			Constant.CONFIG_AD = new ArrayList(ads.Split(','));
			Constant.CONFIG_SHOW_AD = true;
		}
		// Any other value, including an unset variable, turns the flag off.
		Constant.CARRRIER_IS_TH = Environment.GetEnvironmentVariable("GAME_CARRIER") == "TH";

		Object title = Resources.Load("Title");
		if (title == null)
		{
			Console.WriteLine("? no Resources/Title.json");
			return 1;
		}
		Object.Instantiate(title);

		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool inputEnded = false;
		// Stdin is read on its own thread so a blocking ReadLine never stalls frames; as a
		// background thread it does not keep the process alive once Main returns.
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				lines.Enqueue(line);
			// Set only after the last line is queued, so the loop below stops only once every line
			// has been delivered.
			inputEnded = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		long frames = 0;
		while (true)
		{
			KeyCode[] keys = new KeyCode[0];
			string line;
			// At most one line per frame: three queued lines reach the game over three frames.
			if (lines.TryDequeue(out line))
				keys = Deliver(line.Trim());
			else if (inputEnded && lines.IsEmpty)
				break;

			if (!Engine.Frame(Step, keys))
				break;

			frames++;
			// Paces against an absolute schedule: frame n should end at n*33.3 ms. After 30 frames
			// the target is 1000 ms, so at 990 ms elapsed it sleeps 10 ms; a late frame does not
			// sleep, so the loop catches up instead of drifting.
			long wait = (long)(frames * Step * 1000) - clock.ElapsedMilliseconds;
			if (wait > 0)
				Thread.Sleep((int)wait);
		}
		return 0;
	}

	// Delivers one line; returns the keys to press in the coming frame.
	public static KeyCode[] Deliver(string line)
	{
		// Blank lines and lines starting with '#' press nothing and print nothing.
		if (line.Length == 0 || line.StartsWith("#"))
			return new KeyCode[0];
		try
		{
			// "key Space" presses that KeyCode next frame; an unknown name falls through to the
			// "?" reply.
			if (line.StartsWith("key "))
			{
				KeyCode key;
				if (Enum.TryParse(line.Substring(4).Trim(), out key))
					return new KeyCode[] { key };
			}
			else
			{
				// SetText is tried before Call because "A.b = x" also matches Call, as method b
				// with argument "= x". Each helper returns false when the field or method does not
				// fit, so a line can still fall through to the next pattern.
				Match m;
				if ((m = TapItem.Match(line)).Success && TapListItem(m))
					return new KeyCode[0];
				if ((m = SetText.Match(line)).Success && TypeText(m))
					return new KeyCode[0];
				if ((m = Call.Match(line)).Success && CallMethod(m))
					return new KeyCode[0];
			}
		}
		catch (Exception e)
		{
			// Methods run through reflection throw wrapped exceptions, so the inner one is
			// reported: one "!" line on stdout, the full trace on stderr.
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine("! " + line + ": " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
			return new KeyCode[0];
		}
		Console.WriteLine("? " + line);
		return new KeyCode[0];
	}

	// Type.field[i] or Type.field[i]/child: a tap on item i of that UIScrollList (or on its child control).
	static bool TapListItem(Match m)
	{
		// A missing field, or one that is not a UIScrollList, returns false so Deliver tries the
		// other patterns.
		UIScrollList list = FieldValue(m.Groups[1].Value, m.Groups[2].Value) as UIScrollList;
		if (list == null)
			return false;
		list.TapItem(int.Parse(m.Groups[3].Value), m.Groups[4].Success ? m.Groups[4].Value : null);
		return true;
	}

	// Type.field = text: types the text into that UITextField, which commits it as the keyboard closes (or SpriteText).
	static bool TypeText(Match m)
	{
		object field = FieldValue(m.Groups[1].Value, m.Groups[2].Value);
		string text = m.Groups[3].Value;
		// A UITextField also gets Commit, as if its keyboard closed; a SpriteText only gets its
		// text.
		if (field is UITextField)
		{
			((UITextField)field).Text = text;
			((UITextField)field).Commit();
		}
		else if (field is SpriteText)
			((SpriteText)field).Text = text;
		else
			return false;
		return true;
	}

	// Type.method [arg]: a public method of the live component of that type, or a public static one.
	static bool CallMethod(Match m)
	{
		// Tries each public method with that name in turn and runs the first whose parameters
		// Convert accepts. An instance method with no live component returns false at once,
		// without trying the remaining overloads.
		Type type = FindType(m.Groups[1].Value);
		if (type == null)
			return false;
		string arg = m.Groups[3].Success ? m.Groups[3].Value.Trim() : null;
		foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			if (method.Name != m.Groups[2].Value)
				continue;
			object[] values;
			if (!Convert(method.GetParameters(), arg, out values))
				continue;
			object target = null;
			if (!method.IsStatic)
			{
				target = Live(type);
				if (target == null)
					return false;
			}
			method.Invoke(target, values);
			return true;
		}
		return false;
	}

	/// <summary>
	/// With one parameter or none, the whole argument is one word, spaces kept; otherwise it is
	/// split on whitespace into at most as many words as there are parameters, and the last word
	/// keeps the rest. For (int, string) and "3 hello world" the words are "3" and "hello world".
	/// Missing trailing words take the parameters' defaults. Any argument given to a parameterless
	/// method is rejected.
	/// </summary>
	static bool Convert(ParameterInfo[] ps, string arg, out object[] values)
	{
		values = new object[ps.Length];
		string[] words;
		if (arg == null || arg.Length == 0)
			words = new string[0];
		else if (ps.Length <= 1)
			words = new string[] { arg };
		else
			words = arg.Split((char[])null, ps.Length, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > ps.Length)
			return false;
		for (int i = 0; i < ps.Length; i++)
		{
			if (i >= words.Length)
			{
				if (!ps[i].HasDefaultValue)
					return false;
				values[i] = ps[i].DefaultValue;
				continue;
			}
			// A null from Parse means the word does not convert, so this overload is rejected.
			object v = Parse(ps[i].ParameterType, words[i]);
			if (v == null)
				return false;
			values[i] = v;
		}
		return true;
	}

	/// <summary>
	/// Numbers use the invariant culture, so "1.5" reads the same whatever the machine's locale.
	/// Enum names ignore case. A GameObject or control that is not found gives null, which rejects
	/// the overload. Any other parameter type is never accepted.
	/// </summary>
	static object Parse(Type t, string word)
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		if (t == typeof(string) || t == typeof(object)) return word;
		if (t == typeof(int)) { int v; return int.TryParse(word, NumberStyles.Integer, inv, out v) ? (object)v : null; }
		if (t == typeof(long)) { long v; return long.TryParse(word, NumberStyles.Integer, inv, out v) ? (object)v : null; }
		if (t == typeof(bool)) { bool v; return bool.TryParse(word, out v) ? (object)v : null; }
		if (t == typeof(float)) { float v; return float.TryParse(word, NumberStyles.Float, inv, out v) ? (object)v : null; }
		if (t.IsEnum) { object v; return Enum.TryParse(t, word, true, out v) ? v : null; }
		if (t == typeof(GameObject)) return GameObject.Find(word);
		if (t.IsInterface || typeof(Component).IsAssignableFrom(t)) return Control(t, word);
		return null;
	}

	// The live control of type t whose object is named name; an active one if there is one.
	static object Control(Type t, string name)
	{
		Component found = null;
		foreach (Object o in Object.FindObjectsOfType(typeof(Component)))
		{
			Component c = o as Component;
			if (c == null || !t.IsInstanceOfType(c) || !(c is IUIObject) || c.gameObject.name != name)
				continue;
			if (c.gameObject.active)
				return c;
			if (found == null)
				found = c;
		}
		return found;
	}

	static object FieldValue(string typeName, string fieldName)
	{
		Type type = FindType(typeName);
		if (type == null)
			return null;
		// Walks the base types because GetField does not return private fields declared in a base
		// class. An instance field is read from the live object of the named type, not of the
		// declaring base.
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(fieldName, AnyField);
			if (f == null)
				continue;
			if (f.IsStatic)
				return f.GetValue(null);
			object target = Live(type);
			return target == null ? null : f.GetValue(target);
		}
		return null;
	}

	static object Live(Type type)
	{
		Object o = Object.FindObjectOfType(type);
		// The == here is UnityEngine.Object's, which treats a destroyed object as null. A plain
		// null is returned for it, so the object-typed null checks in the callers catch it.
		return o == null ? null : o;
	}

	static Type FindType(string name)
	{
		// Looks in the game's assembly, the engine's and the UI library's, in that order. GetType
		// needs the full name with any namespace.
		Assembly[] assemblies = { typeof(Net).Assembly, typeof(GameObject).Assembly, typeof(UIScrollList).Assembly };
		foreach (Assembly a in assemblies)
		{
			Type t = a.GetType(name);
			if (t != null)
				return t;
		}
		return null;
	}
}
