using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

/// <summary>
/// Start of the menu scene: reads the saved progress, builds the cars and the loading clip, hands
/// the stage to the garage and shows the title screen (faseMenu 1) or the garage (faseMenu 2).
/// </summary>
public class UniSwfControlMenu : MonoBehaviour {
	
	private Stage stage;
	private UniSwfControlGarage garage;
	private MovieClip titleMC;
	
	void Start () {
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		garage = GetComponent<UniSwfControlGarage>();
		
		// The progress is read back once per run, from the keys the game writes.
		if(!staticVars.menuCargado){
			staticVars.coins = PlayerPrefs.GetInt("coins", 0);
			staticVars.numPlays = PlayerPrefs.GetInt("numPlays", 0);
			staticVars.tipoControl = PlayerPrefs.GetInt("tipoControl", 2);
			staticVars.tipoVelocidad = PlayerPrefs.GetString("tipoVel", "kmh");
			staticVars.starsLevels = new int[staticVars.totalTracks];
			for(int i=0;i<staticVars.totalTracks;i++){
				staticVars.starsLevels[i] = PlayerPrefs.GetInt("stars_track"+i, 0);
			}
			// The first car costs nothing, so it starts unlocked.
			staticVars.autosPrefsParams = new int[staticVars.numAutos,1];
			for(int i=0;i<staticVars.numAutos;i++){
				staticVars.autosPrefsParams[i,0] = PlayerPrefs.GetInt("auto"+i+"_creado", i==0 ? 1 : 0);
			}
			staticVars.inicializaAutos();
			staticVars.iniAds();
		}
		
		staticVars.loadingMC = new MovieClip("swfs/main01.swf:loading");
		
		garage.setStage(stage);
		
		if(staticVars.faseMenu == 2){
			garage.ini();
		}else{
			titleMC = new MovieClip("swfs/main01.swf:mc_title");
			titleMC.scaleY = Screen.height/640f;
			titleMC.scaleX = Screen.width/1136f;
			titleMC.x = Screen.width/2f;
			titleMC.y = Screen.height/2f;
			titleMC.getChildByName<MovieClip>("playb").addEventListener(MouseEvent.CLICK, play);
			titleMC.getChildByName<MovieClip>("optionsb").addEventListener(MouseEvent.CLICK, options);
			stage.addChild(titleMC);
		}
		
		staticVars.menuCargado = true;
	}
	
	private void play(CEvent e){
		staticVars.faseMenu = 2;
		PlayerPrefs.SetInt("faseMenu", 2);
		stage.removeChild(titleMC);
		garage.ini();
	}
	
	private void options(CEvent e){
		optionsContainer opciones = new optionsContainer();
		opciones.ini(stage);
		opciones.creaOpciones();
	}
}
