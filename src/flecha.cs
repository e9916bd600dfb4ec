/*
 * Keeps an arrow pointing at a tracked target: Start places it at its original distance from
 * center along the line to the target, parents it to a new pivot at center that is itself parented
 * to hijo, and Update turns that pivot toward the target each frame.
 */
using UnityEngine;

public class flecha : MonoBehaviour {
	
	public Transform tracking;
	public Transform center;
	Transform pivot;
	public Transform hijo;

	// Use this for initialization
	void Start () {
		pivot = new GameObject().transform;
		pivot.name = "EL GIRADOR";
		
		pivot.position = center.position;
		float distance = Vector3.Distance(center.position, transform.position );
		pivot.LookAt( tracking );
		transform.position = center.position + pivot.forward * distance;
		
		transform.LookAt (tracking);
		
		transform.parent = pivot;
		transform.localEulerAngles = new Vector3(0,180,0);
		pivot.parent = hijo.transform;
		pivot.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		pivot.LookAt (tracking);
	}
}
