/*
 * Handles the Escape key across scenes: at faseMenu 4 outside options it asks the 2D camera's
 * UniSwfControl to pause, elsewhere it shows an exit panel and freezes time. A second press or the
 * no button closes the panel and restores time unless options are open, and the yes button quits.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;

public class keyDown : MonoBehaviour {
	
	bool apretado;
	MovieClip yesb;
	MovieClip nob;
	MovieClip salirMC;
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!apretado){				
				if(staticVars.faseMenu == 4 && !staticVars.enOptions){
					if( GameObject.Find("camara2D").GetComponent<UniSwfControl>().apretarPauseMetodo()){
					}
				}else if(staticVars.faseMenu != 4){
					// Outside a race the back key opens the exit panel and pauses time.
					salirMC = new MovieClip("swfs/main01.swf:mc_exit");
					yesb = salirMC.getChildByName<MovieClip>("yesb");
					nob = salirMC.getChildByName<MovieClip>("nob");
					yesb.addEventListener(MouseEvent.CLICK, clickYesb);
					nob.addEventListener(MouseEvent.CLICK, clickNob);
					staticVars.stage2dPass.addChild(salirMC);
					Time.timeScale = 0f;
					// Marks the panel as open, so the next Escape press goes to backToGame instead
					// of adding another panel.
					apretado = true;
				}
			}else{
				backToGame();
			}
		}
	}
	
	private void clickNob (CEvent e){
		// The no button also opens the more-games page and logs that screen before closing the
		// panel.
		moreGames();
		backToGame();
	}
	
	private void clickYesb (CEvent e)
	{
		Application.Quit();
	}
	
	private void backToGame(){
		apretado = false;
		staticVars.stage2dPass.removeChild(salirMC);
		if(!staticVars.enOptions)
			Time.timeScale = 1f;
	}
	
	private void moreGames(){
		Application.OpenURL("http://www.lantavik.com/android.php?utm_campaign="+staticVars.gameNameLink+"&utm_source=MOBILE");
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen (staticVars.gameName+"/exit panel more games button");
	}
	
	public void OnApplicationPause(bool paused)
	{
		if(paused)
		{
		    
		}else{
			// On resume the audio listener is paused again when sound is turned off.
			if(staticVars.sinSonido){
	            AudioListener.pause = true;
			}
		}
		
	}
}
