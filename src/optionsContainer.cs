/*
 * Builds and removes the options overlay, made of pumpkin movie clips and shared by the menu and
 * the race. ini stores the stage and swaps it into staticVars.stage2dPass, keeping the previous
 * one so mataOpciones can restore it. creaOpciones must then be called to build the panels, wire
 * their buttons and show the saved settings. The button handlers toggle speed unit, control type
 * and mute and save them to PlayerPrefs, or they leave for the menu, restart the race or close the
 * overlay. staticVars.faseMenu picks the layout: 1 is the menu and 4 is the race.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class optionsContainer{
	
	private Stage stage;
	
	private MovieClip optionsMC;
	private MovieClip topLeftOptMC;
	private MovieClip centerOptMC;
	private MovieClip topRightOptMC;
	private MovieClip botLeftOptMC;
	private MovieClip botRightOptMC;	
	private MovieClip closebMC;
	private MovieClip speedbMC;
	private MovieClip controlbMC;
	private MovieClip mutebMC;
	private MovieClip backbMC;
	private MovieClip moreoptbMC;
	private MovieClip tituloptbMC;
	private MovieClip restartbMC;
	
	private string velTypeMC;
	private MovieClip caminoMC;
	
	private Stage stageAux; //para guarda el stage actual
	
	private MovieClip tutoMC;

	/// <summary>
	/// closeOptions calls this in the race, so creaOpciones must receive one whenever faseMenu is
	/// 4.
	/// </summary>
	private UniSwfControl claseUniControl;
		
	private MovieClip tutorialMC;
	private MovieClip tutoNextb;
	private MovieClip tutoBackb;
	private loadAd adObsadex;
	

	
	public void ini(Stage stage){
		this.stage = stage;
		stageAux=staticVars.stage2dPass; //guarda el actual
		staticVars.stage2dPass=stage;
		
		if (!staticVars.debugMode){
			// In debug mode no ad object is looked up, so adObsadex stays null and closeOptions
			// checks for that.
			adObsadex=UnityEngine.GameObject.Find("AdObsadex").GetComponent<loadAd>();
		}
	}
	
	private void moreGames(CEvent e)
	{
		UnityEngine.Application.OpenURL("http://lantavik.com/");
		
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options more games button");
					}
	}
	private void options(CEvent e)
	{
		creaOpciones();
	}
	
	private void lantavik(CEvent e)
	{
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options lantavik button");
					}
		UnityEngine.Application.OpenURL("http://lantavik.com/");
	}

	/// <summary>
	/// Every argument is optional. The menu needs none, while in the race caminoMC is resumed and
	/// claseUniControl reapplies the controls on close. Each call builds fresh clips from the SWF
	/// assets.
	/// </summary>
	public void creaOpciones(string velTypeMC=null, MovieClip caminoMC=null, UniSwfControl claseUniControl=null){
	
		
		
		//guarda los argumentos
		this.velTypeMC=velTypeMC;
		this.caminoMC=caminoMC;
		this.claseUniControl=claseUniControl;
		
	
		//construye tutorial
      	tutorialMC = new MovieClip("swfs/tutorial.swf:mc_tutorial");
		// Layouts are designed for 1136x640, so each panel is scaled by screen size over design
		// size. On a 1920x1080 screen, for example, scaleX is 1920/1136 ≈ 1.69 and scaleY is
		// 1080/640 ≈ 1.69; each panel is then pinned to its corner or to the centre.
		tutorialMC.scaleY=(UnityEngine.Screen.height/640f);
	    tutorialMC.scaleX=(UnityEngine.Screen.width/1136f);
		tutorialMC.x = UnityEngine.Screen.width/2f;
        tutorialMC.y = UnityEngine.Screen.height/2f;
		//fin tutorial
		
		
		
		optionsMC = new MovieClip("swfs/main01.swf:mc_main_opt");
		
		
		topRightOptMC=(MovieClip) optionsMC.getChildByName("topRight");
		topRightOptMC.scaleY=UnityEngine.Screen.height/640f;
	    topRightOptMC.scaleX=UnityEngine.Screen.width/1136f;
		topRightOptMC.x = UnityEngine.Screen.width;
        topRightOptMC.y = 0;
		
		closebMC=(MovieClip) topRightOptMC.getChildByName("closeb");
		closebMC.addEventListener(MouseEvent.MOUSE_DOWN,closeOptions);//closeb
		
		centerOptMC=(MovieClip) optionsMC.getChildByName("center");
		centerOptMC.scaleY=UnityEngine.Screen.height/640f;
	    centerOptMC.scaleX=UnityEngine.Screen.width/1136f;
		centerOptMC.x = UnityEngine.Screen.width/2f;
        centerOptMC.y = UnityEngine.Screen.height/2f;
		
		tituloptbMC=(MovieClip) centerOptMC.getChildByName("titulo");
		// The title frame shows which screen opened the options: 1 for the menu, 2 for the race.
		// Any other faseMenu value leaves the frame unchanged.
		if (staticVars.faseMenu==1){
			tituloptbMC.gotoAndStop(1);
		}else if (staticVars.faseMenu==4){
			tituloptbMC.gotoAndStop(2);
		}
		
		botLeftOptMC=(MovieClip) optionsMC.getChildByName("botLeft");
		botLeftOptMC.scaleY=UnityEngine.Screen.height/640f;
	    botLeftOptMC.scaleX=UnityEngine.Screen.width/1136f;
		botLeftOptMC.x = 0;
        botLeftOptMC.y = UnityEngine.Screen.height;
		
		speedbMC=(MovieClip) botLeftOptMC.getChildByName("speedb");
		speedbMC.addEventListener(MouseEvent.MOUSE_DOWN,speed);//speedb
		
		// getSpeed, getControl and getMute only set each button's frame from the stored setting,
		// so the buttons open showing the current values.
		getSpeed();
		
		controlbMC=(MovieClip) botLeftOptMC.getChildByName("controlb");
		controlbMC.addEventListener(MouseEvent.MOUSE_DOWN,control);//controlb
		
		getControl();
		
		mutebMC=(MovieClip) botLeftOptMC.getChildByName("muteb");
		mutebMC.addEventListener(MouseEvent.MOUSE_DOWN,mute);//muteb
		
		getMute();
		
		backbMC=(MovieClip) botLeftOptMC.getChildByName("backb");
		
		restartbMC=(MovieClip) botLeftOptMC.getChildByName("restartb");
		
		
		
		// The menu has nothing to leave or restart, so these two buttons are hidden and get no
		// listeners.
		if (staticVars.faseMenu==1){//solo se muestra en el menu creo
			backbMC.visible=false;
			restartbMC.visible=false;
		}else{
			backbMC.addEventListener(MouseEvent.MOUSE_DOWN,backMenu);//backb
			restartbMC.addEventListener(MouseEvent.MOUSE_DOWN,restartRace);//restartb		
		}
	
		botRightOptMC=(MovieClip) optionsMC.getChildByName("botRight");
		botRightOptMC.scaleY=UnityEngine.Screen.height/640f;
	    botRightOptMC.scaleX=UnityEngine.Screen.width/1136f;
		botRightOptMC.x = UnityEngine.Screen.width;
        botRightOptMC.y = UnityEngine.Screen.height;
		
		moreoptbMC=(MovieClip) botRightOptMC.getChildByName("moreb");
		tutoMC = (MovieClip) botRightOptMC.getChildByName("tutob");
		
		if (staticVars.faseMenu==1){//en menu
			moreoptbMC.y= moreoptbMC.y-90;
			tutoMC.y= tutoMC.y-90;
		}
		
		moreoptbMC.addEventListener(MouseEvent.MOUSE_DOWN,moreGames);
		
		
		tutoMC.addEventListener(MouseEvent.MOUSE_DOWN,tutoClick);
		
		
		
		
		
		// Only the four panels go on the stage; optionsMC is just the source they were taken from
		// and is not added itself.
		stage.addChild(centerOptMC);
		stage.addChild(topRightOptMC);
		stage.addChild(botLeftOptMC);
		stage.addChild(botRightOptMC);
	
	
	
	}
	
	/// <summary>
	/// Opens the tutorial at page 1. nextb is hidden, so pages are turned with izqb and derb, and
	/// the tutorial is closed with closeb.
	/// </summary>
	private void tutoClick(CEvent e){
		stage.addChild(tutorialMC);
		tutorialMC.gotoAndStop(1);
		tutorialMC.getChildByName<MovieClip>("nextb").addEventListener(MouseEvent.CLICK,tutoNextClick);//nextb
		
		tutorialMC.getChildByName<MovieClip>("nextb").visible = false;
		
		tutorialMC.getChildByName<MovieClip>("moreb").addEventListener(MouseEvent.CLICK,tutoMoreClick);//moreb
		
		tutorialMC.getChildByName<MovieClip>("closeb").addEventListener(MouseEvent.CLICK,tutoCloseClick);//closeb
		
		tutorialMC.getChildByName<MovieClip>("izqb").addEventListener(MouseEvent.CLICK,tutoIzqClick);//izqb
		tutorialMC.getChildByName<MovieClip>("derb").addEventListener(MouseEvent.CLICK,tutoDerClick);//derb		
		
	}
	
	/// <summary>
	/// Goes back one page, clamped at 1; from frame 1, the value 1-1=0 is raised back to 1, so the
	/// clip stays put.
	/// </summary>
	private void tutoIzqClick(CEvent e){
		int curFrame=tutorialMC.currentFrame;
		curFrame=curFrame-1;
		if (curFrame<1){
			curFrame=1;
		}
		tutorialMC.gotoAndStop(curFrame);

	}
	/// <summary>
	/// Goes forward one page, clamped at 3; from frame 3, the value 4 is lowered back to 3, so this
	/// button never shows a frame past 3.
	/// </summary>
	private void tutoDerClick(CEvent e){
		int curFrame=tutorialMC.currentFrame;
		curFrame=curFrame+1;
		if (curFrame>3){
			curFrame=3;
		}
		tutorialMC.gotoAndStop(curFrame);
		
	}
	

	private void tutoNextClick(CEvent e){
		UnityEngine.Debug.Log("Q MIERDA PASA PO!!! ");	
		stage.removeChild(tutorialMC);
		
		
	}
	private void tutoMoreClick(CEvent e){
		
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/In game, Turotiral,more games button");
					}
		
		// The campaign and source parameters come from staticVars.gameNameLink and tipoBoton[2],
		// and the content parameter marks the visit as in-game.
		UnityEngine.Application.OpenURL("http://www.lantavik.com?utm_medium=brandedgames_external&utm_campaign="+staticVars.gameNameLink+"&utm_source="+staticVars.tipoBoton[2]+"&utm_content=ingame");
	}
	private void tutoCloseClick(CEvent e){
		stage.removeChild(tutorialMC);		
	}







	/// <summary>
	/// Sets timeScale back to 1, as closeOptions does in the race, before leaving. faseMenu 1 and
	/// enOptions 0 are stored both in staticVars and in PlayerPrefs, so they persist past the scene
	/// load.
	/// </summary>
	private void backMenu(CEvent e)
	{
		UnityEngine.Time.timeScale=1f;
		staticVars.faseMenu=1;
		UnityEngine.PlayerPrefs.SetInt("faseMenu",1);
		staticVars.enOptions=false;
		UnityEngine.PlayerPrefs.SetInt("enOptions",0); //no esta en opciones
		
		stage.addChild(staticVars.loadingMC);
		
		UnityEngine.Application.LoadLevel("menu");
		
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options back to menu button");
					}
	}
	private void restartRace(CEvent e)
	{
		UnityEngine.Time.timeScale=1f;
		staticVars.faseMenu=4;
		UnityEngine.PlayerPrefs.SetInt("faseMenu",4);
		
		
	

		stage.addChild(staticVars.loadingMC);
		// Every track is played in the one race scene.
		UnityEngine.Application.LoadLevel("pista01");
		
		staticVars.iniciaVars();
		
		staticVars.enOptions=false;
		UnityEngine.PlayerPrefs.SetInt("enOptions",0); //no esta en opciones
		
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options restart race button");
					}
	}
	
	/// <summary>
	/// Undoes creaOpciones: removes the button listeners and the four panels, restores the stage
	/// that ini saved, and clears enOptions.
	/// </summary>
	private void mataOpciones(){
		closebMC.removeEventListener(MouseEvent.MOUSE_DOWN,closeOptions);//closeb
		
		speedbMC.removeEventListener(MouseEvent.MOUSE_DOWN,speed);//speedb
		controlbMC.removeEventListener(MouseEvent.MOUSE_DOWN,control);//controlb
		mutebMC.removeEventListener(MouseEvent.MOUSE_DOWN,mute);//muteb
		
		
		moreoptbMC.removeEventListener(MouseEvent.MOUSE_DOWN,moreGames);
		
		stage.removeChild(centerOptMC);
		stage.removeChild(topRightOptMC);
		stage.removeChild(botLeftOptMC);
		stage.removeChild(botRightOptMC);
		
		staticVars.stage2dPass=stageAux;
		
		staticVars.enOptions=false;
		UnityEngine.PlayerPrefs.SetInt("enOptions",0); //no esta en opciones
		
		

	}
	
	private void closeOptions(CEvent e)
	{
		mataOpciones();//cierre de opciones
		
		
		// caminoMC is resumed only if the caller passed it in.
		if (caminoMC != null){
			caminoMC.play();
		}

		
		// In the race, the chosen control type is reapplied and time is unpaused. Elsewhere,
		// UICamera is re-enabled only when an ad object was found and its loaded value is 2.
		if(staticVars.faseMenu==4)
		{
			claseUniControl.seteaTipoControl();
			UnityEngine.Time.timeScale=1f;	
		}else{
			if (adObsadex != null && adObsadex.loaded==2){//si se habilito la camara
				UnityEngine.GameObject.Find("UICamera").GetComponent<UnityEngine.Camera>().enabled=true;
			}
		}
	}
	
	private void control(CEvent e)
	{
		
		// Cycles through 1..tipoControlesTotales. With 3 types, for example, 3 becomes 4, which is
		// over the limit and wraps to 1. The button frame number equals the control type.
		staticVars.tipoControl++;
		
		if (staticVars.tipoControl>staticVars.tipoControlesTotales){
			staticVars.tipoControl=1;
		}
		
		controlbMC.gotoAndStop(staticVars.tipoControl);
		
		UnityEngine.PlayerPrefs.SetInt("tipoControl",staticVars.tipoControl);
		
		UnityEngine.Debug.Log("el control es el tipo "+staticVars.tipoControl);
		
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options type control button");
					}
		
		// In the race, control type 1 hides the on-screen wheel and any other type shows it.
		if (staticVars.faseMenu==4){
			if (staticVars.tipoControl==1){
				staticVars.volante.visible=false;
			}else{
				staticVars.volante.visible=true;
			}
				
		}
		
	}
	
	private void mute(CEvent e)
	{
		
		// Muting pauses the AudioListener instead of changing volume. Frame 2 means muted and
		// frame 1 unmuted, matching getMute.
		staticVars.sinSonido= !staticVars.sinSonido;
		
		if(staticVars.sinSonido)
		{
			mutebMC.gotoAndStop(2);
			UnityEngine.AudioListener.pause=true;
		}
		else
		{
			mutebMC.gotoAndStop(1);
			UnityEngine.AudioListener.pause=false;
		}
        	UnityEngine.Debug.Log("sin sonido esta "+staticVars.sinSonido);
			
			if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options mute button");
					}
		
		
	}

	private void speed(CEvent e)
	{
		// Toggles between "mp/h" and "kmh". Any other stored value, such as "mph", becomes "mp/h".
		// Frame 1 shows miles and frame 2 kilometres.
		if (staticVars.tipoVelocidad == "mp/h")
		{
			staticVars.tipoVelocidad ="kmh";
			speedbMC.gotoAndStop(2);
        	
		}
		else
		{
			staticVars.tipoVelocidad ="mp/h";	
			speedbMC.gotoAndStop(1);
		}
		
		UnityEngine.PlayerPrefs.SetString("tipoVel",staticVars.tipoVelocidad);
		
		if(staticVars.faseMenu==4)
		{
			velTypeMC=staticVars.tipoVelocidad;
		}
		
		if(GoogleAnalytics.instance)
					{
						GoogleAnalytics.instance.LogScreen(staticVars.gameName+"/options type speed button");
					}
		
	}
	
	private void getSpeed()
	{
		
		// Both "mph" and "mp/h" count as miles, so a stored "mph" still shows frame 1; any other
		// value shows frame 2.
		if (staticVars.tipoVelocidad == "mph" || staticVars.tipoVelocidad == "mp/h")
			{
				speedbMC.gotoAndStop(1);
				
			}
			else
			{
				speedbMC.gotoAndStop(2);
        	}
	}
	
	private void getControl()
	{
		controlbMC.gotoAndStop(staticVars.tipoControl);
	}
	
	private void getMute()
	{
		if (staticVars.sinSonido){
				mutebMC.gotoAndStop(2);				
			}else{
				mutebMC.gotoAndStop(1);
			}
	}
	
	void Update () 
	{
	}
	
}
