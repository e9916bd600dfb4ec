/*
 * Drives one AI traffic car: it spawns into a lane slot tracked in the shared staticVars matrices,
 * holds a fixed forward speed each physics step while its wheels touch ground, and eases its
 * heading sideways through numbered dodge phases when its trigger meets a slower car. Hits with
 * kerbs, other cars or the player, or leaving the road, can schedule a delayed fade that tweens
 * the body alpha to zero. When faseMenu is 4 a faded car then waits until its lane flag in
 * MATRIX_APARICION is 0 before respawning in its range. FixedUpdate also shifts cars by whole
 * crossing spacings when cambiaAutosParametros requests it.
 */
using UnityEngine;

public class autoTrafico : MonoBehaviour {	
	
	public Transform CenterOfMass; //center of mass	
	public Transform carroseria; //cuerpo
	public Transform sombra; //sombra
	
	/// <summary>
	/// Found by the scene object name "choque" in Start and played on hits with other cars and the
	/// player.
	/// </summary>
	private AudioSource ChoqueSound;
	/// <summary>
	/// Tag of the latest collision; OnCollisionExit starts the off-road timer only when this is not
	/// "calles", so leaving a road piece right after entering another road piece does not count.
	/// </summary>
	private string coliderCambio = string.Empty;
	/// <summary>
	/// Seconds passed to Invoke for both delayed removals.
	/// </summary>
	private int tiempoMuerte = 2;
	/// <summary>
	/// Instance ID, as text, of the car being dodged; OnTriggerEnter only picks a new target while
	/// this is empty.
	/// </summary>
	private string idElegido = string.Empty;

	public float velocidad; // velocidad actual
	public int sentido; // sentido de los coches
	
	//DATOS DE APARICION
	public Vector3 rangoAparicionDe; 
	public Vector3 rangoAparicionHasta;
	public Vector3 rotacionInicial;
	/// <summary>
	/// Set by enSuelo while three or more wheels are off the ground; FixedUpdate then adds up
	/// timeReset and forces a reset at 3 seconds.
	/// </summary>
	private bool posibleReset = false;
	private float timeReset = 0f;

	//rueadas sin mesh
	public WheelCollider WheelFL; 
	public WheelCollider WheelFR; 
	public WheelCollider WheelRL;
	public WheelCollider WheelRR;
	protected AbstractGoTween _tween;
	private float velocidadMaxima;
	

	/// <summary>
	/// Also overwritten each physics step by enSuelo from wheel contact.
	/// </summary>
	private int enCalle; // estamos en la calle?  0 es la primera vez, 1 es que esta sobre la calle y 2 esta afuera de la calle
	/// <summary>
	/// While 1, the collision branches and dodge phases 4 and 5 are skipped until a respawn sets it
	/// back to 0.
	/// </summary>
	private int chocado; //esta chocado el auto? 0 es sin chocar 1 es chocado
	private Collider limiteMapa;
	public Collider coliderBody1;

	//control de esquive
	public int faseEsquivar; // fase en que se encuentra el esquive
	public int revisionDerecha; //flags para esquive derecho
	public int revisionIzquierda; //flags para esquive izquierdo
	/// <summary>
	/// Signed yaw offset, plus or minus anguloVolante, added to rotacionInicial while dodging.
	/// </summary>
	private float anguloEsquivar;
	public string ejePolar; // sentido del auto polarizado
	public float anguloVolante; //angulo en que se volteara el auto
	
	private Vector3 direccionAdelante;
	private bool velocidadUsada;
	
	//DataMatrix
	public int idHoV;// si es horizontal o verticla
	public int idMatrix;// id dentor de la matrix
	public float rangoAvanze;
	private bool suelo;
	public int idAuto;
	/// <summary>
	/// 0 means driving, 1 fading, 2 faded and waiting for the lane flag; 3 is set just before
	/// reAparicion, which returns it to 0, and hacerAlpha only starts from 0, so a car never fades
	/// twice at once.
	/// </summary>
	private int reaparicionFlag = 0;
	/// <summary>
	/// Limits clearing the lane spawn flag to once per 1.5 seconds.
	/// </summary>
	private bool triggerOut = false;
	public Material materialN;
	public Material materialT;
	
	/// <summary>
	/// Marks that this car already applied the current shift request, so it moves once per request;
	/// cleared when the request ends.
	/// </summary>
	private bool traslado;
	public Transform Puntos;
	public meta puntoElegido;
	
	void Start () {
		if(CenterOfMass){
			// Each axis of the marker's local position is multiplied by the car's local scale; for
			// example a marker y of 0.5 on a car scaled 2 gives a center of mass y of 1.
			rigidbody.centerOfMass = new Vector3(CenterOfMass.localPosition.x*this.transform.localScale.x,CenterOfMass.localPosition.y*this.transform.localScale.y,CenterOfMass.localPosition.z*this.transform.localScale.z);
		}
		
		ChoqueSound = GameObject.Find("choque").GetComponent<AudioSource>();
		
		// Copies the fade material so tweening its alpha on this car leaves other cars using the
		// same asset unchanged.
		materialT = Instantiate(materialT) as Material;
		materialT.color = new Color(1f,1f,1f,1f);
		
		// Requires a child of Puntos named "punto" plus the current level number with a meta
		// component; idHoV 0 then takes its row, any other value its column, as the lane index.
		puntoElegido = Puntos.Find("punto"+staticVars.currentLevel).GetComponent<meta>();
		if(idHoV == 0){
			idMatrix = puntoElegido.fila;
		}else{
			idMatrix = puntoElegido.columna;
		}
		
		rigidbody.maxAngularVelocity = 10;
		rigidbody.useConeFriction = false;
		
		// Must run after idMatrix is set, since aparicion indexes the shared matrices with it.
		aparicion();
		direccionAdelante = transform.forward;
	}
	
	private void aparicion(){
		enCalle = 0;
		chocado = 0;
		faseEsquivar = 0;
		this.enabled = true;
		sombra.renderer.enabled = true;
		carroseria.renderer.enabled = true;
		transform.eulerAngles = rotacionInicial;
		// The rounded difference only tests whether an axis has a range: if both ends round to the
		// same value the axis uses rangoAparicionDe, otherwise Random.Range picks between them;
		// for example x from 10 to 10.3 rounds to 0 and stays 10.
		float aux_x = Mathf.Round(rangoAparicionDe.x - rangoAparicionHasta.x);
		float aux_y = Mathf.Round(rangoAparicionDe.y - rangoAparicionHasta.y);
		float aux_z = Mathf.Round(rangoAparicionDe.z - rangoAparicionHasta.z);
		if(aux_x != 0){
			aux_x = Random.Range(rangoAparicionDe.x,rangoAparicionHasta.x);
		}else{
			aux_x = rangoAparicionDe.x;
		}
		if(aux_y != 0){
			aux_y = Random.Range(rangoAparicionDe.y,rangoAparicionHasta.y);
		}else{
			aux_y = rangoAparicionDe.y;
		}
		if(aux_z != 0){
			aux_z = Random.Range(rangoAparicionDe.z,rangoAparicionHasta.z);
		}else{
			aux_z = rangoAparicionDe.z;
		}
		
		// Takes the next slot number for this lane and direction and advances the shared counter,
		// so cars spawned into the same lane get 0, 1, 2 and so on.
		idAuto = staticVars.MATRIX_INDEX[idHoV,idMatrix,sentido-1];
		staticVars.MATRIX_INDEX[idHoV,idMatrix,sentido-1] = idAuto+1;
		int invertir = 1;
		if(ejePolar == "x"){
			if(sentido == 2){
				invertir = -1;
			}
			// Each slot sits (idAuto+1)*90 back from the random x, with the sign flipped for
			// sentido 2: with aux_x 10 and sentido 1, slot 0 goes to -80 and slot 1 to -170; with
			// sentido 2, slot 0 goes to 100.
			staticVars.MATRIX_ESPACIO[idHoV,idMatrix,sentido-1,idAuto] = aux_x-(invertir*((idAuto+1)*90));
			transform.position = new Vector3(staticVars.MATRIX_ESPACIO[idHoV,idMatrix,sentido-1,idAuto],aux_y,aux_z+(staticVars.separacionCruces*idMatrix));
			// The spawn range is shifted once by the lane offset so reAparicion, which uses the
			// range as is, respawns in the same lane.
			rangoAparicionDe.z = rangoAparicionDe.z+(staticVars.separacionCruces*idMatrix);
			rangoAparicionHasta.z = rangoAparicionHasta.z+(staticVars.separacionCruces*idMatrix);
		}else if(ejePolar == "z"){
			// For z lanes the sign flips for sentido 1 instead, and the lane offset is subtracted
			// from x.
			if(sentido == 1){
				invertir = -1;
			}
			staticVars.MATRIX_ESPACIO[idHoV,idMatrix,sentido-1,idAuto] = aux_z-(invertir*((idAuto+1)*90));
			transform.position = new Vector3(aux_x-(staticVars.separacionCruces*idMatrix),aux_y,staticVars.MATRIX_ESPACIO[idHoV,idMatrix,sentido-1,idAuto]);
			rangoAparicionDe.x = rangoAparicionDe.x-(staticVars.separacionCruces*idMatrix);
			rangoAparicionHasta.x = rangoAparicionHasta.x-(staticVars.separacionCruces*idMatrix);
		}
	}
	
	/// <summary>
	/// Unlike aparicion it uses no slot spacing and touches no counters, just a random point in the
	/// already shifted range; it restores layer 9 and the normal material, re-checks wheel contact,
	/// and sets reaparicionFlag back to 0 so FixedUpdate resumes driving.
	/// </summary>
	private void reAparicion(){
		enCalle = 0;
		chocado = 0;
		faseEsquivar = 0;
		idElegido = string.Empty;
		sombra.renderer.enabled = true;
		carroseria.renderer.enabled = true;
		carroseria.renderer.material = materialN;
		transform.eulerAngles = rotacionInicial;
		float aux_x = Mathf.Round(rangoAparicionDe.x - rangoAparicionHasta.x);
		float aux_y = Mathf.Round(rangoAparicionDe.y - rangoAparicionHasta.y);
		float aux_z = Mathf.Round(rangoAparicionDe.z - rangoAparicionHasta.z);
		if(aux_x != 0){
			aux_x = Random.Range(rangoAparicionDe.x,rangoAparicionHasta.x);
		}else{
			aux_x = rangoAparicionDe.x;
		}
		if(aux_y != 0){
			aux_y = Random.Range(rangoAparicionDe.y,rangoAparicionHasta.y);
		}else{
			aux_y = rangoAparicionDe.y;
		}
		if(aux_z != 0){
			aux_z = Random.Range(rangoAparicionDe.z,rangoAparicionHasta.z);
		}else{
			aux_z = rangoAparicionDe.z;
		}
		SetLayerRecursively(this.gameObject,9);
		transform.position = new Vector3(aux_x,aux_y,aux_z);
		suelo = enSuelo();
		reaparicionFlag = 0;
	}
	
	public static void SetLayerRecursively(GameObject go, int layerNumber)
	{
	    // The true argument includes inactive children, and the list also holds go's own
	    // transform, so the root changes layer too.
	    foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) {
	        trans.gameObject.layer = layerNumber;
	    }
	}
	
 	void OnCollisionEnter(Collision colider){//colisiones

		if (colider.transform.tag != null)
			coliderCambio = colider.transform.tag;

		if(colider.transform.tag == "calles" && enCalle == 0){//si colisiona               
			enCalle = 1;//no chocado
		}else if(colider.transform.tag == "calles" && enCalle == 2  && chocado == 0){
			enCalle = 1;
			this.CancelInvoke("mataAutoFueraCalle");//si colision    
		}else if(colider.transform.tag == "autoTrafico" &&  chocado == 0){
				ChoqueSound.Play();
				rigidbody.AddForce(transform.TransformDirection(0,0,-100000));
				if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, rotacionInicial.y)) <= 15){
					faseEsquivar = 0;
					idElegido = string.Empty;
				}else{
					faseEsquivar = -1;
					this.CancelInvoke("mataAutoChoque");//si no colision
					this.CancelInvoke("mataAutoFueraCalle");//si no colision
					this.Invoke("mataAutoChoque", tiempoMuerte);
					enCalle = 2;
					chocado = 1;
				}
		}else if(colider.transform.tag == "vereda" &&  chocado == 0 && !IsInvoking("mataAutoFueraCalle")){//si estoy afuera de calle
			enCalle = 2;
			chocado = 1;
			this.CancelInvoke("mataAutoChoque");//si no colision
			this.CancelInvoke("mataAutoFueraCalle");//si no colision
			this.Invoke("mataAutoFueraCalle", tiempoMuerte);			
		}else if(colider.transform.tag == "Player" && chocado == 0){
			ChoqueSound.Play();
			if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, rotacionInicial.y)) > 15){
				enCalle = 2;
				chocado = 1;
				this.CancelInvoke("mataAutoChoque");//si no colision
				this.CancelInvoke("mataAutoFueraCalle");//si no colision
				this.Invoke("mataAutoChoque", tiempoMuerte);	
			}
		}
	}
	
	void OnCollisionExit(Collision colider){//colisiones

		// Starts off-road removal only when the car was on the road, the latest collision was not
		// a road and no such timer is pending.
		if(colider.transform.tag == "calles" && enCalle == 1 && coliderCambio != colider.transform.tag && !IsInvoking("mataAutoFueraCalle")){
			enCalle = 2;
			this.CancelInvoke("mataAutoChoque");//si no colision
			this.CancelInvoke("mataAutoFueraCalle");//si no colision
			this.Invoke("mataAutoFueraCalle", tiempoMuerte);
		}
	}
	
	void OnTriggerEnter(Collider colider){//colision		
		// Reaching the end trigger of its own direction fades and respawns the car.
		if(colider.tag == "finPistaS1" && sentido == 1){//si colision		
			mataAutoReset();
		}else if(colider.tag == "finPistaS2" && sentido == 2){//si colision		
			mataAutoReset();
		}else if(colider.tag == "autoTrafico"){
			autoTrafico coche = colider.transform.GetComponent<autoTrafico>();
			// A dodge starts only with no current target, a slower car ahead and phase 0; the side
			// is random and phase 3 begins with one steering step at once.
			if(idElegido == string.Empty && velocidad > coche.velocidad && faseEsquivar == 0){		
				idElegido = colider.transform.GetInstanceID().ToString();
				int sentido = UnityEngine.Random.Range(0, 2);
				if(sentido == 1){
					anguloEsquivar = anguloVolante;
				}else{
					anguloEsquivar = -anguloVolante;
				}
				faseEsquivar = 3;
				esquivarAuto();
			}
		}
	}
	
	void OnTriggerExit(Collider colider){//colision
		// Leaving the far end trigger of the other direction clears the lane flag so one waiting
		// car of this lane can respawn.
		if(colider.tag == "finPistaS2" && sentido == 1){//si colision	
			if(!triggerOut){
				triggerOut = true;
				staticVars.MATRIX_APARICION[idHoV,idMatrix,sentido-1] = 0;	
				this.Invoke("setTriggerOut", 1.5f);		
			}
		}else if(colider.tag == "finPistaS1" && sentido == 2 && !triggerOut){//si colision
			triggerOut = true;
			staticVars.MATRIX_APARICION[idHoV,idMatrix,sentido-1] = 0;
			this.Invoke("setTriggerOut", 1.5f);
		}
	}
	
	void setTriggerOut(){
		triggerOut = false;
	}
	
	/// <summary>
	/// Cancelling both timers means overlapping crash and off-road events fade the car only once;
	/// the fade is skipped while the body is kinematic.
	/// </summary>
	void mataAutoFueraCalle(){//mata auto chocado
		this.CancelInvoke("mataAutoChoque");//mata el invoke de mataAutoChoque si aun existe de otro choque al mismo tiempo
		this.CancelInvoke("mataAutoFueraCalle");//mata el invoke de mataAutoFueraCalle si aun existe de otro choque al mismo tiempo
		timeReset = 0f;
		posibleReset = false;
		if(!rigidbody.isKinematic){
			hacerAlpha();
		}
	}
	
	void mataAutoChoque(){//mata auto chocado
		this.CancelInvoke("mataAutoChoque");//mata el invoke de mataAutoChoque si aun existe de otro choque al mismo tiempo
		this.CancelInvoke("mataAutoFueraCalle");//mata el invoke de mataAutoFueraCalle si aun existe de otro choque al mismo tiempo
		timeReset = 0f;
		posibleReset = false;
		if(!rigidbody.isKinematic){
			hacerAlpha();	
		}
	}
	
	/// <summary>
	/// Unlike the other two removals it fades even when the body is kinematic.
	/// </summary>
	void mataAutoReset(){//mata auto reset
		this.CancelInvoke("mataAutoChoque");
		this.CancelInvoke("mataAutoFueraCalle");
		timeReset = 0f;
		posibleReset = false;
		hacerAlpha();
		
	}
	
	void hacerAlpha(){
		
		// Runs once per life, since reaparicionFlag must be 0 and becomes 1, and only while
		// flagIngameProgress is below 4.
		if(reaparicionFlag == 0 && staticVars.flagIngameProgress < 4){

			reaparicionFlag = 1;
			SetLayerRecursively(this.gameObject,8);
			sombra.renderer.enabled = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.inertiaTensorRotation = Quaternion.identity;
			rigidbody.isKinematic = true;
			rigidbody.isKinematic = false;
			carroseria.renderer.material = materialT;
			// The "_Color" alpha of the copied material tweens to 0 over 2 seconds with sine
			// easing, and reseteaBody runs when it ends.
			_tween = Go.to(materialT,2f, new GoTweenConfig().materialColor( new Color(1f,1f,1f,0f), "_Color", false).setEaseType( GoEaseType.SineOut ) );
			_tween.setOnCompleteHandler( c =>{reseteaBody();} );
		}
	}
	
	void reseteaBody(){
		// In a race (faseMenu 4) the faded car is hidden and queued for a respawn.
		if(staticVars.faseMenu == 4){
			carroseria.renderer.enabled = false;
			// Restores full alpha on the copied material so the next fade starts opaque.
			materialT.color = new Color(1f,1f,1f,1f);
			carroseria.renderer.material = materialN;
			faseEsquivar = -1;
			velocidadUsada = false;
			reaparicionFlag = 2;
		}
	}
	
	void FixedUpdate(){//cada frame
		// Normal driving runs unless a shift request is active (parameter 0 not 0) for this car's
		// idHoV.
		if(staticVars.cambiaAutosParametros[0] == 0 || staticVars.cambiaAutosParametros[1] != idHoV){
			if(traslado)
				traslado = false;			
			if(reaparicionFlag == 0){
				// enSuelo also updates enCalle and posibleReset, so it must run before the
				// velocity and reset checks below.
				suelo = enSuelo();
				if((enCalle == 1 ) && suelo && !IsInvoking("mataAutoFueraCalle")){//si no colision y esta dentro de la calle y no esta siendo chocado 

					// Velocity is replaced, not added, each step, so the car holds exactly
					// velocidad along its own forward axis.
					rigidbody.velocity = transform.TransformDirection(0,0,velocidad);
				}
				// In the air the shadow hides and the car stops until its wheels touch again.
				if(!suelo && sombra.renderer.enabled){
					sombra.renderer.enabled = false;
					velocidadUsada = false;
					rigidbody.velocity = Vector3.zero;				
				}else if(suelo && !sombra.renderer.enabled){
					sombra.renderer.enabled = true;
				}
				
				if(posibleReset){
					// Time.deltaTime inside FixedUpdate is the fixed step; with 0.02 s steps, 150
					// steps in a row with three wheels up reach 3 seconds and force a reset.
					timeReset = timeReset+Time.deltaTime;
				}else{
					timeReset = 0f;
				}
				
				if(timeReset >= 3f){
					timeReset = 0f;
					posibleReset = false;
					this.CancelInvoke("mataAutoChoque");
					this.CancelInvoke("mataAutoFueraCalle");
					mataAutoReset();
				}
				
				
				controlEsquivar();
			}else if(reaparicionFlag == 2 && staticVars.MATRIX_APARICION[idHoV,idMatrix,sentido-1] == 0){
				staticVars.MATRIX_APARICION[idHoV,idMatrix,sentido-1] = 1;
				reaparicionFlag = 3;
				reAparicion();
			}
		
		}else if(!traslado){
			traslado = true;
			staticVars.numAutosCambiados++;
			if(staticVars.cambiaAutosParametros[2] == 1){
				if(ejePolar == "z"){
					int idMatrixF = staticVars.cambiaAutosParametros[3]+1;
					int aux = idMatrixF - idMatrix;
					float rango = staticVars.separacionCruces * aux;
					
					transform.position = new Vector3(transform.position.x-rango,transform.position.y,transform.position.z);
					rangoAparicionDe.x = rangoAparicionDe.x-rango;
					rangoAparicionHasta.x = rangoAparicionHasta.x-rango;
					idMatrix = idMatrixF;
				}else if(ejePolar == "x"){
					int idMatrixF = staticVars.cambiaAutosParametros[3]+1;
					int aux = idMatrixF - idMatrix;
					float rango = staticVars.separacionCruces * aux;
					
					transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+rango);
					rangoAparicionDe.z = rangoAparicionDe.z+rango;
					rangoAparicionHasta.z = rangoAparicionHasta.z+rango;
					idMatrix = idMatrixF;
				}
			}else{
				if(ejePolar == "z"){
					int idMatrixF = staticVars.cambiaAutosParametros[3]-1;
					int aux = idMatrixF - idMatrix;
					float rango = staticVars.separacionCruces * aux;
					
					transform.position = new Vector3(transform.position.x-rango,transform.position.y,transform.position.z);
					rangoAparicionDe.x = rangoAparicionDe.x-rango;
					rangoAparicionHasta.x = rangoAparicionHasta.x-rango;
					idMatrix = idMatrixF;
				}else if(ejePolar == "x"){
					int idMatrixF = staticVars.cambiaAutosParametros[3]-1;
					int aux = idMatrixF - idMatrix;
					float rango = staticVars.separacionCruces * aux;
					
					transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+rango);
					rangoAparicionDe.z = rangoAparicionDe.z+rango;
					rangoAparicionHasta.z = rangoAparicionHasta.z+rango;
					idMatrix = idMatrixF;
				}
			}
			
			// The car whose move brings the count to numAutosTrafico clears the request and
			// counter, so cars drive normally from the next step.
			if(staticVars.numAutosCambiados == staticVars.numAutosTrafico){
				staticVars.cambiaAutosParametros[0]=0;
				staticVars.cambiaAutosParametros[1]=0;
				staticVars.cambiaAutosParametros[2]=0;
				staticVars.cambiaAutosParametros[3]=0;
				staticVars.numAutosCambiados = 0;
			}
		}

	}

	void empezarEsquivar(){
		faseEsquivar = 2;
	}
	
	/// <summary>
	/// Phases: 0 straightens, 2 picks a side from the revision flags, 3 steers once and schedules
	/// phase 5 after 0.25 s, 4 keeps steering, 5 straightens back; -1 matches no branch, so a
	/// crashed car keeps its heading.
	/// </summary>
	void controlEsquivar(){
		if(faseEsquivar == 0){//si no ha sido invocado aun
			float diferenciaAngulos = Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, rotacionInicial.y));
			// Off by more than 2 degrees the heading eases back; between 0.1 and 2 it snaps to
			// rotacionInicial.
			if(diferenciaAngulos > 2){	
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotacionInicial.x,rotacionInicial.y,rotacionInicial.z), staticVars.deltaTime * 2);
			}
			else if(diferenciaAngulos > 0.1f){
				transform.localEulerAngles = rotacionInicial;
			}
		}else if(faseEsquivar == 2){//esquivar auto
			// No flags means a random side, only the right flag steers to the negative angle, only
			// the left to the positive, and both cancel the dodge; flags are cleared after each
			// choice.
			if(revisionDerecha == 0 && revisionIzquierda == 0){
				int sentido = UnityEngine.Random.Range(0, 2);
				if(sentido == 1){
					anguloEsquivar = anguloVolante;
				}else{
					anguloEsquivar = -anguloVolante;
				}
				faseEsquivar = 3;
				revisionDerecha = 0;
				revisionIzquierda = 0;
			}else if(revisionIzquierda == 0 && revisionDerecha == 1){
				anguloEsquivar = -anguloVolante;
				faseEsquivar = 3;
				revisionDerecha = 0;
				revisionIzquierda = 0;
			}else if(revisionIzquierda == 1 && revisionDerecha == 0){
				anguloEsquivar = anguloVolante;
				faseEsquivar = 3;
				revisionDerecha = 0;
				revisionIzquierda = 0;
			}else if(revisionDerecha == 1 && revisionIzquierda == 1){
				faseEsquivar = 0;
				revisionDerecha = 0;
				revisionIzquierda = 0;
			}
		}else if(faseEsquivar == 3){
			esquivarAuto();
			faseEsquivar = 4;
			// Cancelling first keeps a single pending call and restarts the 0.25 s wait.
			this.CancelInvoke("empezarEnderesarAuto");
			this.Invoke("empezarEnderesarAuto",0.25f);
		}else if(faseEsquivar == 4){
			if(chocado == 0)
				esquivarAuto();
		}else if(faseEsquivar == 5 && chocado == 0){		
			enderesaAuto();
		}
	}

	void empezarEnderesarAuto(){
		
		faseEsquivar = 5;
	}
	
	void esquivarAuto(){
		// Each call turns 2*staticVars.deltaTime of the remaining rotation toward the offset
		// heading, so the turn eases in instead of snapping.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotacionInicial.x,rotacionInicial.y+anguloEsquivar,rotacionInicial.z), staticVars.deltaTime * 2);
	}
	
	void enderesaAuto(){
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotacionInicial.x,rotacionInicial.y,rotacionInicial.z), Time.deltaTime * 2);
		// Once within 2 degrees the car snaps straight and the dodge ends, freeing it to pick a
		// new target.
		if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, rotacionInicial.y)) <= 2){
			faseEsquivar = 0;
			idElegido = string.Empty;
			transform.eulerAngles = rotacionInicial;
		}		
	}
	
	
	/// <summary>
	/// Counts wheels with no ground hit: one lifted wheel still counts as grounded, two make the
	/// car airborne and off the road, and three or more also arm the reset timer.
	/// </summary>
	bool enSuelo(){
		WheelHit wheelHit;
		wheelHit = new WheelHit ();
		int contRuedas = 0;
		bool wheelCheck=WheelFL.GetGroundHit(out wheelHit);
		if(!wheelCheck) contRuedas++;
		wheelCheck=WheelFR.GetGroundHit(out wheelHit);
		if(!wheelCheck) contRuedas++;
		
		wheelCheck=WheelRL.GetGroundHit(out wheelHit);
		if(!wheelCheck) contRuedas++;
		wheelCheck=WheelRR.GetGroundHit(out wheelHit);
		if(!wheelCheck) contRuedas++;
		
		if(contRuedas >= 3){
			posibleReset = true;
		}else{
			posibleReset = false;
		}
		if(contRuedas > 1){			
			enCalle = 2;
			return(false);
		}else{
			enCalle = 1;
			return(true);
		}
	}
}
