/*
 * Holds the game's mutable global state as public static fields that any script can read or
 * change: control input, the car roster, level and star data, per-run matrices and 20-slot traffic
 * arrays. Its methods pad star strings, build the car roster, reset per-run state, wrap AdMob
 * interstitial calls and run a Facebook share that can wait for a login. inicializaAutos needs
 * autosPrefsParams filled first. compartirFace needs facebookButton set, because it detaches that
 * button's click listener until a share outcome re-attaches it.
 */
using UnityEngine;
using System;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using Prime31;
using System.Collections.Generic;

public static class staticVars{

	public static float deltaTime = 0.0f;

	//variables de control
	public static float velocidadAuto;
	public static int camaraFlag = 0;
	public static int touchIzq; //1: izquierda 2: derecha, 3 freno
	public static int touchDer;
	public static int touchFrenoIzq;
	public static int touchFrenoDer;
	public static bool primeraAcelerada = false;
	public static int palanca = 3;
	public static float volanteGiro = 0;
	public static float velMax = 90;
	public static float velRealMax = 150;
	public static bool pierdeTurbo = false;
	
	//variables auxiliares de control
	public static Stage stage2dPass;

	//funciones del score
	public static bool enOptions = false;
	public static string gameName = "Emergency_Ambulance_Driving_3D"; 
	public static MovieClip loadingMC;
	/// <summary>
	/// Must be assigned before compartirFace runs, because that method removes this button's click
	/// listener and relies on the share outcome handlers to add it back.
	/// </summary>
	public static MovieClip facebookButton;
	/// <summary>
	/// When true, compartirFace skips Facebook entirely and opens a web page instead.
	/// </summary>
	public static bool pcVersion = false;
	public static float porcentajeActual;
	public static int tipoChoque;
	public static string tipoVelocidad = "kmh";
	public static int tipoControl;
	public static float coins;
	public static int currentLevel;
	public static int numPlays; // # vueltas al jugar
	public static int tipoControlesTotales = 2; // 2 tipos de control  0-> acelerar   1-> acelerometro 
	public static int tipoRetorno;
	public static int totalAutos;
	public static int[,] autosPrefsParams;
	public static int[] scoreLevels;
	public static int[] starsLevels;
	public static bool sinSonido = false;
	public static int faseMenu = 1;
	public static int carSelected = 1;
	public static bool showWorldMap = false;
	public static CarControl carControlClase;

	public static int totalTracks = 11;
	public static string[] tipoBoton = {"Splash_title","lantavik_logo","moreGames_Button","Google_Button"};
	public static string tipoShare;
	public static string gameNameLink = "Emergency_Ambulance_Driving_3D";  //el mismo q gameName pero x estandarizacion de links
	
	public static bool tutorialMostrado = false;
	
	/// <summary>
	/// inicializaAutos allocates this many slots but fills exactly indexes 0 to 5, so a larger
	/// value leaves null entries and a smaller one throws IndexOutOfRangeException.
	/// </summary>
	public static int numAutos = 6;
	

	// variables del carro
	public static parametrosAutos[] autos = null;
	public static int[] arrayMissionsStars = {0,3,8,13,18,25,30,38,46,60,70,90};

	//variables para compartir por facebook
	static Dictionary<string, object> parameters;
	public static int starsAux;

	public static bool debugMode = true;

	// * variables del framework para generar escenario *

	//Matriz para checkPoints
	//[xy][nivel][izquierdo o derecho][indice columna]
	//0 inicio
	//1 fin
	public static float[,,,] MATRIX_ESPACIO = new float[2,16,2,25];
	public static int[,,] MATRIX_INDEX = new int[2,16,2];
	public static int[,,] MATRIX_APARICION = new int[2,16,2];
	public static int[] cambiaAutosParametros = new int[4]; 
	public static int numAutosCambiados = 0;
	public static int numAutosTrafico = 50;
	public static int separacionCruces = 209;
	public static int levelElegido = 1;
	public static bool menuCargado = false;
	
	//textos
	public static int flagIngameProgress = 0;
	public static TextField vidaT;
	public static MovieClip volante;
	public static CarControl car;
	public static int vida = 200;
	public static bool pierdeVida = false;
	
	public static float GetAxisH = 0;
	public static float GetAxisV = 0;
	
	public static float[] porcentajeAutos = new float[20];
	public static int idAuto = 0;
	public static float[] carrilAutos = new float[20];
	public static float[] speedAutos = new float[20];
	public static bool[] muerteAutos = new bool[20];

	/// <summary>
	/// Extension method that returns a new array of length elements copied from position index
	/// onward; for example, {1,2,3,4,5}.SubArray(1,3) gives {2,3,4}. A negative length fails at
	/// allocation, and a range that runs past the end makes Array.Copy throw.
	/// </summary>
	public static T[] SubArray<T>(this T[] data, int index, int length)
	{
		T[] result = new T[length];
		Array.Copy(data, index, result, 0, length);
		return result;
	}	
	
	/// <summary>
	/// Left-pads the string with zeros to three characters: "7" becomes "007" and "42" becomes
	/// "042". Strings of length 3 or 4, and also empty or longer ones, come back unchanged, and a
	/// null argument throws on stars.Length.
	/// </summary>
	public static string configStars(string stars)
	{
		switch(stars.Length)
		{
		case 1:
			stars = "00"+stars;
			break;
		case 2:
			stars = "0"+stars;
			break;
		case 3:
			break;
		case 4:
			break;
		}
		return stars;
	}
	
	/// <summary>
	/// Builds the six-car roster; each car's second-to-last argument comes from column 0 of its own
	/// autosPrefsParams row, so that array needs at least six rows before this runs.
	/// </summary>
	public static void inicializaAutos()
	{
		autos = new parametrosAutos[numAutos];

		autos[0] = new parametrosAutos();
		autos[0].seteaParametros("HELPER", 5, 6, 5, 5, autosPrefsParams[0,0], 0);

		autos[1] = new parametrosAutos();
		autos[1].seteaParametros("MUTUALIZER", 4, 7,  6, 7, autosPrefsParams[1,0], 5);

		autos[2] = new parametrosAutos();
		autos[2].seteaParametros("SAFE MASTER", 2, 5 ,7, 9 , autosPrefsParams[2,0], 10);

		autos[3] = new parametrosAutos();
		autos[3].seteaParametros("HELPER ++ TURBO", 3, 4, 8, 6, autosPrefsParams[3,0], 20);

		autos[4] = new parametrosAutos();
		autos[4].seteaParametros("MUTUALIZER PLUS TURBO", 5, 3 ,6, 10 , autosPrefsParams[4,0], 40);

		autos[5] = new parametrosAutos();
		autos[5].seteaParametros("SAFE TURBO MASTER +", 7, 8, 10, 9, autosPrefsParams[5,0], 120);
	}
	
	/// <summary>
	/// Resets per-run control, health and progress state and allocates fresh spawn matrices; the
	/// car roster, coins and level fields are left untouched.
	/// </summary>
	public static void iniciaVars()
	{
		GetAxisH = 0;
		GetAxisV = 0;
		
		volanteGiro = 0;
		primeraAcelerada = false;
		palanca = 3;
		pierdeTurbo = false;
		
		tutorialMostrado = false;

		cambiaAutosParametros[0] = 0;
		cambiaAutosParametros[1] = 0;
		cambiaAutosParametros[2] = 0;
		cambiaAutosParametros[3] = 0;
		numAutosCambiados = 0;
		flagIngameProgress = 0;
		pierdeVida = false;
		vida = 200;

		// New arrays replace the old ones, so any reference kept to a previous array, including
		// the cambiaAutosParametros array zeroed above, no longer sees updates; MATRIX_ESPACIO's
		// last dimension also grows here from the initializer's 25 to 35.
		MATRIX_ESPACIO = new float[2,16,2,35];
		MATRIX_INDEX = new int[2,16,2];
		MATRIX_APARICION = new int[2,16,2];
		cambiaAutosParametros = new int[4];
	}
	
	
	public static void iniAds()
	{
		AdMob.init("YOUR_ADMOB_BANNER_UNIT_ID","YOUR_ADMOB_BANNER_UNIT_ID");
	}
	
	public static void preparaInterAd()
	{
		AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID","YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
	}
	
	public static bool interAdListo()
	{
		if(AdMob.isInterstitalReady())
		{
			return true;
		}else
		{
			return false;
		}
	}
	
	public static void muestraInterAd()
	{
		AdMob.displayInterstital();
	}
	
	//facebook share
	public static void entrarFacebook(Dictionary<string, object> parameters)
	{
		FacebookAndroid.showFacebookShareDialog( parameters );
			
		FacebookManager.dialogFailedEvent -=FacebookManager_dialogFailedEvent;
		FacebookManager.shareDialogFailedEvent -=FacebookManager_shareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent -=FacebookManager_shareDialogSucceededEvent;
		FacebookManager.dialogFailedEvent +=FacebookManager_dialogFailedEvent;
		FacebookManager.shareDialogFailedEvent +=FacebookManager_shareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent +=FacebookManager_shareDialogSucceededEvent;
	}
	
	/// <summary>
	/// Each dialog outcome, and a failed login, re-attaches the button listener that compartirFace
	/// detaches at the start of a share.
	/// </summary>
	static void FacebookManager_shareDialogFailedEvent (P31Error obj)
	{
		facebookButton.addEventListener(MouseEvent.CLICK, compartirFace);
	}

	static void FacebookManager_shareDialogSucceededEvent (Dictionary<string, object> obj)
	{
		facebookButton.addEventListener(MouseEvent.CLICK, compartirFace);
	}

	static void FacebookManager_dialogFailedEvent (P31Error obj)
	{
		facebookButton.addEventListener(MouseEvent.CLICK, compartirFace);
	}
	
	public static void compartirFace(CEvent e)
	{	
		if(!pcVersion)
		{
			// Detaching the listener first stops further clicks from starting a second share until
			// a success, failure or failed-login handler re-attaches it.
			facebookButton.removeEventListener(MouseEvent.CLICK, compartirFace);

			// Only the exact string "GAME OVER" selects the invite text; any other value, null
			// included, selects the completed-track text with starsAux.
			if(tipoShare == "GAME OVER")
			{
				
				parameters = new Dictionary<string, object>();
				parameters.Add( "link", "http://play.google.com/store/apps/details?id=com.lantavik.ambulance3d" );
				parameters.Add( "name", "Emergency Ambulance Driving 3D" );
				// The image name ends with a literal 0, then currentLevel, then .png, so level 3
				// gives ...03.png and level 12 gives ...012.png.
				parameters.Add( "picture", "https://s3.amazonaws.com/mobile.lantavik.com/gamesFacebook/ambulance3d/bf0"+currentLevel+".png" );
				parameters.Add( "caption", "Playing this track" );
				parameters.Add( "description", "I'm trying to save a kid on Emergency Ambulance Driving 3D   , want to join me? just download it and play! " );
				
			}else
			{
				
				parameters = new Dictionary<string, object>();
				parameters.Add( "link", "http://play.google.com/store/apps/details?id=com.lantavik.ambulance3d" );
				parameters.Add( "name", "Emergency Ambulance Driving 3D " );
				parameters.Add( "picture", "https://s3.amazonaws.com/mobile.lantavik.com/gamesFacebook/ambulance3d/bf0"+currentLevel+".png" );
				parameters.Add( "caption", "Just completed this track!" );
				parameters.Add( "description", " I just saved a kid on Emergency Ambulance Driving 3D with "+starsAux+" stars to unlock new cars!, want to join me? just download it and play!" );
				
			}
			
			// Without a session the share waits for a login: sessionOpenedEvent reruns
			// entrarFacebook with the stored parameters, and loginFailedEvent reuses the
			// dialog-failed handler to re-attach the button.
			if(!FacebookAndroid.isSessionValid()) // if they have not been logged in
			{
				FacebookAndroid.login();
				FacebookManager.sessionOpenedEvent -=FacebookManager_sessionOpenedEvent;
				FacebookManager.sessionOpenedEvent +=FacebookManager_sessionOpenedEvent;	
				FacebookManager.loginFailedEvent -=FacebookManager_dialogFailedEvent;
				FacebookManager.loginFailedEvent +=FacebookManager_dialogFailedEvent;
			}else{	
				entrarFacebook( parameters );
			}

		}else
		{
			// Logs the screen only when a GoogleAnalytics instance exists, then opens the page
			// either way.
			if(GoogleAnalytics.instance)
			{
				GoogleAnalytics.instance.LogScreen(gameName+"/Get On Google Play Button");
			}
			
			Application.OpenURL("http://www.lantavik.com/android.php?utm_campaign="+gameNameLink+"&utm_source=MOBILE");
		}
	}
	
	static void FacebookManager_sessionOpenedEvent ()
	{
		entrarFacebook(parameters);
	}

	

}
