/*
 * At start, lays out copies of original as children of this object on two parallel lines, moving
 * separacion units per index along local x when numFila is 1 and along local z otherwise. Index 0
 * gets one copy at posInicial1, the last index gets one copy offset from posInicial2, and each
 * index in between gets a copy on both lines, so a numCruces of 2 or more yields 2 × numCruces − 2
 * copies. Every copy's BoxCollider is set to ignore coliderSecundario.
 */
using UnityEngine;

public class triggersMapa : MonoBehaviour {

	/// <summary>
	/// Must carry a BoxCollider, because each copy's collider is passed to Physics.IgnoreCollision.
	/// </summary>
	public GameObject original;
	public int numCruces;
	public int separacion;
	public Vector3 posInicial1;
	public Vector3 posInicial2;
	public int numFila;
	public MeshCollider coliderSecundario;
	// Use this for initialization
	void Start () {
	
		if(numFila==1)
		{
			for(int i = 0; i<numCruces; i++)
			{
				GameObject cruce;
				if(i==0)
				{
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = posInicial1;
					cruce.transform.name = "cruce"+numFila+"_1_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());

				}
				else if(i==(numCruces-1))
				{
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = new Vector3(posInicial2.x+(separacion*i), posInicial2.y, posInicial2.z);
					cruce.transform.name = "cruce"+numFila+"_2_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());

				}
				else
				{
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = new Vector3(posInicial1.x+(separacion*i), posInicial1.y, posInicial1.z);
					cruce.transform.name = "cruce"+numFila+"_1_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = new Vector3(posInicial2.x+(separacion*i), posInicial2.y, posInicial2.z);
					cruce.transform.name = "cruce"+numFila+"_2_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());

				}
			}
		}else
		{
			for(int i = 0; i<numCruces; i++)
			{
				GameObject cruce;
				if(i==0)
				{
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = posInicial1;
					cruce.transform.name = "cruce"+numFila+"_1_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());
				}
				else if(i==(numCruces-1))
				{
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = new Vector3(posInicial2.x, posInicial2.y, posInicial2.z+(separacion*i));
					cruce.transform.name = "cruce"+numFila+"_2_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());

				}
				else
				{
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = new Vector3(posInicial1.x, posInicial1.y, posInicial1.z+(separacion*i));
					cruce.transform.name = "cruce"+numFila+"_1_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());
					cruce = Instantiate(original) as GameObject;
					cruce.transform.parent = this.transform;
					cruce.transform.localPosition = new Vector3(posInicial2.x, posInicial2.y, posInicial2.z+(separacion*i));
					cruce.transform.name = "cruce"+numFila+"_2_"+i;
					Physics.IgnoreCollision(coliderSecundario,cruce.GetComponent<BoxCollider>());

				}
			}
		}
	}
}
