/*
 * Runs the in-race HUD on a Flash-style display list (Stage, MovieClip, TextField) and shares game
 * state through the static staticVars class. Start takes the stage from the overlay camera. It
 * then pulls the corner panels out of one HUD clip, scales them from a 1136x640 layout to the
 * screen, anchors them to the edges and wires the touch handlers. Each Update smooths the
 * accelerometer into the steering axes and runs GenerarTiempo, which handles the intro and
 * tutorial, the 150-second countdown and the life drain. Update also reacts to
 * staticVars.flagIngameProgress: -1 before the intro ends, 0 during the countdown, 2 then 3 for
 * the life phase, and 5 then 6 for a win. finJuego ends the run: it shows the goal screen on a
 * loss, or grades stars and coins on a win.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.swf;
using pumpkin.events;

public class UniSwfControl : MonoBehaviour {
	/// <summary>
	/// Display root owned by the overlay camera; every HUD clip shown here is added to it.
	/// </summary>
	private Stage stage;
	private MovieClip hudMC;
	/// <summary>
	/// Each corner panel is a named child of hudMC; it is re-parented to the stage on its own and
	/// anchored to its own screen edge.
	/// </summary>
	private MovieClip topLeftMC,topCenterMC,topRightMC,centerMC,botLeftMC,botRightMC;
	/// <summary>
	/// timeMC shows the countdown seconds during phase 0 and the life value from phase 3 on.
	/// </summary>
	private TextField timeMC,velMC;
	/// <summary>
	/// Unit label used for the speed text's initial value and passed to the options screen on
	/// pause.
	/// </summary>
	private string velTypeMC;
	private MovieClip volante,freno,palanca;
	
	/// <summary>
	/// Refers to the same clip as topRightMC (set in Start).
	/// </summary>
	private MovieClip enfermosMCAnim;
	private MovieClip enfermosMC;
	private TextField latidosMC;

	private MovieClip pauseMC;

	/// <summary>
	/// Refers to the same clip as topCenterMC; frames 2 and 3 of that clip are the normal and hit
	/// look of the life display.
	/// </summary>
	private MovieClip timeBarMC;

	private MovieClip tutorialMC;

	/// <summary>
	/// Countdown budget in seconds; the run is lost when the elapsed time reaches it while the
	/// phase is still 0.
	/// </summary>
	private int TiempoEscena=150;
	private string playStars=string.Empty;
	
	/// <summary>
	/// Elapsed countdown seconds; it grows only in steps of at least one second (see timeRQ).
	/// </summary>
	private float tiempoEscenaF;
	
	private int segundosRestantes;
	private int segundosRestantesRedondeados;
	
	private int secsToStart=5;
	private int segundosQuePasanRedondeados;
	private float segundosQuePasan;

	/// <summary>
	/// Delay before poneHurry starts the run; the centre banner hides 1.5 s before that delay would
	/// end again, i.e. 2 s after poneHurry.
	/// </summary>
	private float tiempoEsperaAnim=3.5f;

	private int displMilesimas;
	private int displSegundos;
	private int displMinutos;
	private int segundos; 
	private int minutos;
		
	// del options y cosas varias
	private optionsContainer opcionesContenedor;
	private bool gameStarted=false;
	public bool lose=false;
	public bool win=false;
	private int empezarStars=0;
	private string tipoShare=""; 
	/// <summary>
	/// Becomes 1 once the tutorial has been added, so the per-frame GenerarTiempo call does not add
	/// it again.
	/// </summary>
	private int tutorialFlags=0;

	/// <summary>
	/// Tilt gain: a smoothed reading of 0.5 becomes 0.75 on the axis, and anything past about 0.67
	/// clamps to 1.
	/// </summary>
	private float sensH = 1.5f;
	private float sensV = 1.5f;
	/// <summary>
	/// Time constant of the accelerometer low-pass in Update; larger values react more slowly.
	/// </summary>
	private float smooth = 0.5f;
	private Vector2 posIni;
	private Vector3 zeroAc;
	private Vector3 curAc;
	
	/// <summary>
	/// Set to 1 by retryStage and to 2 by continueStage.
	/// </summary>
	private int tipoClick=0;
	/// <summary>
	/// GenerarTiempo runs each frame only while this is false.
	/// </summary>
	private bool hudChanged=false;

	private MovieClip goalMC;

	/// <summary>
	/// In phase 3, vida drops by 5 each time this counter reaches tiempoDescuento (10 s), for
	/// example from 200 to 150 after 100 s.
	/// </summary>
	private float contTiempoDescuento=0;
	private float tiempoDescuento=10;

	/// <summary>
	/// Collects frame time until at least one second has passed, then is folded into tiempoEscenaF.
	/// </summary>
	private float timeRQ;

	private void ResetAxes() { }
			
	void Start () {
		ResetAxes();
		// The camera name is set before the instance check so the overlay behaviour can find its
		// camera.
		MovieClipOverlayCameraBehaviour.overlayCameraName = "camara2D";
		// Without the overlay instance there is no stage, so Start returns before building
		// anything, including the block after this if/else.
		if (MovieClipOverlayCameraBehaviour.instance == null) {
			Debug.LogError("Failed to get MovieClipOverlayCameraBehaviour, ensure its attached to the MainCamera");
			return;
		}else{
			stage  = MovieClipOverlayCameraBehaviour.instance.stage;
			
			// The options container gets the stage here; apretarPauseMetodo later asks it to build
			// the pause screen.
			opcionesContenedor=new optionsContainer();
			opcionesContenedor.ini(stage);


			MovieClipOverlayCameraBehaviour.instance.multitouch=true;

			

			// hudMC is never added to the stage itself; only its named children are.
			hudMC = new MovieClip("swfs/hudA.swf:hud");

			tutorialMC= new MovieClip("swfs/tutorial.swf:mc_tutorial");
			// Scale is screen size over the 1136x640 layout; at 1920x1080 that gives scaleX 1.69
			// and scaleY 1.6875.
			tutorialMC.scaleY=Screen.height/640.0f;
			tutorialMC.scaleX=Screen.width/1136.0f;
			// The tutorial and goal clips are centred now but added to the stage only when needed.
			tutorialMC.x=Screen.width/2.0f;
			tutorialMC.y=Screen.height/2.0f;

			goalMC=new MovieClip("swfs/main01.swf:goalMC"); 
			goalMC.scaleY=Screen.height/640.0f; 
			goalMC.scaleX=Screen.width/1136.0f;
			goalMC.x=	Screen.width/2.0f;
			goalMC.y=	Screen.height/2.0f;
			// Goal-screen buttons are wired once here although the goal clip appears only at the
			// end of the run.
			poneEventosGoal();

			
			#region topLeftMC


			topLeftMC = hudMC.getChildByName<MovieClip>("topLeft");
			topLeftMC.scaleY=Screen.height/640.0f;
			topLeftMC.scaleX=Screen.width/1136.0f;
			topLeftMC.x=0;
			topLeftMC.y=0;
			
			velMC = topLeftMC.getChildByName<TextField>("speed");
			velTypeMC="kmh";
			velMC.text="000 "+velTypeMC;

			pauseMC=topLeftMC.getChildByName<MovieClip>("pause");
			#endregion


			#region topRightMC
			topRightMC = hudMC.getChildByName<MovieClip>("topRight");
			topRightMC.scaleY=Screen.height/640.0f;
			topRightMC.scaleX=Screen.width/1136.0f;
			// Placed at the right edge of the screen, with y at the top.
			topRightMC.x=Screen.width;
			topRightMC.y=0;


			enfermosMCAnim=topRightMC;

			enfermosMCAnim.gotoAndStop(1);

			// A frame script on label "fin" parks the top-right animation there through
			// detenerEnfermoAnim.
			enfermosMCAnim.addFrameScript("fin",detenerEnfermoAnim);



			enfermosMC=topRightMC.getChildByName<MovieClip>("enfermo");

			// The heartbeat text sits two levels down and mirrors staticVars.vida during the life
			// phase.
			latidosMC=enfermosMC.getChildByName<MovieClip>("enfermo").getChildByName<TextField>("vida");
			
			#endregion

			#region topCenterMC
			topCenterMC = hudMC.getChildByName<MovieClip>("topCenter");
			topCenterMC.scaleY=Screen.height/640.0f;
			topCenterMC.scaleX=Screen.width/1136.0f;
			topCenterMC.x=Screen.width/2.0f;
			topCenterMC.y=0;
			
			timeMC=topCenterMC.getChildByName<TextField>("timet");
			
			timeMC.text=TiempoEscena.ToString();
			
			
			// Alias kept so the reset below can address topCenterMC as the bar.
			timeBarMC=topCenterMC;


			#endregion

			#region botLeftMC 
			botLeftMC = hudMC.getChildByName<MovieClip>("botLeft");
			botLeftMC.scaleY=Screen.height/640.0f;
			botLeftMC.scaleX=Screen.width/1136.0f;
			botLeftMC.x=0;
			// Bottom panels use y = Screen.height, so they hang from the bottom edge.
			botLeftMC.y=(Screen.height);

			volante=botLeftMC.getChildByName<MovieClip>("volante");
			#endregion

			#region botRightMC
			botRightMC = hudMC.getChildByName<MovieClip>("botRight");
			botRightMC.scaleY=Screen.height/640.0f;
			botRightMC.scaleX=Screen.width/1136.0f;
			botRightMC.x=Screen.width;
			botRightMC.y=(Screen.height);

			freno=botRightMC.getChildByName<MovieClip>("freno");
			palanca=botRightMC.getChildByName<MovieClip>("turbo");
			#endregion

			// The centre banner is added after these, so it draws on top of the corner panels.
			stage.addChild(topLeftMC);
			stage.addChild(topRightMC);
			stage.addChild(topCenterMC);
			stage.addChild(botLeftMC);
			stage.addChild(botRightMC);

			poneEventosMouse();

			#region centerMC
			centerMC = hudMC.getChildByName<MovieClip>("center");
			centerMC.scaleY=Screen.height/640.0f;
			centerMC.scaleX=Screen.width/1136.0f;
			centerMC.x=0;
			centerMC.y=Screen.height/2.0f;
			stage.addChild(centerMC);
			#endregion

			timeBarMC.gotoAndStop(1);
			// Frame 3 is the low-speed lever state; GenerarTiempo switches between frames 1 and 3
			// around speed 20.
			palanca.gotoAndStop(3);
			

			// The block at the end of Start runs after this and sets the final wheel visibility:
			// hidden only when tipoControl is 1.
			seteaTipoControl();


			#region RDN
			// An interstitial ad is prepared now so finJuego can show it if ready.
			if(!staticVars.interAdListo()) {
				staticVars.preparaInterAd();
			}
			#endregion

			poneEventosMouse();


			// Kept hidden until GenerarTiempo shows the level intro frame.
			centerMC.visible=false;

			// Phase -1 stops both the countdown text and the time-out check until poneHurry sets
			// 0.
			staticVars.flagIngameProgress=-1;
			staticVars.vidaT=timeMC;
		}

		#region RDN
		if(!staticVars.interAdListo()) {
			staticVars.preparaInterAd();
		}
		#endregion
		// Exposes the steering-wheel panel to other code through staticVars.
		staticVars.volante=botLeftMC;
		if(staticVars.tipoControl == 1){ 
			botLeftMC.visible=false;
		}else{ 
			botLeftMC.visible=true;
		}
	}

	/// <summary>
	/// All goal buttons sit under the goal clip's "mc" child; the share button is also stored in
	/// staticVars with the shared share handler.
	/// </summary>
	private void poneEventosGoal(){
		goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("continueMC").addEventListener(MouseEvent.CLICK, botonContinue);	
		goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("moreGamesMC").addEventListener(MouseEvent.CLICK, botonMoreGames);
		goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("retryMC").addEventListener(MouseEvent.CLICK, botonRetry);
		goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("lantavikMC").addEventListener(MouseEvent.CLICK, botonLantaVik);
		staticVars.facebookButton=goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("msg");
		staticVars.facebookButton.addEventListener(MouseEvent.CLICK, staticVars.compartirFace);
	}

	private void botonFace(CEvent e) {
		staticVars.compartirFace(e);
	}

	/// <summary>
	/// Persists menu phase 2, clears the options flag and shows the loading clip before loading the
	/// menu scene.
	/// </summary>
	private void botonContinue(CEvent e) { 
		staticVars.faseMenu=2;
		PlayerPrefs.SetInt("faseMenu", 2);
		stage.addChild(staticVars.loadingMC);
		staticVars.enOptions=false;
		PlayerPrefs.SetInt("enOptions", 0);
		Application.LoadLevel("menu");
	}

	private void botonMoreGames(CEvent e) {
		// Logs to analytics only when that instance exists, then opens the external site with
		// campaign query values taken from staticVars.
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, track over, more games button");    }
		Application.OpenURL("http://www.lantavik.com?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[2]+"&utm_content=ingame");		
	}

	/// <summary>
	/// Same as continue but with menu phase 4, reloading the race scene and resetting staticVars.
	/// </summary>
	private void botonRetry(CEvent e) {
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, retry button");    }
		staticVars.faseMenu=4;
		PlayerPrefs.SetInt("faseMenu", 4);
		stage.addChild(staticVars.loadingMC);
		staticVars.enOptions=false;
		PlayerPrefs.SetInt("enOptions", 0);
		Application.LoadLevel("pista01");
		staticVars.iniciaVars();
	}
	
	private void botonLantaVik(CEvent e) { 
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, track over,lantavik button");    }
		Application.OpenURL("http://www.lantavik.com?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[1]+"&utm_content=ingame");
	}

	/// <summary>
	/// Shows the first centre frame, enters phase 0 and marks the run started, so GenerarTiempo
	/// switches from the intro to the countdown.
	/// </summary>
	private void poneHurry(){ 
		centerMC.gotoAndStop(1); 
		staticVars.flagIngameProgress=0;
		gameStarted=true;
		Invoke("ocultaCenter",tiempoEsperaAnim - 1.5f);
	}

	private void ocultaCenter(){
		centerMC.visible=false;
	}

	/// <summary>
	/// Frame-script target that stops the top-right clip on its "fin" label.
	/// </summary>
	private void detenerEnfermoAnim(CEvent e){
		enfermosMCAnim.gotoAndStop("fin");
	}
	
	private void lantavikClick(CEvent e){
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, track over,lantavik button");    }
		Application.OpenURL("http://www.lantavik.com?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[1]+"&utm_content=ingame");
	}

	/// <summary>
	/// Public so other code can reapply it; shows the wheel only for tipoControl 2.
	/// </summary>
	public void seteaTipoControl(){
		if(staticVars.tipoControl == 2){
			botLeftMC.visible=true;
		}else{
			botLeftMC.visible=false;
		}
	}


	private void retryStage(CEvent e){
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, retry button");    }
		tipoClick=1;
	}
	
	private void continueStage(CEvent e){
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, continue button");    }
		tipoClick=2;
	}
	
	private void moreGames(CEvent e){ 
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, track over, more games button");    }
		Application.OpenURL("http://www.lantavik.com?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[2]+"&utm_content=ingame");
	}

	/// <summary>
	/// Linear map with origin zero, so the result is velocidadAuto * velRealMax / velMax; for
	/// example velMax 100, velRealMax 200 and speed 50 give 100, or 62.14 rounded up to 63 when
	/// tipoVelocidad is "mp/h".
	/// </summary>
	private int velocidadRealAuto(){ 
		float unidades0=0.0f;
		float unidades1=0.0f;
		float velocidad0=staticVars.velMax;
		float velocidad1=staticVars.velRealMax;
		
		float pendiente=(velocidad1-unidades1)/(velocidad0-unidades0);
		
		float velReal=pendiente*(staticVars.velocidadAuto -unidades0) + unidades1;
		
		if(staticVars.tipoVelocidad=="mp/h"){ 
			velReal= velReal * 0.6213712f;
		}
		
		return Mathf.CeilToInt(velReal);
	}


	void GenerarTiempo()
	{
		
		if(staticVars.tipoVelocidad == "kmh"){
			// Shown speed is velocidadAuto * 2.67 rounded to a whole number; speed 30 shows "80
			// kmh", or "50 mph" for any unit other than "kmh".
			velMC.text=string.Format("{0:0.} kmh",staticVars.velocidadAuto*2.67f);
		}else{
			velMC.text=string.Format("{0:0.} mph",staticVars.velocidadAuto*2.67f*0.6213712f);
		}

		// Crossing 20 up or down flips the lever between frames 1 and 3; exactly 20 changes
		// nothing.
		if(staticVars.velocidadAuto > 20 && palanca.currentFrame == 3){
			palanca.gotoAndStop(1);
		}else if(staticVars.velocidadAuto < 20 && palanca.currentFrame == 1){
			palanca.gotoAndStop(3);
		}


		// Below speed 20 a lever left on frame 2 is treated as if tapped.
		if(palanca.currentFrame == 2 && staticVars.velocidadAuto < 20){
			apretaPalanca(null);
		}

		// pierdeTurbo is a one-shot request from elsewhere: cleared, then answered with a
		// simulated tap.
		if(staticVars.pierdeTurbo){ 
			staticVars.pierdeTurbo=false;
			apretaPalanca(null);
		}

		// Before the run starts: if the tutorial was seen or there were more than one play, show
		// the level's intro frame (currentLevel + 1); otherwise show the tutorial once.
		if(!gameStarted){ 

			if(staticVars.tutorialMostrado || staticVars.numPlays >1){
				centerMC.visible=true;
				centerMC.gotoAndStop(staticVars.currentLevel+1);

				// This runs on every frame until poneHurry sets gameStarted, so poneHurry is queued
				// only while none is pending.
				if(!IsInvoking("poneHurry")) Invoke("poneHurry",tiempoEsperaAnim);
				Debug.Log("Q WEA  PASOA?!?!?!");
			}else{

				// Tutorial buttons are wired on first display; closing it schedules poneHurry,
				// while Next relies on the intro branch above on the next frame.
				if(tutorialFlags == 0){
					Debug.Log("Q HSUHSA PASSAAA!!");
					stage.addChild(tutorialMC);
					tutorialMC.gotoAndStop(1);


					tutorialMC.getChildByName<MovieClip>("nextb").addEventListener(MouseEvent.CLICK,tutoNextClick);	
					tutorialMC.getChildByName<MovieClip>("moreb").addEventListener(MouseEvent.CLICK,tutoMoreClick);	
					tutorialMC.getChildByName<MovieClip>("closeb").addEventListener(MouseEvent.CLICK,tutoCloseClick);	
					tutorialMC.getChildByName<MovieClip>("izqb").addEventListener(MouseEvent.CLICK,tutoIzqClick);	
					tutorialMC.getChildByName<MovieClip>("derb").addEventListener(MouseEvent.CLICK,tutoDerClick);	

					tutorialFlags=1;
				}
			}


		}else if(!lose && !win){
			// Time is added in whole chunks: with 0.3 s frames, timeRQ reaches 1.2, and 1.2 s is
			// added to tiempoEscenaF at once.
			timeRQ += staticVars.deltaTime;

			if(timeRQ >= 1f && tiempoEscenaF < TiempoEscena){  

				tiempoEscenaF=tiempoEscenaF + timeRQ;
				timeRQ=0;



				// Remaining seconds are the budget minus whole elapsed seconds, clamped at 0;
				// elapsed 141.7 gives 9, shown as "09".
				segundosRestantes=TiempoEscena - (int) tiempoEscenaF;

				if(segundosRestantes < 0){
					segundosRestantes=0;
				}
				// Elapsed time is split for the "mm'ss" string; 75 s gives "01'15".
				segundosQuePasanRedondeados = (int) tiempoEscenaF ;
				minutos = (segundosQuePasanRedondeados / 60);
				segundos = (segundosQuePasanRedondeados % 60);
				
				
				string secondsS=segundosRestantes.ToString();



				if(segundosRestantes <10){
					secondsS="0" + segundosRestantes.ToString();
				}
				
				string tiempo=string.Format("{0:00}'{1:00}",minutos,segundos);
				// Text is written only in phase 0, because from phase 3 timeMC shows life instead.
				if(staticVars.flagIngameProgress == 0){
					
					timeMC.text=secondsS;
				}


			}else if(TiempoEscena <= tiempoEscenaF && !lose && staticVars.flagIngameProgress ==0){
				Debug.Log ("PERDISTE");									
				finJuego("GAME OVER");
				lose=true;
			}
			
			#region BAR_POWER
			// Life phase: periodic drain plus a refresh when staticVars.pierdeVida is set; each
			// hit shows frame 3 and restarts a 3-second timer back to frame 2.
			if(staticVars.flagIngameProgress == 3){
				contTiempoDescuento= contTiempoDescuento + staticVars.deltaTime;
				if(contTiempoDescuento >= tiempoDescuento){ 

					contTiempoDescuento=0;

					staticVars.vida=staticVars.vida-5;


					if(staticVars.vida < 0){
						staticVars.vida=0;
					}
					timeMC.text=staticVars.vida.ToString();
					latidosMC.text=staticVars.vida.ToString();
					topCenterMC.gotoAndStop(3);
					CancelInvoke("vuelveVida");
					Invoke("vuelveVida",3);
				}else if(staticVars.pierdeVida){
					if(staticVars.vida < 0){
						staticVars.vida=0;
					}
					timeMC.text=staticVars.vida.ToString();
					latidosMC.text=staticVars.vida.ToString();
					topCenterMC.gotoAndStop(3);
					CancelInvoke("vuelveVida");
					Invoke("vuelveVida",3);
				}
				
			}
			// Checked in every running phase; it runs after finJuego, so the centre banner ends on
			// frame 3 rather than the 13 that finJuego chose.
			if(staticVars.vida <=0 && !lose){
				Debug.Log ("PERDISTE por vida");	
				timeMC.text="0";
				latidosMC.text="0";
				lose=true;
				finJuego("GAME OVER");
				centerMC.gotoAndStop(3);
			}
			#endregion
			
		}
	}

	private void vuelveVida(){
		topCenterMC.gotoAndStop(2);
	}

	/// <summary>
	/// The text goes to staticVars.tipoShare for sharing; an interstitial ad shows only if one is
	/// ready.
	/// </summary>
	private void finJuego(string text){ 		
		staticVars.tipoShare=text;
		#region RDN
		if(staticVars.interAdListo()) {
			staticVars.muestraInterAd();
		}
		#endregion
		if(text == "GAME OVER"){ 

			Debug.Log ("PERDI !!");	
			staticVars.tipoRetorno=1;

			goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("score").getChildByName<MovieClip>("starsC").getChildByName<MovieClip>("stars").gotoAndStop("finStars0");
			staticVars.flagIngameProgress=-1;

			// The top-right closing animation plays only if that clip is parked on "fin".
			if(topRightMC.currentLabel == "fin"){
				topRightMC.gotoAndPlay("iniFin");
			}


			centerMC.visible=true;
			centerMC.gotoAndStop(13);


			// Shows the goal screen and hides the corner panels; the win path does this in Update
			// before calling finJuego.
			stage.addChild(goalMC);
			botRightMC.visible=false;
			topCenterMC.visible=false;
			topLeftMC.visible=false;
			botLeftMC.visible=false;
		}else{
			staticVars.tipoRetorno=2;
			Debug.Log ("GANE CTM");	
						
			empezarStars=1;
			
			 
			// Stars come from remaining life: 120 or more gives 5, 100 gives 4, 70 gives 3, 30
			// gives 2, and anything lower gives 1. The stored best only rises, so vida 85 gives 3
			// but keeps a stored 4.
			int numst=0;
			if(staticVars.vida >=120){
				if(staticVars.starsLevels[staticVars.currentLevel-1] <5){
					// currentLevel is 1-based; the PlayerPrefs key and the starsLevels index both
					// use currentLevel - 1.
					PlayerPrefs.SetInt("stars_track"+(staticVars.currentLevel-1),5);
					staticVars.starsLevels[staticVars.currentLevel-1]=5;
				}
				playStars="finStars5";
				numst=5;
			}else if(staticVars.vida >=100){
				if(staticVars.starsLevels[staticVars.currentLevel-1] <4){

					PlayerPrefs.SetInt("stars_track"+(staticVars.currentLevel-1),4);

					staticVars.starsLevels[staticVars.currentLevel-1]=4;
				}
				playStars="finStars4";
				
				numst=4;
			}else if(staticVars.vida >=70){
				if(staticVars.starsLevels[staticVars.currentLevel-1] <3){

					PlayerPrefs.SetInt("stars_track"+(staticVars.currentLevel-1),3);
					staticVars.starsLevels[staticVars.currentLevel-1]=3;
				}
				playStars="finStars3";
				
				numst=3;
			}else if(staticVars.vida >=30){
				if(staticVars.starsLevels[staticVars.currentLevel-1] <2){

					PlayerPrefs.SetInt("stars_track"+(staticVars.currentLevel-1),2);
					staticVars.starsLevels[staticVars.currentLevel-1]=2;
				}
				playStars="finStars2";
				
				numst=2;
			}else{
				if(staticVars.starsLevels[staticVars.currentLevel-1] <1){

					PlayerPrefs.SetInt("stars_track"+(staticVars.currentLevel-1),1);
					staticVars.starsLevels[staticVars.currentLevel-1]=1;
				}
				playStars="finStars1";
				numst=1 ;
			}
			staticVars.starsAux=numst;	

			goalMC.getChildByName<MovieClip>("mc").getChildByName<MovieClip>("score").getChildByName<MovieClip>("starsC").getChildByName<MovieClip>("stars").gotoAndStop("finStars"+numst);



			// Each win adds its star count to the coins, capped at 999; for example 998 plus 3
			// stars stores 999.
			int rcoins=(int)(staticVars.coins + numst);



			if(rcoins >999){ 
				rcoins=999;

			}


			staticVars.coins= rcoins; 
			PlayerPrefs.SetInt("coins",rcoins);
		}
	}

	/// <summary>
	/// Removes the tutorial and marks it seen; the next GenerarTiempo call then schedules
	/// poneHurry.
	/// </summary>
	void tutoNextClick(CEvent e) {
		Debug.Log("q m,ierda pasa po!!");
		stage.removeChild(tutorialMC);
		staticVars.tutorialMostrado=true;
	}

	/// <summary>
	/// Pages back through the tutorial, never going below frame 1.
	/// </summary>
	void tutoIzqClick(CEvent e) {
		int frame=tutorialMC.currentFrame;
		frame--;
		
		if(frame <1){
			frame=1;
		}
		
		tutorialMC.gotoAndStop(frame);

	}

	/// <summary>
	/// Pages forward through the tutorial, never going above frame 3.
	/// </summary>
	void tutoDerClick(CEvent e) {
		int frame=tutorialMC.currentFrame;
		frame++;

		if(frame >3){
			frame=3;
		}

		tutorialMC.gotoAndStop(frame);
	}


	void tutoMoreClick(CEvent e) {
		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/In game, Turotiral,more games button");    }
		Application.OpenURL("http://www.lantavik.com?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[2]+"&utm_content=ingame");
	}
	
	
	/// <summary>
	/// Schedules poneHurry directly; the IsInvoking guard in GenerarTiempo stops a second one being
	/// queued.
	/// </summary>
	void tutoCloseClick(CEvent e) {
		stage.removeChild(tutorialMC);
		staticVars.tutorialMostrado=true;

		centerMC.gotoAndStop(staticVars.currentLevel+1);
		Invoke("poneHurry",tiempoEsperaAnim);
	}

	
	// Update is called once per frame
	void Update () {
		// Copied first because GenerarTiempo times the countdown and life drain from
		// staticVars.deltaTime.
		staticVars.deltaTime=Time.deltaTime;
		Debug.Log("UNITY - D ALGO PAS AACA "+curAc	);
		// Low-pass step: at 60 fps t is about 0.033, so each frame moves about 3.3% toward the new
		// reading.
		curAc = Vector3.Lerp(curAc, Input.acceleration-zeroAc, Time.deltaTime / smooth);

		staticVars.GetAxisV = Mathf.Clamp(curAc.y * sensV, -1, 1);
		staticVars.GetAxisH = Mathf.Clamp(curAc.x * sensH, -1, 1);

		Debug.Log("UNITY - D  Y ACCA PEOR!!! + ALGO PAS AACA "+curAc	);

		// P opens pause only if the options screen is not already open.
		if(Input.GetKeyDown(KeyCode.P) && !staticVars.enOptions){ 
			
			apretarPauseMetodo();
		}

		if(!hudChanged){ 
			GenerarTiempo();
		}

		// One-frame step from phase 2 to 3: reveals the top-right panel, stops it on "fin" or
		// "fin2", and starts the life display at "200".
		if(staticVars.flagIngameProgress == 2){

			staticVars.flagIngameProgress=3;

			topRightMC.visible=true;
			topRightMC.gotoAndPlay(2);
			topRightMC.addFrameScript("fin",stopTopRight);
			topRightMC.addFrameScript("fin2",stopTopRight);


			enfermosMC.gotoAndStop(staticVars.currentLevel);

			topCenterMC.getChildByName<TextField>("timet").text="200";

			topCenterMC.gotoAndStop(2);

			latidosMC.text="200";
		}else if(staticVars.flagIngameProgress == 5){
			staticVars.flagIngameProgress=6;
			topRightMC.gotoAndPlay("iniFin");
			
			centerMC.visible=true;
			centerMC.gotoAndStop(14);
			
			
			stage.addChild(goalMC);
			botRightMC.visible=false;
			topCenterMC.visible=false;
			topLeftMC.visible=false;
			botLeftMC.visible=false;

			finJuego("SUCCESS");
		}
	}

	void stopTopRight(CEvent e){
		topRightMC.stop();
	}

	/// <summary>
	/// Only press listeners are added here; release and move listeners are added per press and
	/// removed on release.
	/// </summary>
	private void poneEventosMouse(){

		palanca.addEventListener(MouseEvent.MOUSE_DOWN,apretaPalanca);
		
		volante.addEventListener(MouseEvent.MOUSE_DOWN,apretaVolante);
		
		freno.addEventListener(MouseEvent.MOUSE_DOWN,apretaFreno);			
		
		pauseMC.addEventListener(MouseEvent.MOUSE_DOWN,apretarPause);			
	}

	/// <summary>
	/// touchIzq 1 means held and 3 released; the press point becomes posIni, the origin for
	/// mueveVolante.
	/// </summary>
	void apretaVolante(CEvent e) {
		staticVars.touchIzq=1;
		volante.addEventListener(MouseEvent.MOUSE_UP,sueltaVolante);
		volante.addEventListener(MouseEvent.MOUSE_LEAVE,sueltaVolante);
			volante.addEventListener(MouseEvent.MOUSE_MOVE,mueveVolante);
	
		Debug.Log("aprete el volante");
		posIni=new Vector2(stage.mouseX,stage.mouseY);
		

	}

	/// <summary>
	/// Angle grows with straight-line drag distance, while the sign comes only from x. Distance
	/// 0–400 px maps to 0–120 degrees, so 200 px to the right gives 60.
	/// </summary>
	void mueveVolante(CEvent e) {
		float giro=0;
		if(stage.mouseX >= posIni.x){
			float distancia=Mathf.Sqrt(Mathf.Pow(Mathf.Abs(stage.mouseX - posIni.x ),2)+Mathf.Pow(Mathf.Abs(stage.mouseY - posIni.y),2));

			float pendiente;
			float org=0;
			float borg=0;
			float dest=400;
			float bdest=120;
			
			pendiente=(bdest-borg)/(dest-org);
			
			giro=pendiente*(distancia -org) + borg;
		}else{ 
			float distancia=Mathf.Sqrt(Mathf.Pow(Mathf.Abs(stage.mouseX - posIni.x ),2)+Mathf.Pow(Mathf.Abs(stage.mouseY - posIni.y),2));


			float pendiente;
			float org=0;
			float borg=0;
			float dest=400;
			float bdest=-120;

			pendiente=(bdest-borg)/(dest-org);
			
			giro=pendiente*(distancia -org) + borg;
		}
		
		
		if(giro > 120 ){ 
			giro=120;
		}else if(giro < -120){ 
			giro=-120;
		}
		
		volante.rotation=giro;

		Debug.Log("factor giro " + giro);

		// Normalised to -1..1: within ±45 degrees as giro/120, beyond as giro/60 clamped. For
		// example, 30 gives 0.25, 44 gives 0.367, 50 gives 0.833 and 60 gives 1.
		if(giro < 45 && giro > -45){
			float porig=-120;
			float pbOrig=-1;
			float pdest=120;
			float pbDest=1;
			float ppendiente=(pbDest-pbOrig)/(pdest-porig);
			giro=ppendiente * (giro - porig) + pbOrig;
			Debug.Log ("factor volante chico"+giro);
		}else{
			float porig=-60;
			float pbOrig=-1;
			float pdest=60;
			float pbDest=1;
			float ppendiente=(pbDest-pbOrig)/(pdest-porig);
			giro=ppendiente * (giro - porig) + pbOrig;
			Debug.Log ("factor volante largo "+giro);

		}
		
		if(giro > 1){
			giro=1;
		}else if(giro < -1){ 
			giro=-1;
		}
		
		staticVars.volanteGiro= giro;

	}
	/// <summary>
	/// The lever frame is always staticVars.palanca + 1. Value 2 resets to 0, and 3 becomes 1 only
	/// while the clip shows frame 1; synthetic calls from GenerarTiempo also set primeraAcelerada.
	/// </summary>
	void apretaPalanca(CEvent e) {

		if(staticVars.palanca == 2){
			staticVars.palanca=0;
		}else if(staticVars.palanca == 3 && palanca.currentFrame == 1){
			staticVars.palanca=1;
		}
		staticVars.primeraAcelerada=true;
		palanca.gotoAndStop(staticVars.palanca+1);
	}
	
	/// <summary>
	/// touchFrenoDer 1 means held and 3 released; either release or leaving the button ends the
	/// press.
	/// </summary>
	void apretaFreno(CEvent e) {
		staticVars.touchFrenoDer=1;
		freno.addEventListener(MouseEvent.MOUSE_UP,sueltaFreno);
        freno.addEventListener(MouseEvent.MOUSE_LEAVE,sueltaFreno);
		
	}

	/// <summary>
	/// Removes the per-press listeners and recentres both the wheel art and the steering value.
	/// </summary>
	void sueltaVolante(CEvent e) {
		staticVars.touchIzq=3;

		volante.removeEventListener(MouseEvent.MOUSE_UP,sueltaVolante);
		volante.removeEventListener(MouseEvent.MOUSE_LEAVE,sueltaVolante);
		volante.removeEventListener(MouseEvent.MOUSE_MOVE,mueveVolante);
		
		staticVars.volanteGiro=0;
		volante.rotation=0; 
	}
	
	void sueltaFreno(CEvent e) {
		staticVars.touchFrenoDer=3;
		freno.removeEventListener(MouseEvent.MOUSE_LEAVE,sueltaFreno);
		freno.removeEventListener(MouseEvent.MOUSE_UP,sueltaFreno);
		
	}

	/// <summary>
	/// Resets the car body before opening the pause options.
	/// </summary>
	void apretarPause(CEvent e) {
		staticVars.car.reseteaBody();
		apretarPauseMetodo();
	}

	public bool apretarPauseMetodo(){

		// Time is slowed to a quarter rather than stopped, so Time.deltaTime and the countdown
		// keep advancing at that rate.
		Time.timeScale = 0.25f;

		if(GoogleAnalytics.instance) { GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/in Game pause Button");    }
		opcionesContenedor.creaOpciones(velTypeMC, null, this);
		staticVars.enOptions=true;
		PlayerPrefs.SetInt("enOptions", 1);
		return true;
	}
}
