// Stand-in for the uniSWF Flash-clip renderer (pumpkin.display): clips with timelines built from views.
using System;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.events;

namespace pumpkin.display {
	public class MovieClip : Sprite {
		internal int frames = 1;
		internal readonly Dictionary<string, int> labels = new Dictionary<string, int>();
		readonly Dictionary<string, EventDispatcher.EventCallback> scripts = new Dictionary<string, EventDispatcher.EventCallback>();
		int frame = 1;
		bool playing;

		internal MovieClip() { }

		// "swfs/hudA.swf:hud" builds symbol hud of the view Resources/swfs/hudA.txt.
		public MovieClip(string symbolPath) { SwfView.Build(symbolPath, this); }

		public int totalFrames { get { return frames; } }
		public int currentFrame { get { return frame; } }
		public int getCurrentFrame() { return frame; }
		public bool isPlaying { get { return playing; } }

		// The label of the current frame or else of the nearest labelled frame before it.
		public string currentLabel {
			get {
				string best = null; int at = 0;
				foreach (var kv in labels) if (kv.Value <= frame && kv.Value >= at) { best = kv.Key; at = kv.Value; }
				return best;
			}
		}

		public void play() { if (!playing) { playing = true; EngineHost.OnFrame += advance; } }
		public void stop() { if (playing) { playing = false; EngineHost.OnFrame -= advance; } }
		public void gotoAndStop(int f) { stop(); enter(f); }
		public void gotoAndStop(string label) { stop(); enter(frameOf(label)); }
		public void gotoAndPlay(int f) { play(); enter(f); }
		public void gotoAndPlay(string label) { play(); enter(frameOf(label)); }

		// One script per labelled frame (a later call replaces it), run whenever the clip enters that frame.
		public void addFrameScript(string label, EventDispatcher.EventCallback script) {
			frameOf(label);
			scripts[label] = script;
		}

		int frameOf(string label) {
			int f;
			if (!labels.TryGetValue(label, out f)) throw new ArgumentException("Frame label " + label + " not found in clip " + name);
			return f;
		}

		// A playing clip moves one frame per engine frame and loops to frame 1 after its last one.
		void advance() { if (playing) enter(frame < frames ? frame + 1 : 1); }

		// Frame numbers are clamped to 1..totalFrames as Flash does; staying on the same frame runs nothing.
		void enter(int f) {
			f = Math.Max(1, Math.Min(frames, f));
			if (f == frame) return;
			frame = f;
			foreach (var kv in labels) {
				EventDispatcher.EventCallback s;
				if (kv.Value == f && scripts.TryGetValue(kv.Key, out s)) s(new CEvent("frameScript") { target = this, currentTarget = this });
			}
		}
	}
}
