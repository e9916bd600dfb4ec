// Stand-in for the uniSWF Flash-clip renderer (pumpkin.events): events with ActionScript 3 rules.
using System.Collections.Generic;
using pumpkin.display;

namespace pumpkin.events {
	public class CEvent {
		public string type;
		public bool bubbles;
		public EventDispatcher target, currentTarget;
		public CEvent(string type, bool bubbles = false) { this.type = type; this.bubbles = bubbles; }
	}

	public class MouseEvent : CEvent {
		public const string CLICK = "click", MOUSE_DOWN = "mouseDown", MOUSE_UP = "mouseUp", MOUSE_MOVE = "mouseMove", MOUSE_LEAVE = "mouseLeave";
		public MouseEvent(string type) : base(type, true) { }
	}

	public class EventDispatcher {
		public delegate void EventCallback(CEvent e);
		readonly Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();

		// The same listener (same target and method) is kept once.
		public void addEventListener(string type, EventCallback listener) {
			List<EventCallback> l;
			if (!listeners.TryGetValue(type, out l)) listeners[type] = l = new List<EventCallback>();
			if (!l.Contains(listener)) l.Add(listener);
		}

		public void removeEventListener(string type, EventCallback listener) {
			List<EventCallback> l;
			if (listeners.TryGetValue(type, out l)) l.Remove(listener);
		}

		// Runs the listeners here, then (for bubbling events) on each parent up to the stage. The path
		// and each object's listeners are taken when the event reaches it, as in ActionScript 3.
		public void dispatchEvent(CEvent e) {
			var path = new List<EventDispatcher> { this };
			if (e.bubbles) for (var p = (this as DisplayObject)?.parent; p != null; p = p.parent) path.Add(p);
			e.target = this;
			foreach (var d in path) {
				List<EventCallback> l;
				if (!d.listeners.TryGetValue(e.type, out l)) continue;
				e.currentTarget = d;
				foreach (var cb in l.ToArray()) cb(e);
			}
		}
	}
}
