// The host: plays Unity's part for the game. It registers the scenes, creates the kept objects,
// loads "menu", then reads one command a line from standard input and prints what it is asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;

public static class Program
{
	public static void Main()
	{
		// Numbers parsed by F and printed in the output then use a dot decimal on any machine; the
		// first setting covers threads started later, the second this one.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Scenes.CreateKept();
		Application.LoadLevel("menu");
		Frames(2);
		string line;
		// Reading stops when ReadLine returns null at end of input. A failing command only prints
		// "error Type: message", so "click" with no path reports an IndexOutOfRangeException and
		// the next line still runs.
		while ((line = Console.ReadLine()) != null)
		{
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error " + e.GetType().Name + ": " + e.Message); }
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Frame(); }

	public static void Run(string line)
	{
		// Only spaces separate words and empty ones are dropped, so "  click  a/b " gives
		// ["click", "a/b"]; a tab stays inside a word.
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		switch (a[0])
		{
			// frames with no count runs one frame; seconds runs 60 frames a second rounded up, so
			// "seconds 0.51" runs 31.
			case "frames": Frames(a.Length > 1 ? int.Parse(a[1]) : 1); break;
			case "seconds": Frames((int)Math.Ceiling(F(a[1]) * 60)); break;
			// Events go straight to the found clip in the order listed, with no hit test, so click
			// sends down, then up, then click.
			case "click": Mouse(Clip(a[1]), MouseEvent.MOUSE_DOWN, MouseEvent.MOUSE_UP, MouseEvent.CLICK); break;
			case "press": Mouse(Clip(a[1]), MouseEvent.MOUSE_DOWN); break;
			case "release": Mouse(Clip(a[1]), MouseEvent.MOUSE_UP); break;
			case "drag":
				DisplayObject d = Clip(a[1]);
				Mouse(d, MouseEvent.MOUSE_DOWN);
				// drag presses the clip, shifts the stage's mouse position by dx and dy, and sends
				// MOUSE_MOVE; the MOUSE_UP comes from a later release command.
				Stage st = MovieClipOverlayCameraBehaviour.instance.stage;
				st.mouseX += F(a[2]);
				st.mouseY += F(a[3]);
				Mouse(d, MouseEvent.MOUSE_MOVE);
				break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
			case "tilt": Input.acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])); break;
			// Every word between the command and the last one forms the axis name: "axis Mouse X
			// 0.5" has four words, so the two words from index 1 give "Mouse X" and 0.5 is the
			// value.
			case "axis": Input.SetAxis(string.Join(" ", a, 1, a.Length - 2), F(a[a.Length - 1])); break;
			case "tap": Input.Tap(new Vector2(F(a[1]), F(a[2]))); break;
			case "place":
				Transform pt = GameObject.Find(a[1]).transform;
				pt.position = new Vector3(F(a[2]), F(a[3]), F(a[4]));
				// The angles are only set when all three are given; one or two extra numbers are
				// ignored.
				if (a.Length > 7) pt.eulerAngles = new Vector3(F(a[5]), F(a[6]), F(a[7]));
				break;
			case "contact": Contact(a[1], a[2] == "enter", GameObject.Find(a[3]), GameObject.Find(a[4])); break;
			case "push":
				Dictionary<string, object> data = null;
				List<string> words = new List<string>();
				for (int i = 1; i < a.Length; i++)
				{
					// A word holding = becomes a data pair split at its first =, so "url=a=b"
					// gives key url and value "a=b"; the other words, in order, form the message,
					// and data stays null when there are no pairs.
					int eq = a[i].IndexOf('=');
					if (eq < 0) { words.Add(a[i]); continue; }
					if (data == null) data = new Dictionary<string, object>();
					data[a[i].Substring(0, eq)] = a[i].Substring(eq + 1);
				}
				GameThrive.Deliver(string.Join(" ", words), data);
				break;
			case "facebook": Prime31.FacebookAndroid.acceptLogin = a[1] != "cancel"; break;
			case "show": Show(); break;
			case "vars": Vars(); break;
			case "obj": Obj(string.Join(" ", a, 1, a.Length - 1)); break;
			case "get": Get(a[1], a[2], a[3]); break;
			default: Console.WriteLine("unknown command: " + a[0]); break;
		}
	}

	// A display object by its path of names from the stage; the top-most match that holds the rest wins.
	static DisplayObject Clip(string path)
	{
		DisplayObject d = Clip(MovieClipOverlayCameraBehaviour.instance.stage, path.Split('/'), 0);
		if (d == null) throw new ArgumentException("no display object " + path);
		return d;
	}

	static DisplayObject Clip(DisplayObject cur, string[] names, int k)
	{
		if (k == names.Length) return cur;
		DisplayObjectContainer c = cur as DisplayObjectContainer;
		DisplayObject found = null;
		// The highest child index is tried first, and a same-named sibling below it is only tried
		// when that branch cannot resolve the rest of the path; a non-container starts the loop at
		// -1, so any names left over give null.
		for (int i = c == null ? -1 : c.numChildren - 1; i >= 0 && found == null; i--)
			if (c.getChildAt(i).name == names[k]) found = Clip(c.getChildAt(i), names, k + 1);
		return found;
	}

	static void Mouse(DisplayObject d, params string[] types)
	{
		foreach (string t in types) d.dispatchEvent(new MouseEvent(t));
	}

	// As Unity does on a contact, each side gets the message with the other side's collider.
	static void Contact(string kind, bool enter, GameObject a, GameObject b)
	{
		if (kind == "trigger")
		{
			string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
			a.SendMessage(m, b.GetComponent<Collider>());
			b.SendMessage(m, a.GetComponent<Collider>());
		}
		else
		{
			string m = enter ? "OnCollisionEnter" : "OnCollisionExit";
			a.SendMessage(m, new Collision(b.GetComponent<Collider>()));
			b.SendMessage(m, new Collision(a.GetComponent<Collider>()));
		}
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + " timeScale " + Time.timeScale);
		Dump(MovieClipOverlayCameraBehaviour.instance.stage, "");
		// Show needs the kept "AdObsadex" object made by CreateKept; the banner line also needs an
		// ad button and a UICamera whose camera is enabled.
		loadAd ad = GameObject.Find("AdObsadex").GetComponent<loadAd>();
		GameObject ui = GameObject.Find("UICamera");
		if (ad.adBoton != null && ui != null && ui.GetComponent<Camera>().enabled)
			Console.WriteLine("banner " + V(ad.adBoton.position) + " width " + ad.adBoton.width);
	}

	static void Dump(DisplayObjectContainer c, string indent)
	{
		for (int i = 0; i < c.numChildren; i++)
		{
			DisplayObject d = c.getChildAt(i);
			// A hidden object is left out together with all its children, even the visible ones.
			if (!d.visible) continue;
			string s = indent + d.name;
			MovieClip m = d as MovieClip;
			if (m != null) s += " [" + m.currentFrame + "/" + m.totalFrames + (m.currentLabel != null ? " " + m.currentLabel : "") + "]";
			TextField t = d as TextField;
			if (t != null) s += " \"" + t.text + "\"";
			Console.WriteLine(s);
			if (d is DisplayObjectContainer) Dump((DisplayObjectContainer)d, indent + "  ");
		}
	}

	static void Vars()
	{
		foreach (FieldInfo f in typeof(staticVars).GetFields(BindingFlags.Public | BindingFlags.Static))
			Console.WriteLine(f.Name + " = " + Text(f.GetValue(null)));
	}

	static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z); }

	static string Text(object o)
	{
		if (o == null) return "null";
		// Vectors and colours print to two decimals, so (1, 0.5, 0.333) prints (1, 0.5, 0.33). A
		// one-dimensional array joins its elements' Text with commas, so new int[] {1, 2} prints
		// "1,2". An array of more dimensions prints only its sizes, "[3x4]" for a 3 by 4 one.
		if (o is Vector3) return V((Vector3)o);
		if (o is Color) { Color c = (Color)o; return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a); }
		if (o is IFormattable) return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
		Array arr = o as Array;
		if (arr != null)
		{
			if (arr.Rank > 1) return "[" + string.Join("x", Dims(arr)) + "]";
			List<string> items = new List<string>();
			foreach (object e in arr) items.Add(Text(e));
			return string.Join(",", items);
		}
		return o.ToString();
	}

	static IEnumerable<int> Dims(Array a) { for (int i = 0; i < a.Rank; i++) yield return a.GetLength(i); }

	static void Obj(string path)
	{
		GameObject go = GameObject.Find(path);
		Transform t = go.transform;
		string s = path + " pos " + V(t.position) + " euler " + V(t.eulerAngles);
		if (go.renderer) s += " renderer " + (go.renderer.enabled ? "on" : "off") + " color " + Text(go.renderer.material.color);
		if (go.rigidbody) s += " velocity " + V(go.rigidbody.velocity);
		if (go.camera) s += " camera " + (go.camera.enabled ? "on" : "off") + " fov " + Text(go.camera.fieldOfView);
		if (go.animation) s += " playing " + (go.animation.playingClip ?? "none");
		Console.WriteLine(s);
	}

	// An inspector read: a member path (a.b.c) of a component, public or not.
	static void Get(string path, string component, string members)
	{
		object o = GameObject.Find(path).GetComponent(component);
		foreach (string m in members.Split('.'))
		{
			Type ty = o.GetType();
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			FieldInfo f = null;
			// Each base type is searched in turn because GetField does not return a base type's
			// private fields. A name that is no field falls back to a property; a name that is
			// neither leaves GetProperty null, the read throws, and Main reports it.
			for (Type b = ty; f == null && b != null; b = b.BaseType) f = b.GetField(m, all);
			o = f != null ? f.GetValue(o) : ty.GetProperty(m, all).GetValue(o, null);
		}
		Console.WriteLine(path + " " + component + " " + members + " = " + Text(o));
	}
}
