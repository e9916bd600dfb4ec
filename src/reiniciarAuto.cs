using UnityEngine;

public class reiniciarAuto : MonoBehaviour {
	/// <summary>
	/// Set in the Inspector per trigger.
	/// </summary>
	public int sentido;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider colider){
		
	}
	
}
