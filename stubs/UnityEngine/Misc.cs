// Stand-in for Unity's engine (UnityEngine): Application, Debug, PlayerPrefs in a file, WWW from a folder, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message ?? "Null")); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; }
		// Scene loads happen at the end of the frame.
		public static void LoadLevel(string name) { EngineHost.loads.Add(Tuple.Create(name, false)); }
		public static void LoadLevelAdditive(string name) { EngineHost.loads.Add(Tuple.Create(name, true)); }
		/// <summary>
		/// Only prints the URL, where Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Only prints, and the process keeps running, unlike a Unity player, which exits.
		/// </summary>
		public static void Quit() { Console.WriteLine("Quit"); }
	}

	public static class PlayerPrefs
	{
		static string path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt";
		static Dictionary<string, object> data;
		static readonly CultureInfo CI = CultureInfo.InvariantCulture;

		public static string filePath { get { return path; } set { path = value; data = null; } }

		// Lines "type<TAB>key<TAB>value", key and value URI-escaped; loaded on first use.
		static Dictionary<string, object> D
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CI) : p[0] == "f" ? float.Parse(v, CI) : (object)v;
					}
				return data;
			}
		}

		/// <summary>
		/// Every set rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the player quits.
		/// </summary>
		static void Set(string key, object v) { D[key] = v; Save(); }
		public static void Save()
		{
			File.WriteAllLines(path, D.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CI))));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return D.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return D.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return D.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return D.ContainsKey(key); }
		public static void DeleteAll() { D.Clear(); Save(); }
	}

	// Served from the file in webFolder named by the URL's last path segment; done at once.
	public class WWW
	{
		public static string webFolder = Environment.GetEnvironmentVariable("GAME_WEB") ?? "web";
		public readonly string url, text = "", error;
		public readonly bool isDone = true;
		public readonly Texture2D texture = new Texture2D(1, 1);

		public WWW(string url)
		{
			this.url = url;
			string n = url.Split('?')[0];
			n = n.Substring(n.LastIndexOf('/') + 1);
			string f = Path.Combine(webFolder, n);
			if (n.Length > 0 && File.Exists(f)) { text = File.ReadAllText(f); texture.name = n; }
			else error = "404 Not Found";
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Finds only .txt files and loads them as TextAsset, where Unity loads assets of any type.
		/// </summary>
		public static TextAsset Load(string path)
		{
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(f) ? new TextAsset { text = File.ReadAllText(f), name = Path.GetFileName(path) } : null;
		}
	}
}
