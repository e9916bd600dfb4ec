// Stand-in for the uniSWF Flash-clip renderer (pumpkin): reads the placeholder views in Resources/swfs/.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;

namespace pumpkin {
	// A view line: "name kind [frames] [label@frame ...] [w=width] [h=height]", kind clip, sprite or text;
	// unindented lines are symbols, two more spaces of indent put an object inside the line above.
	internal static class SwfView {
		class Node {
			public string name, kind;
			public int frames = 1;
			public float w = 100, h = 100;
			public List<KeyValuePair<string, int>> labels = new List<KeyValuePair<string, int>>();
			public List<Node> children = new List<Node>();
		}

		static readonly Dictionary<string, Dictionary<string, Node>> files = new Dictionary<string, Dictionary<string, Node>>();

		internal static void Build(string symbolPath, MovieClip clip) {
			int colon = symbolPath.LastIndexOf(':');
			string file = symbolPath.Substring(0, colon).Replace(".swf", ""), symbol = symbolPath.Substring(colon + 1);
			Dictionary<string, Node> symbols;
			lock (files) if (!files.TryGetValue(file, out symbols)) files[file] = symbols = Parse(file);
			Node n;
			if (!symbols.TryGetValue(symbol, out n)) throw new ArgumentException("No symbol " + symbol + " in view " + file);
			Fill(clip, n);
		}

		static Dictionary<string, Node> Parse(string file) {
			var asset = Resources.Load(file) as TextAsset;
			if (asset == null) throw new ArgumentException("No view Resources/" + file + ".txt");
			var symbols = new Dictionary<string, Node>();
			var open = new List<Node>(); // open[d] is the last object read at depth d
			foreach (string raw in asset.text.Replace("\t", "  ").Split('\n')) {
				string line = raw.TrimEnd(), t = line.TrimStart();
				if (t.Length == 0 || t[0] == '#') continue;
				int depth = (line.Length - t.Length) / 2;
				if (depth > open.Count) throw new FormatException("View " + file + ": bad indent at " + t);
				string[] w = t.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				var n = new Node { name = w[0], kind = w[1] };
				for (int i = 2; i < w.Length; i++) {
					int at = w[i].IndexOf('@');
					if (w[i].StartsWith("w=")) n.w = float.Parse(w[i].Substring(2), CultureInfo.InvariantCulture);
					else if (w[i].StartsWith("h=")) n.h = float.Parse(w[i].Substring(2), CultureInfo.InvariantCulture);
					else if (at > 0) n.labels.Add(new KeyValuePair<string, int>(w[i].Substring(0, at), int.Parse(w[i].Substring(at + 1))));
					else n.frames = int.Parse(w[i]);
				}
				if (depth == 0) symbols[n.name] = n; else open[depth - 1].children.Add(n);
				open.RemoveRange(depth, open.Count - depth);
				open.Add(n);
			}
			return symbols;
		}

		static void Fill(DisplayObject o, Node n) {
			o.name = n.name; o.baseWidth = n.w; o.baseHeight = n.h;
			var clip = o as MovieClip;
			if (clip != null) {
				clip.frames = n.frames;
				foreach (var l in n.labels) clip.labels[l.Key] = l.Value;
			}
			foreach (var c in n.children) {
				DisplayObject child = c.kind == "clip" ? new MovieClip() : c.kind == "sprite" ? new Sprite() : c.kind == "text" ? (DisplayObject)new TextField()
					: throw new FormatException("Unknown kind " + c.kind + " of " + c.name);
				Fill(child, c);
				((DisplayObjectContainer)o).addChild(child);
			}
		}
	}
}
