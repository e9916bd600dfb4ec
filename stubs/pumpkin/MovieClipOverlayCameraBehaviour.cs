// Stand-in for the uniSWF Flash-clip renderer (pumpkin.swf): the camera component that owns the stage.
using UnityEngine;
using pumpkin.display;

namespace pumpkin.swf {
	public class MovieClipOverlayCameraBehaviour : MonoBehaviour {
		public static MovieClipOverlayCameraBehaviour instance;
		public static string overlayCameraName;
		public Stage stage;
		public bool multitouch;

		void Awake() {
			instance = this;
			stage = new Stage();
		}
	}
}
