/*
 * Logs a debug message whenever a collider tagged "coliderAutoTop" enters this object's trigger.
 */
using UnityEngine;

public class checkpoint : MonoBehaviour {
	
	UniSwfControl swfControl;
	// Use this for initialization
	void Start () {
		swfControl = GameObject.Find("camara2D").GetComponent<UniSwfControl>();
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.tag == "coliderAutoTop"){
			Debug.Log("AQUI TAMO BIEN!");
		}
	}
}
