// Stand-in for the uniSWF Flash-clip renderer (pumpkin.display): the display list.
using System.Collections.Generic;
using pumpkin.events;

namespace pumpkin.display {
	public class DisplayObject : EventDispatcher {
		public string name;
		public DisplayObjectContainer parent { get; internal set; }
		public bool visible = true;
		public float x, y, rotation, scaleX = 1, scaleY = 1;
		internal float baseWidth = 100, baseHeight = 100;
		public float width { get { return baseWidth * scaleX; } }
		public float height { get { return baseHeight * scaleY; } }
	}

	public class DisplayObjectContainer : DisplayObject {
		readonly List<DisplayObject> children = new List<DisplayObject>();
		public int numChildren { get { return children.Count; } }
		public DisplayObject getChildAt(int i) { return children[i]; }
		public DisplayObject getChildByName(string name) { return children.Find(c => c.name == name); }
		public T getChildByName<T>(string name) where T : DisplayObject { return getChildByName(name) as T; }

		// A child that has a parent is moved: taken from the old one, put on top here.
		public DisplayObject addChild(DisplayObject child) {
			if (child.parent != null) child.parent.removeChild(child);
			children.Add(child);
			child.parent = this;
			return child;
		}

		public DisplayObject removeChild(DisplayObject child) {
			if (child != null && child.parent == this) { children.Remove(child); child.parent = null; }
			return child;
		}
	}

	public class Sprite : DisplayObjectContainer { }

	public class Stage : DisplayObjectContainer {
		static float mx, my; // one pointer for every stage; the host sets it
		public float mouseX { get { return mx; } set { mx = value; } }
		public float mouseY { get { return my; } set { my = value; } }
	}
}
