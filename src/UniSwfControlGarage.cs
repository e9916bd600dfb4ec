/*
 * Drives the garage and track-select screens: it loads the SWF panels, pins each to a screen edge,
 * and steps through the 3D cars while showing each car's name, cost, lock state and stat bars.
 * setStage must run first to build every clip and the car array; ini then adds the panels to the
 * stage and shows the saved car. The static `staticVars.faseMenu` picks what a button does: 2 is
 * car choice and 3 is track choice. Choosing a track sets it to 4 and arms a frame counter. Update
 * reads that counter to load the race scene a few frames later.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;
using pumpkin.events;

public class UniSwfControlGarage : MonoBehaviour
{
	
	private Stage stage;
	
	private MovieClip garageMC;
	/// <summary>
	/// Number of stat bars; Update ends a stat animation once flagStats counts this many stopped
	/// bars.
	/// </summary>
	private int numStats = 4;
	private MovieClip topLeftMC;
	private MovieClip topCenterMC;
	private MovieClip topRightMC;
	private MovieClip botLeftMC;
	private MovieClip botRightMC;
	private MovieClip botCenterMC;
	
	private MovieClip handlingMC;
	private MovieClip driftingMC;
	private MovieClip accelerationMC;
	private MovieClip topspeedMC;
	
	private MovieClip backbMC;
	private MovieClip playbMC;
	private MovieClip nextbMC;
	private MovieClip morebMC;
	private MovieClip lantavikb;
	private MovieClip unlockbMC;
	private TextField costtMC;
	private TextField totalCashMC;
	private TextField tituloMC;
	private MovieClip candadoMC;
	private MovieClip starsContainerMC;
	private MovieClip starsMC;
	private TextField scoreMC;

	/// <summary>
	/// Zero-based index into arrayCars and staticVars.autos, whereas staticVars.carSelected stores
	/// it plus one.
	/// </summary>
	private int indexCar;
	private int indexPista = 1;
	/// <summary>
	/// True while the stat bars or the padlock animation are running; back and next ignore clicks
	/// until Update or finCandado clears it.
	/// </summary>
	private bool enCambio;
	private int flagStats;
	
	//audio
	public AudioSource musica;
	
	/// <summary>
	/// Zero means idle; playGame sets it to 1 and Update raises it each frame, loading the race
	/// when it reaches 4.
	/// </summary>
	private int iniciarGame;
	
	private Transform[] arrayCars;
	public GameObject cars;
	
	/// <summary>
	/// Both are filled in setStage from car02's position: posIni is where the shown car sits and
	/// posFin where the hidden cars sit.
	/// </summary>
	public Vector3 posIni;
	public Vector3 posFin;
	
	public AudioSource botonClick;
	public Material materialSelector;
	
	
	public Texture[] texturas;
	public Texture[] texturasLock;
	
	public Transform selectorPistas;
	
	public Camera camara1;
	public GameObject camaraGarage;
	
	public Transform sombraAutos;
	public Transform sombraPistas;
	
	public AudioSource musicaTrack;
	
	private MovieClip missionSelectMC;
	
	/// <summary>
	/// Frame label at which Update stops the star clip; it is cleared after the stop so the check
	/// does not fire again.
	/// </summary>
	private string playStars;
	
	private MovieClip[] missionMC;
	
	private loadAd adObsadex;
	
	// Use this for initialization
	void Start () 
	{
		// The ad component is looked up by object name, so a scene without an object called
		// "AdObsadex" leaves this null and the track start in playGame fails.
		adObsadex = GameObject.Find ("AdObsadex").GetComponent<loadAd>();
		
	}
	
	public void setStage(Stage stage){
		
		
		iniciarGame = 0;
		
		indexCar = 0;
		enCambio = false;
		
		flagStats = 0;
		
		
		this.stage = stage;
		
		staticVars.stage2dPass = stage;
		
		MovieClipOverlayCameraBehaviour.instance.multitouch = true;
		
		//seteo la primera textura del button seleccionar pista
		materialSelector.mainTexture = texturas[0];
		indexPista = 1;
		sombraAutos.renderer.enabled = true;
		
		camaraGarage.animation.Play("Take 001");
		
		
		// Finds children named "car01", "car02" and so on, then pushes every car after the first
		// 10 units forward on local z. It needs at least two cars, because index 1 is read below.
		arrayCars = new Transform[staticVars.numAutos];
		for(int i=1;i<=staticVars.numAutos;i++){

			arrayCars[i-1] = cars.transform.FindChild("car0"+i).transform;
			if(i!=1){
				arrayCars[i-1].localPosition  = new Vector3(arrayCars[i-1].localPosition.x,arrayCars[i-1].localPosition.y,arrayCars[i-1].localPosition.z+10);
			}
		}
		
		// Because car02 was already pushed +10, posIni holds its original z and posFin the pushed
		// z. For example, an original z of 5 gives posIni.z = 5 and posFin.z = 15.
		posIni = new Vector3(arrayCars[1].localPosition.x,arrayCars[1].localPosition.y,arrayCars[1].localPosition.z-10);
		posFin = new Vector3(arrayCars[1].localPosition.x,arrayCars[1].localPosition.y,arrayCars[1].localPosition.z);
		
		Debug.Log(posIni);
		Debug.Log(posFin);
		
		
		
		
		garageMC = new MovieClip("swfs/main01.swf:mc_select");
		
		
		missionSelectMC = new MovieClip("swfs/select.swf:mc_selectA");
		// Layout is authored for 1136x640, so each panel is scaled by the screen ratio. At
		// 2272x1280 both scales are 2, and a 1136x640 screen leaves them at 1.
		missionSelectMC.scaleY = Screen.height/640f;
		missionSelectMC.scaleX = Screen.width/1136f; 
		missionSelectMC.x = Screen.width/2f;
		missionSelectMC.y = Screen.height/2f;
		
		missionMC = new MovieClip[11]; 
		
		// Mission clips are named "m01", "m02" and so on, and playGame later parses the digits
		// after "m0" back into the track number. The array holds 11 slots, so totalTracks must not
		// exceed 11.
		for(int i=0;i<staticVars.totalTracks;i++){
			
			missionMC[i] = missionSelectMC.getChildByName<MovieClip>("m0"+(i+1));
			missionMC[i].addEventListener(MouseEvent.CLICK,this.playGame);
			
		}
		
		missionSelectMC.visible = true;
		
		seteaMissions();
		
		//top izquierda
		topLeftMC = garageMC.getChildByName<MovieClip>("topLeft");
		topLeftMC.scaleY = Screen.height/640f;
		topLeftMC.scaleX = Screen.width/1136f; 
		topLeftMC.x = 0;
		topLeftMC.y = 0;
		
		handlingMC = topLeftMC.getChildByName<MovieClip>("handling");
		driftingMC = topLeftMC.getChildByName<MovieClip>("drifting");
		accelerationMC = topLeftMC.getChildByName<MovieClip>("acceleration");
		topspeedMC = topLeftMC.getChildByName<MovieClip>("topspeed");
		
		
		//top center
		topCenterMC = garageMC.getChildByName<MovieClip>("topCenter");
		topCenterMC.scaleY = Screen.height/640f;
		topCenterMC.scaleX = Screen.width/1136f; 
		topCenterMC.x = Screen.width/2f;
		topCenterMC.y = 0;
		tituloMC = topCenterMC.getChildByName<TextField>("namet");
		
		starsContainerMC =  topCenterMC.getChildByName<MovieClip>("starsContainer");
		starsMC =  starsContainerMC.getChildByName<MovieClip>("starsC");
		starsMC =  starsMC.getChildByName<MovieClip>("stars");
		
		scoreMC = starsContainerMC.getChildByName<TextField>("scoret");
		
		starsContainerMC.visible = false;
		
		topCenterMC.gotoAndStop(1);
		
		//top derecha
		topRightMC = garageMC.getChildByName<MovieClip>("topRight");
		topRightMC.scaleY = Screen.height/640f;
		topRightMC.scaleX = Screen.width/1136f; 
		// Anchored half the panel's own width right of centre, using the width after scaling.
		topRightMC.x = Screen.width/2f + topRightMC.width/2;
		topRightMC.y = 0;
		
		totalCashMC = topRightMC.getChildByName<TextField>("puntost");
		
		
		//bottom center
		botCenterMC = garageMC.getChildByName<MovieClip>("botCenter");
		botCenterMC.scaleY = Screen.height/640f;
		botCenterMC.scaleX = Screen.width/1136f; 
		botCenterMC.x = Screen.width/2f;
		botCenterMC.y = Screen.height;
		costtMC = botCenterMC.getChildByName<TextField>("costt");
		
		
		candadoMC = botCenterMC.getChildByName<MovieClip>("candado");
		candadoMC.gotoAndStop("ini");
		
		unlockbMC = botCenterMC.getChildByName<MovieClip>("unlockb");
		unlockbMC.addEventListener(MouseEvent.MOUSE_DOWN,this.unlockAuto);
		
		lantavikb = botCenterMC.getChildByName<MovieClip>("lantavikb");
		lantavikb.addEventListener(MouseEvent.MOUSE_DOWN,this.lantavikClick);
		
		
		//bottom left
		botLeftMC = garageMC.getChildByName<MovieClip>("botLeft");
		botLeftMC.scaleY = Screen.height/640f;
		botLeftMC.scaleX = Screen.width/1136f; 
		botLeftMC.x = 0;
		botLeftMC.y = Screen.height;
		//back button 
		backbMC = botLeftMC.getChildByName<MovieClip>("leftb");
		backbMC.addEventListener(MouseEvent.MOUSE_DOWN,this.back);
		    
		morebMC = botLeftMC.getChildByName<MovieClip>("moreb");
		morebMC.addEventListener(MouseEvent.MOUSE_DOWN,this.moreGames);
		
		//bottom right
		botRightMC = garageMC.getChildByName<MovieClip>("botRight");
		playbMC = botRightMC.getChildByName<MovieClip>("playb");
		playbMC.addEventListener(MouseEvent.MOUSE_DOWN,this.playGame);
		botRightMC.scaleY = Screen.height/640f;
		botRightMC.scaleX = Screen.width/1136f; 
		botRightMC.x = Screen.width;
		botRightMC.y = Screen.height;	
		//next button 
		nextbMC = botRightMC.getChildByName<MovieClip>("rightb");
		nextbMC.addEventListener(MouseEvent.MOUSE_DOWN,this.next);
		
	
		// Shows a pending interstitial ad when one is already loaded, once the screen is built.
		if(staticVars.interAdListo())
		{
			staticVars.muestraInterAd ();
		}
		
		
	}
	
	/// <summary>
	/// Frame 1 of a mission clip marks a track whose star requirement is above the player's coins,
	/// and playGame refuses clicks on that frame. Otherwise the frame is starsLevels + 2, so 0
	/// stars shows frame 2 and 2 stars shows frame 4.
	/// </summary>
	public void seteaMissions(){
		
		for(int i=0;i<staticVars.totalTracks;i++){
			
			missionMC[i].getChildByName<TextField>("stars").text = staticVars.arrayMissionsStars[i].ToString();
			missionMC[i].getChildByName<MovieClip>("level").gotoAndStop(i+1);
		
			if(staticVars.arrayMissionsStars[i]>staticVars.coins){
				missionMC[i].gotoAndStop(1);
				
			}else{
				Debug.Log("las estrellas q trengo en el level "+i+" "+staticVars.starsLevels[i]);
				missionMC[i].gotoAndStop(staticVars.starsLevels[i]+2);
			}	
		}
		
	}
	
	public void ini(){
		
		
		stage.addChild(topLeftMC);
		stage.addChild(topCenterMC);
		stage.addChild(topRightMC);
		
		stage.addChild(botLeftMC);
		stage.addChild(botCenterMC);
		stage.addChild(botRightMC);
		
		// The mission picker joins the stage here but stays hidden until playGame moves from car
		// choice to track choice.
		stage.addChild(missionSelectMC);
		
		missionSelectMC.visible = false;
		
		seteaParametros();
		
		seteaCash();
		
		camara1.enabled = true;
		
		iniSelector();
		
		
	}
	
	
	private void iniSelector(){
		
		
		
		// carSelected is one-based and 0 means none saved, so 3 selects index 2 and 0 selects
		// index 0. A value equal to numAutos wraps to the first car.
		if(staticVars.carSelected>0){
				
			indexCar = staticVars.carSelected-1;
			
			
		}else{
			indexCar = 0;
		}
		
		if(indexCar==staticVars.numAutos){
			indexCar=0;
		}
		
		// Moves every car to the hidden spot and only the chosen one to the display spot, then
		// restarts the animation on the cars object from its start.
		for(int i=0;i<staticVars.numAutos;i++){
			arrayCars[i].localPosition = posFin;
		}
		
		arrayCars[indexCar].localPosition = posIni;
		
		cars.animation.Stop("Take 001");
		cars.animation.Play("Take 001",PlayMode.StopAll);
		
		seteaParametros();
		
	}
	
	private void iniPista(){
		
		if(staticVars.currentLevel>0){
				
			indexPista = staticVars.currentLevel;
		
			if(staticVars.tipoRetorno==2){
				indexPista = indexPista + 1;
			}
			
		}else{
			indexPista = 1;
		}
		
		Debug.Log("el currentLEvel!! "+staticVars.currentLevel);
		
		if(indexPista > 1){
			
			
			if(staticVars.pcVersion){
				
				if(indexPista == 2){
					indexPista = 1;
				}else if(indexPista == 5){
					indexPista = 4;
				}
				
				materialSelector.mainTexture = texturas[indexPista-1];
				playbMC.visible = true;
			}else{
				if(((indexPista-1)>0) && (staticVars.starsLevels[indexPista-2] == 0))
				{
					materialSelector.mainTexture = texturasLock[indexPista-1];
					playbMC.visible = false;	
				}else{
					materialSelector.mainTexture = texturas[indexPista-1];
					playbMC.visible = true;
				}	
			}	
		}
		
		starsMC.gotoAndStop("finStars"+0);
		
		if(staticVars.starsLevels[indexPista-1]>0){
			starsMC.gotoAndPlay("finStars0");
			playStars = "finStars"+staticVars.starsLevels[indexPista-1];	
		}
		
	}
	
	
	/// <summary>
	/// Shows or hides the padlock and unlock button together. Hiding them also blanks the cost
	/// text, so unlocked cars show no price.
	/// </summary>
	private void visibleCandado(bool tipo){
		
		botCenterMC.getChildByName<MovieClip>("candado").visible = tipo;
		botCenterMC.getChildByName<MovieClip>("unlockb").visible = tipo;
		
		if(!tipo)
		{
			botCenterMC.getChildByName<TextField>("costt").text = string.Empty;	
		}
		
	}
	
	private void seteaCash(){
		// configStars formats the coin count. The same text goes to the garage counter and to the
		// counter inside the mission picker.
		totalCashMC.text = staticVars.configStars(staticVars.coins.ToString());
		missionSelectMC.getChildByName<MovieClip>("stars").getChildByName<TextField>("starst").text 
			= staticVars.configStars(staticVars.coins.ToString());
	}
	
	private void back(CEvent e){
		
		botonClick.Play();
		if(staticVars.faseMenu == 2){
			if(!enCambio)
			{
				
				candadoMC.gotoAndStop("ini");
				
				indexCar = indexCar-1;
				
				// Wraps backwards. With 4 cars, pressing back on index 0 selects index 3.
				if(indexCar<0)
				{
					indexCar=staticVars.numAutos-1;	
				}
				
				
				for(int i=0;i<staticVars.numAutos;i++){
					arrayCars[i].localPosition = posFin;
				}
				
				arrayCars[indexCar].localPosition = posIni;
				
				cars.animation.Stop("Take 001");
				cars.animation.Play("Take 001",PlayMode.StopAll);
				
				seteaParametros();
				
			}	
		}else if(staticVars.faseMenu == 3){
	
		}
		
	}
	
	private void next(CEvent e){
		
		botonClick.Play();
		if(staticVars.faseMenu == 2){
			
			if(!enCambio)
			{
				
				candadoMC.gotoAndStop("ini");
				
				indexCar = indexCar+1;
				
				// Wraps forwards. With 4 cars, pressing next on index 3 selects index 0.
				if(indexCar==staticVars.numAutos)
				{
					indexCar=0;	
				}
				
				
				for(int i=0;i<staticVars.numAutos;i++){
					arrayCars[i].localPosition = posFin;
				}
				
				arrayCars[indexCar].localPosition = posIni;
				
				cars.animation.Stop("Take 001");
				cars.animation.Play("Take 001",PlayMode.StopAll);
				
				seteaParametros();
				
				
			}	
			
		}else if(staticVars.faseMenu == 3){
	
		}
		
	}
	
	private void unlockAuto(CEvent e){
		
		botonClick.Play();
		// Buying needs coins at least equal to the car's cost. The coin total and an
		// "auto<index>_creado" flag are written to PlayerPrefs, and the padlock animation starts.
		// The car itself is marked unlocked only when finCandado runs.
		if(staticVars.coins>=staticVars.autos[indexCar].getCost()){
		
			enCambio = true;
		
			PlayerPrefs.SetInt("coins",(int)staticVars.coins);
			PlayerPrefs.SetInt("auto"+indexCar+"_creado",1);
		
			candadoMC.gotoAndPlay("ini");
			// Registers finCandado as the frame script for the padlock's "fin" label, so unlocking
			// finishes when the animation reaches that frame.
			candadoMC.addFrameScript("fin",this.finCandado);
			
		}
	}
	
	private void finCandado(CEvent e){
	
		enCambio = false;
		
		// Holds the padlock on its last frame, then marks the car unlocked and refreshes the
		// panels and the coin text.
		candadoMC.gotoAndStop("fin");
		
		visibleCandado(false);
		playbMC.visible = true;
		staticVars.autos[indexCar].setUnlock();
		seteaParametros();
		seteaCash();
		
	}
	
	private void seteaParametros(){
		
		
		// Restarting all four bars from frame 1 with enCambio set lets Update stop each bar at the
		// frame that equals the car's stat. For example, a handling of 7 leaves the handling bar
		// on frame 7.
		enCambio = true;
		

		tituloMC.text = staticVars.autos[indexCar].getNombre();
		
		costtMC.text =  staticVars.configStars(staticVars.autos[indexCar].getCost().ToString());
		
		handlingMC.gotoAndPlay(1);
		driftingMC.gotoAndPlay(1);
		accelerationMC.gotoAndPlay(1);
		topspeedMC.gotoAndPlay(1);
		
		// getUnlock returns 1 for an owned car. An owned car hides the padlock and shows play; a
		// locked car shows the padlock and its price and hides play.
		if(staticVars.autos[indexCar].getUnlock() == 1){	
			visibleCandado(false);
			playbMC.visible = true;
		}else{
			visibleCandado(true);
			playbMC.visible = false;
		}
	}
	
	/// <summary>
	/// Each stop helper halts one bar and adds one to flagStats; Update compares flagStats against
	/// numStats.
	/// </summary>
	private void stopHandling(){
	
		handlingMC.stop();
		flagStats = flagStats+1;	
	}
	
	private void stopDrifting(){
	
		driftingMC.stop();
		flagStats = flagStats+1;
	}
	
	private void stopAcceleration(){
		accelerationMC.stop();
		flagStats = flagStats+1;
	}
	
	private void stopTopspeed(){
		topspeedMC.stop();
		flagStats = flagStats+1;
	}
	
	private void playGame(CEvent e){
		
		botonClick.Play();
		// The first press confirms the car: it saves carSelected one-based, hides the garage
		// panels and opens the mission picker. In phase 3 the same handler serves the mission
		// clips.
		if(staticVars.faseMenu == 2){
			staticVars.faseMenu = 3;
			PlayerPrefs.SetInt("faseMenu",3);
			staticVars.carSelected = indexCar+1;
			sombraAutos.renderer.enabled = false;
			ocultaMenu();
			tituloMC.visible = false;
			missionSelectMC.visible = true;
			if(GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/Garage start Car select was "+staticVars.autos[indexCar].getNombre());
			
		}else if(staticVars.faseMenu == 3){
			
			
			//voy a mirar si esta pasado de nivel o no 
			
			Sprite clicked = e.target as Sprite;
			// The clicked sprite sits two levels inside its mission clip, so the grandparent is
			// the clip whose name carries the track number.
			MovieClip mission = clicked.parent.parent as MovieClip;
			
			Debug.Log(mission.name);
			
			Debug.Log(mission.name.Substring(2));
			
			
			// Frame 1 is the locked state set by seteaMissions, so locked tracks ignore the click.
			// Otherwise "m03" yields "03" and track 3.
			if(mission.currentFrame != 1){
			
				indexPista = int.Parse(mission.name.Substring(2));
				
				adObsadex.enabled = false;
				
				if(adObsadex.loaded == 2)
				{
					// When loaded equals 2 the ad button is shifted 1000 units along x, and its y
					// and z are set to 0.
					adObsadex.adBoton.position = new Vector3(adObsadex.adBoton.position.x + 1000, 0, 0);	
				}
				GameObject.Find("UICamera").GetComponent<Camera>().enabled = false;
				stage.addChild(staticVars.loadingMC);
				staticVars.faseMenu = 4;
				PlayerPrefs.SetInt("faseMenu",4);
				// Starting the counter here, rather than loading now, lets the loading clip added
				// above show for a few frames before Update loads the scene.
				iniciarGame = 1;
				if(GoogleAnalytics.instance)
					GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/Garage start Track select was Track number "+indexPista);
				
			
			}
			
		
		
		}
		
	}
	
	/// <summary>
	/// Lifts the whole cars object 100 units and hides the panels. botCenterMC stays visible, and
	/// only its padlock, unlock button and cost text are cleared.
	/// </summary>
	private void ocultaMenu(){
		
		cars.animation.Stop("Take 001");
		
		cars.transform.position = new Vector3(cars.transform.position.x,cars.transform.position.y+100,cars.transform.position.z);
		
		topLeftMC.visible = false;
		topCenterMC.visible = false;
		topRightMC.visible = false;
		botLeftMC.visible = false;
		botRightMC.visible = false;
		visibleCandado(false);
	}
	
	private void moreGames(CEvent e){
		botonClick.Play();
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/Garage more games button");
		
		// The campaign comes from gameNameLink and the source from entry 2 of tipoBoton.
		// lantavikClick uses entry 1.
		Application.OpenURL("http://www.gameportal.example?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[2]+"&utm_content=ingame");
	}
	
	private void getGoogle(){
		botonClick.Play();
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/Get On Google Play Button main menu");
		Application.OpenURL("http://www.gameportal.example/android.php?utm_campaign="+staticVars.gameNameLink+"&utm_source=MOBILE");
	}
	
	
	// Update is called once per frame
	void Update () {
		// Stops the star clip once it reaches the label saved in playStars, then clears that
		// label.
		if(staticVars.faseMenu == 3){
			
			if(starsMC.currentLabel == playStars){
				starsMC.stop ();
				playStars = string.Empty;
			}
		}
		
		if(enCambio)
		{
			// Each frame, a bar still playing is stopped once its frame equals the car's stat.
			// After all four have stopped, flagStats reaches numStats and is reset, and enCambio
			// clears so back and next work again.
			if(flagStats == numStats)
			{
				enCambio = false;
				flagStats = 0;
			}else{
			
				if(handlingMC.getCurrentFrame() == staticVars.autos[indexCar].getHandling() && handlingMC.isPlaying)
					stopHandling();
				
				if(driftingMC.getCurrentFrame() == staticVars.autos[indexCar].getDrifting() && driftingMC.isPlaying)
					stopDrifting();
				
				if(accelerationMC.getCurrentFrame() == staticVars.autos[indexCar].getAcceleration() && accelerationMC.isPlaying)
					stopAcceleration();
			
				if(topspeedMC.getCurrentFrame() == staticVars.autos[indexCar].getTopspeed() && topspeedMC.isPlaying)
					stopTopspeed();
			
			}	
		}
		
		// The counter goes 1, 2, 3, 4 over successive frames after the click, and the frame that
		// finds it at 4 starts the race.
		if(iniciarGame==4){
			
			iniciarGame = 0;
			
			// Sets how many cars race on each of tracks 1 to 8. Any other track number leaves
			// staticVars.totalAutos unchanged.
			switch(indexPista){
				
				case 1:
					staticVars.totalAutos = 8;
				break;
				
				case 2:
					staticVars.totalAutos = 9;
				break;
				
				case 3:
					staticVars.totalAutos = 10;
				break;
				
				case 4:
					staticVars.totalAutos = 12;
				break;
					
				case 5:
					staticVars.totalAutos = 14;
				break;
					
				case 6:
					staticVars.totalAutos = 15;
				break;
				
				case 7:
					staticVars.totalAutos = 16;
				break;
				
				case 8:
					staticVars.totalAutos = 16;
				break;
				
			}
			
			
			// The track is stored as currentLevel and the race variables are reset. enOptions and
			// a play count that goes up by one are saved to PlayerPrefs before the "pista01" scene
			// loads.
			staticVars.currentLevel = indexPista;
			
			Debug.Log("vamos a jugar la pista "+staticVars.currentLevel);
			staticVars.iniciaVars();
			staticVars.enOptions = false;
			PlayerPrefs.SetInt("enOptions",0);
			staticVars.numPlays ++;
			PlayerPrefs.SetInt("numPlays",staticVars.numPlays);
			Application.LoadLevel("pista01");
			
		}else if(iniciarGame >=1){
			iniciarGame ++;
		}
	}
	
	private void lantavikClick(CEvent e){
		
		botonClick.Play();
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/Garage lantavik button");
		Application.OpenURL("http://www.gameportal.example?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[1]+"&utm_content=ingame");
	}
	
	
}
