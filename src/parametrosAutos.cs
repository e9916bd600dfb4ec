/*
 * Holds one car's name, stats, unlock state and cost. seteaParametros fills them all in one call,
 * and the getters read them back individually.
 */
using UnityEngine;

public class parametrosAutos{
	public parametrosAutos(){}
	string name;
	int handling;
	int drifting;
	int acceleration;
	int topspeed;
	int unlock;
	float cost;
	int color;
	
	public void seteaParametros(string nombre, int handling, int drifting, int acceleration, int topspeed,int unlock, float cost){
		this.name=nombre;
		this.handling=handling;
		this.drifting=drifting;
		this.acceleration=acceleration;
		this.topspeed=topspeed;
		this.unlock=unlock;
		this.cost=cost;
		
	}
	
	public string getNombre(){
		return name;
	}
	
	public int getHandling(){
		return handling;
	}
	
	public int getDrifting(){
		return drifting;
	}
	
	public int getAcceleration (){
		return acceleration;
	}
	
	public int getTopspeed(){
		return topspeed;
	}
	
	public int getUnlock(){
		return unlock;
	}
	
	public float getCost(){
		return cost;
	}
	
	/// <summary>
	/// Marks the car unlocked by storing 1, which getUnlock then returns. No method here clears it.
	/// </summary>
	public void setUnlock(){
		unlock = 1;
	}
}
