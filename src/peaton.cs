/*
 * Makes a pedestrian jump when the player touches its trigger, with the standing animation queued
 * to follow.
 */
using UnityEngine;

public class peaton : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerEnter(Collider colider){
		if(colider.tag=="Player"){
			Debug.Log("Q CTM SHUSHA PASA P!O!!");
			GetComponent<Animation>().Play("salto");
			GetComponent<Animation>().PlayQueued("stand");
		}
	}
}
