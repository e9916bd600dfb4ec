/*
 * At start, gives the attached camera a depth texture unless a depth texture mode is already set.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {

	private void Start() {
		Set ();
	}
	
	void Set() {
		if (camera.depthTextureMode == DepthTextureMode.None) {
			camera.depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
