/*
 * Runs one pickup point of a level, either an accident scene or the hospital, as a small state
 * machine kept in gameFlag. Start finds the ambulance, its door, the cutscene cameras and the
 * nurse animation, then hides both sign markers. At the current level an accident point shows its
 * signs, and the hospital point moves the car onto itself behind an intro camera. OnTriggerEnter
 * starts a cutscene when the player arrives, and FixedUpdate ends it once the nurse animation
 * stops, returning to the main camera and advancing staticVars.flagIngameProgress. The accident
 * point arms its paired hospital point through control.
 */
using UnityEngine; 
using pumpkin.display;
using pumpkin.events;

public class meta : MonoBehaviour {
	public string accidente;
	public int fila, columna, angulo;
	public meta control; //control del no accidente
	
	/// <summary>
	/// The hospital point starts at -1 during the intro, waits at 0, is set to 1 by the accident
	/// point, goes to 2 while the nurse walks out and to 3 when done. An accident point goes from 0
	/// to 1 while the nurse walks in, then to 2.
	/// </summary>
	public int gameFlag; 
	public int level;
	
	GameObject car;
	Transform puerta;
	Camera camara, camara2, camara3, camaraPrincipal;
	
	Animation enfermo;
	
	public Transform marca; //la marca que lleva la señal
	public Transform marca2; //la marca del minimapa
	
	
	public Transform puntosMinimapaAccidentes;  
	public Transform puntosMinimapaHospital;
	
	void Start () {
		
		gameFlag = 0;
		
		car = GameObject.Find("AmbulanciaCars");
		puerta=car.transform.FindChild("MedicoAnim").FindChild("enfermero caminando").Find("puerta" + staticVars.carSelected);
		
		camara=car.transform.FindChild("MedicoAnim").FindChild("cameraAnim").GetComponent<Camera>();
		camara2=car.transform.FindChild("MedicoAnim").FindChild("cameraAnimF").GetComponent<Camera>();
		camara3=car.transform.FindChild("MedicoAnim").FindChild("cameraAnimP").GetComponent<Camera>();
		camara.enabled=false;
		
		camaraPrincipal=GameObject.Find("MainCamera").GetComponent<Camera>();
		
		
		enfermo=car.transform.FindChild("MedicoAnim").FindChild("enfermero caminando").GetComponent<Animation>();
		

		if (accidente=="no"){
			marca=transform.Find("C_markHospital"); //marca 3D 				
			// The minimap marker is picked by level; for example, level 3 looks under the child
			// named "punto3".
			marca2=puntosMinimapaHospital.FindChild("punto" + level).transform.Find("C_markHospital");
			Debug.Log("Q MIERDA HRAOA " + marca2);
		}else{
			marca=transform.Find("C_markAccidente");			
			marca2=puntosMinimapaAccidentes.FindChild("punto" + level).transform.Find("C_markAccidente");
			Debug.Log("Q MIERDA HRAOA " + marca2);
		}
		
		// ESCONDE SEÑALES			
		configSenal(false, marca);		
		configSenal(false, marca2);	
		
		
		
				
		if (accidente=="accidente" && staticVars.currentLevel == level){
			//MUESTRA SEÑAL
			configSenal(true, marca);	
			configSenal(true, marca2);	
			
		}else if(accidente=="no" && staticVars.currentLevel == level){
			// At -1, FixedUpdate keeps the intro camera on until flagIngameProgress returns to 0.
			gameFlag=-1;
			
			car.transform.position=transform.position;
			camaraPrincipal.enabled=false;
			camara3.enabled=true;
			
		}
		
		
		
		
		
	}
	
	
	/// <summary>
	/// The marker and two named descendants each have their own renderer, so all three are switched
	/// together. The marker must contain Box067/Dummy001/Pyramid001.
	/// </summary>
	public void configSenal(bool tipo, Transform marca){	
		Debug.Log("Q CJDUIG PRTUTA PASA!>!>!>? "+marca);
		
	if (!tipo){
			marca.renderer.enabled=false;
			marca.Find("Box067").renderer.enabled=false;
			marca.Find("Box067").Find("Dummy001").Find("Pyramid001").renderer.enabled=false;			
		}else{
			marca.renderer.enabled=true;
			marca.Find("Box067").renderer.enabled=true;
			marca.Find("Box067").Find("Dummy001").Find("Pyramid001").renderer.enabled=true;		
		}

	}
	
	void FixedUpdate () {
		
		
			if (staticVars.currentLevel == level) {
				if (accidente=="no") {
				
					if (gameFlag==-1 && staticVars.flagIngameProgress==0){//INICIO CUT SCENE
						gameFlag=0;	
						camara3.enabled=false;
						camaraPrincipal.enabled=true;
						
					}
					// Control returns to the main camera only once the exit animation has
					// finished, and progress then moves to 5.
					if(gameFlag==2 && !enfermo.IsPlaying("saliendo")){							
						gameFlag=3;
						puerta.renderer.enabled =false;
						camara2.enabled=false;
						camaraPrincipal.enabled=true;
						staticVars.flagIngameProgress = 5;
	   
					} //FIN CUT SCENE
        
		
				}else{	
					if(gameFlag==1 && !enfermo.IsPlaying("entrando")){
						gameFlag=2;
						puerta.renderer.enabled =false;
						camara.enabled=false;
						camaraPrincipal.enabled=true;
						staticVars.flagIngameProgress = 2;
		    
					} 
		
				}
				
			}
			
			
	
	}
	
	void OnTriggerEnter(Collider collider) {
	   		
		if (collider.tag=="Player" && staticVars.currentLevel == level) {			
			if (accidente=="no") {
				if(gameFlag==1){
					
					gameFlag=gameFlag+1;
					
					car.rigidbody.velocity = Vector3.zero;
   					Debug.Log("inicio final!!  cut scene ");
					
					camaraPrincipal.enabled=false;
					camara2.enabled=true;
					puerta.renderer.enabled =true;
					
					enfermo.Play("saliendo");
					
					//ESCONDE SEÑAL
					configSenal(false, marca);
					configSenal(false, marca2);
					
					staticVars.flagIngameProgress = 4;
					
					// The car is turned to yaw angulo for the exit cutscene, keeping its x and z
					// rotation.
					car.transform.eulerAngles=new Vector3(car.transform.eulerAngles.x, angulo, car.transform.eulerAngles.z);
					
					
				}		
					
			}else{
				
				if(gameFlag==0){
					// Arms the paired hospital point, whose trigger only reacts once its gameFlag
					// is 1.
					control.gameFlag=1;
					
					gameFlag=gameFlag+1;
					
					
					car.rigidbody.velocity = Vector3.zero;
   					Debug.Log("inicio cut scene ");
					
					camaraPrincipal.enabled=false;
					camara.enabled=true;
					puerta.renderer.enabled =true;
					enfermo.Play("entrando");
					
					//ESCONDE SEÑAL
					configSenal(false, marca);
					configSenal(false, marca2);
					
					// The signs are handed over: this point's markers hide and the hospital's
					// appear.
					control.configSenal(true, control.marca);
					control.configSenal(true, control.marca2);
					
					staticVars.flagIngameProgress = 1;
					
				}
					
			}
		}
		
	}
	
	void OnTriggerExit(Collider collider) {
	}
}
