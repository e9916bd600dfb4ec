/*
 * Fetches a comma-separated list from a web file and shows a random ad image as a UI button.
 * Loadfromweb retries every 5 s, or 30 s after five parse failures, until the first field is 1;
 * loadImage then picks a random triple of on flag, image address and app id every 30 s. The loaded
 * field links the coroutines and Update: 1 means an image is ready, Update shows it and sets 2,
 * which blocks downloads, and 3 is set outside faseMenu 4 to allow another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class loadAd : MonoBehaviour {
	WWW www;
	public int loaded = 0;
	Vector2 pivotPoint;
	string link;
	public WWW image;
	public string bundleName;
	
	Rect rectangulo;
	
	WWW imageAux;
	public UIButton adBoton;
	Vector3 scale = new Vector3(1f,1f,0f);
	float factor = 0f;
	int numeroTimesOut = 0;
	Camera cameraAd;
	/// <summary>
	/// Read in triples; with 7 fields data.Length/3 is 2, so random is 0 or 1 and the seventh field
	/// is ignored.
	/// </summary>
	string[] data;
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(transform);
		Application.LoadLevelAdditive("UIContenedor");
		// Uniform scale from screen height over 640; a 960 pixel high screen gives 1.5 on both
		// axes.
		scale.y = Screen.height/640.0f;
		scale.x = scale.y;
		StartCoroutine(Loadfromweb ());
	}
	
	IEnumerator Loadfromweb(){
		bool ejecutar = false;
		
		if(loaded != 2){
			
			www = new WWW("https://s3.amazonaws.com/mobile.lantavik.com/gameHTML/"+bundleName+".html");        
			yield return www;
			if(www.isDone)
			{
				data = www.text.Split(',');
				try{
		        	if(int.Parse(data[0]) == 1)
					    ejecutar = true;
				}catch(System.FormatException){
					ejecutar = false;
					numeroTimesOut = numeroTimesOut + 1;
				}
		    } 
			else
			{
				ejecutar = false;
			}
		}
		
		if(!ejecutar){
			// Only parse failures count: the first four wait 5 s, the fifth waits 30 s and resets
			// the count.
			if(numeroTimesOut < 5){
				yield return new WaitForSeconds( 5f );
			}else{
				numeroTimesOut = 0;
				yield return new WaitForSeconds( 30f );
			}
			if(staticVars.faseMenu != 4){
				loaded = 3;
			}
			StartCoroutine(Loadfromweb ());
		}else{
			if(staticVars.faseMenu != 4){
				loaded = 3;
			}
			StartCoroutine(loadImage ());
		}
	}
	
	IEnumerator loadImage(){
		int random = Random.Range(0,data.Length/3);
		Debug.Log("EL LOADED "+loaded+" EL LENGHT "+data.Length/3+" Y EL RANDOM "+random);
		if(loaded != 2 && int.Parse(data[0+(random*3)]) == 1){			
			image = new WWW(data[1+(random*3)]);
			
			yield return image;
			imageAux = image;
			link = "http://play.google.com/store/apps/details?id="+data[2+(random*3)];
			loaded = 1;
		}
	
		yield return new WaitForSeconds( 30f );
		if(staticVars.faseMenu != 4){
			loaded = 3;
		}
		StartCoroutine(loadImage ());
	}
	
	// Update is called once per frame
	void Update () {
			if(loaded == 1 && staticVars.faseMenu != 0 && staticVars.menuCargado && staticVars.faseMenu != 4){
				
				loaded = 2;
				
				Debug.Log(Screen.width);
				Texture2D imagen = imageAux.texture;
				
				// The button is created once and reused; later ads only swap its texture.
				if(adBoton == null){
					adBoton = UIButton.create("adPic.png","adPic.png",0,0);
					adBoton.onTouchDown += adBoton_onTouchDown;
					cameraAd = GameObject.Find("UICamera").GetComponent<Camera>();
				}
				
				adBoton.scale = scale;
				// Aligns the button's right edge with the screen's right edge at y 0.
				adBoton.position = new Vector3(Screen.width-(int)adBoton.width,0f,0);
				adBoton.manager.material.mainTexture = imagen;
			}	
	}
	
 	void adBoton_onTouchDown (UIButton obj){
		// Taps open the app's store page only outside faseMenu 4 and while the UI camera is
		// enabled.
		if(staticVars.faseMenu != 4 && cameraAd.enabled)
			Application.OpenURL(link);	
	}
}
