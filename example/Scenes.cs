// The host's scenes: what the Unity editor's scene files would hold, built in code with the
// objects, names, tags, components and field values that the game's scripts look up.
using UnityEngine;
using pumpkin.swf;

public static class Scenes
{
	/// <summary>
	/// Track count: Menu sizes both texture arrays with it, and Race builds one hospital, one
	/// accident point and two minimap points for each track.
	/// </summary>
	public const int Tracks = 11;

	public static void Register()
	{
		// Application.LoadLevel with one of these names runs the matching builder. Every level is
		// raced in "pista01", and Race reads staticVars.currentLevel when it runs.
		EngineHost.RegisterScene("menu", Menu);
		EngineHost.RegisterScene("UIContenedor", UIContenedor);
		EngineHost.RegisterScene("pista01", Race);
	}

	// Created once at start; each keeps itself across scene loads.
	public static void CreateKept()
	{
		// Main calls this once, after Register and before loading "menu"; each further call would
		// add another object of each name.
		New("AdObsadex").AddComponent<loadAd>().bundleName = "ads";
		New("keyDown").AddComponent<keyDown>();
		New("PushNotifications").AddComponent<PushNotificationsAndroid>();
		New("GoogleAnalytics").AddComponent<GoogleAnalytics>();
	}

	static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent; the
		// tag is only set when one is given.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	static MeshRenderer Mesh(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		MeshRenderer r = New(name, parent, x, y, z).AddComponent<MeshRenderer>();
		// Each mesh gets its own new Material, so changing one mesh's colour leaves the others
		// alone.
		r.material = new Material();
		return r;
	}

	static Animation Clips(GameObject go, params object[] nameLength)
	{
		Animation a = go.AddComponent<Animation>();
		// Arguments alternate name and length: Clips(go, "entrando", 3f, "saliendo", 3f) adds two
		// 3-second clips. Lengths must be float values, since unboxing an int such as 3 to float
		// throws InvalidCastException.
		for (int i = 0; i < nameLength.Length; i += 2) a.AddClip((string)nameLength[i], (float)nameLength[i + 1]);
		return a;
	}

	static void Menu()
	{
		GameObject cam = New("camara2D");
		cam.AddComponent<Camera>();
		cam.AddComponent<MovieClipOverlayCameraBehaviour>();
		UniSwfControlGarage g = cam.AddComponent<UniSwfControlGarage>();
		g.musica = New("musica").AddComponent<AudioSource>();
		g.musicaTrack = New("musicaTrack").AddComponent<AudioSource>();
		g.botonClick = New("botonClick").AddComponent<AudioSource>();
		g.cars = New("cars");
		Clips(g.cars, "Take 001", 1f);
		// Only single digits are used, giving car01 to car06.
		for (int i = 1; i <= 6; i++) Mesh("car0" + i, g.cars.transform);
		g.materialSelector = new Material();
		g.texturas = new Texture[Tracks];
		g.texturasLock = new Texture[Tracks];
		// Each of the Tracks slots in both arrays gets its own 1x1 texture, so no entry is null.
		for (int i = 0; i < Tracks; i++) { g.texturas[i] = new Texture2D(1, 1); g.texturasLock[i] = new Texture2D(1, 1); }
		g.selectorPistas = New("selectorPistas").transform;
		g.camara1 = New("camaraGarage1").AddComponent<Camera>();
		g.camaraGarage = New("camaraGarage");
		Clips(g.camaraGarage, "Take 001", 2f);
		g.sombraAutos = Mesh("sombraAutos", null).transform;
		g.sombraPistas = Mesh("sombraPistas", null).transform;
		cam.AddComponent<UniSwfControlMenu>();
	}

	static void UIContenedor()
	{
		GameObject ui = New("UICamera");
		ui.AddComponent<Camera>();
		ui.AddComponent<UIToolkit>();
	}

	// A wheeled body: four WheelColliders half a unit above the body's origin, which rests on y = 0.
	static WheelCollider[] Wheels(GameObject body, bool ambulance)
	{
		string[] names = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
		WheelCollider[] w = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
		{
			// Even indices are on the left (x -0.8) and odd ones on the right (x 0.8); the first
			// two are in front (z 1.5) and the last two at the rear (z -1.5). Callers take w[0] to
			// w[3] as FL, FR, RL and RR in that order.
			GameObject wg = New(names[i], body.transform, i % 2 == 0 ? -0.8f : 0.8f, 0.5f, i < 2 ? 1.5f : -1.5f);
			w[i] = wg.AddComponent<WheelCollider>();
			// Only the ambulance gets CarWheel, which turns motorInput and brakeInput into torque;
			// traffic cars receive the bare WheelColliders.
			if (ambulance) wg.AddComponent<CarWheel>();
		}
		return w;
	}

	// A marker with the C_mark.../Box067/Dummy001/Pyramid001 chain that meta.configSenal shows and hides.
	static void Mark(Transform parent, string name)
	{
		// The chain runs name, Box067, Dummy001, Pyramid001; Dummy001 is the only link without a
		// MeshRenderer.
		Transform m = Mesh(name, parent).transform;
		Transform box = Mesh("Box067", m).transform;
		Mesh("Pyramid001", New("Dummy001", box).transform);
	}

	static void Race()
	{
		int level = staticVars.currentLevel;
		GameObject calle = New("calle", null, 0, 0, 0, "calles");
		Physics.ground = calle.AddComponent<BoxCollider>();
		New("vereda", null, 0, 0, -30, "vereda").AddComponent<BoxCollider>();
		New("bordes").AddComponent<MeshCollider>();
		foreach (string fin in new[] { "finPistaS1", "finPistaS2" })
			New(fin, null, 0, 0, 0, fin).AddComponent<BoxCollider>().isTrigger = true;
		New("choque").AddComponent<AudioSource>();

		// The ambulance.
		GameObject car = New("AmbulanciaCars", null, 0, 0, 0, "Player");
		Rigidbody rb = car.AddComponent<Rigidbody>();
		// CarMass is a public static field, so setting it before the race scene loads changes the
		// mass of the ambulance and of every traffic car.
		rb.mass = CarMass;
		car.AddComponent<BoxCollider>();
		New("top", car.transform, 0, 1.5f, 0, "coliderAutoTop").AddComponent<BoxCollider>().isTrigger = true;
		WheelCollider[] w = Wheels(car, true);
		CarControl cc = car.AddComponent<CarControl>();
		cc.readUserInput = true;
		// These CarWheel components exist because Wheels was called with true; with false,
		// GetComponent would leave all four fields null.
		cc.WheelFL = w[0].GetComponent<CarWheel>();
		cc.WheelFR = w[1].GetComponent<CarWheel>();
		cc.WheelRL = w[2].GetComponent<CarWheel>();
		cc.WheelRR = w[3].GetComponent<CarWheel>();
		cc.AntiRollFront = AntiRoll(car, "AntiRollFront", cc.WheelFL, cc.WheelFR);
		cc.AntiRollRear = AntiRoll(car, "AntiRollRear", cc.WheelRL, cc.WheelRR);
		cc.CenterOfMass = New("CenterOfMass", car.transform, 0, 0.4f, 0).transform;
		cc.sombra = Mesh("sombra", car.transform).transform;
		for (int i = 0; i < 6; i++)
		{
			cc.carroserias[i] = Mesh("carroceria" + (i + 1), car.transform);
			cc.vidrios[i] = Mesh("vidrio" + (i + 1), car.transform);
		}
		Transform medico = New("MedicoAnim", car.transform).transform;
		GameObject enfermero = New("enfermero caminando", medico);
		Clips(enfermero, "entrando", 3f, "saliendo", 3f);
		for (int i = 1; i <= 6; i++) Mesh("puerta" + i, enfermero.transform);
		foreach (string c in new[] { "cameraAnim", "cameraAnimF", "cameraAnimP" })
			New(c, medico).AddComponent<Camera>().enabled = false;

		// Cameras: the chase camera, the free camera (off) and the HUD's overlay camera.
		GameObject main = New("MainCamera", null, 0, 3, -10);
		main.AddComponent<Camera>();
		CamSmoothLookAtFromPos chase = main.AddComponent<CamSmoothLookAtFromPos>();
		chase.target = car.transform;
		chase.pos = car.transform;
		GameObject free = New("CamaraLibre", null, 0, 10, -20);
		free.AddComponent<Camera>().enabled = false;
		free.AddComponent<CamSmoothLookAt>().target = car.transform;
		free.AddComponent<EnableCameraDepthInForward>();
		GameObject hud = New("camara2D");
		hud.AddComponent<Camera>();
		hud.AddComponent<MovieClipOverlayCameraBehaviour>();
		hud.AddComponent<UniSwfControl>();

		// Markers of every track: the accident points (Puntos), the hospitals and their minimap points.
		Transform puntos = New("Puntos").transform;
		Transform hospitales = New("Hospitales").transform;
		Transform miniA = New("MinimapaAccidentes").transform;
		Transform miniH = New("MinimapaHospital").transform;
		for (int i = 1; i <= Tracks; i++)
		{
			Mark(New("punto" + i, miniA).transform, "C_markAccidente");
			Mark(New("punto" + i, miniH).transform, "C_markHospital");
			// Track i puts its hospital at x = i * 100 and its accident point 300 further along z,
			// so track 3 has (300, 0, 0) and (300, 0, 300); both are triggers under parents at the
			// origin.
			GameObject h = New("hospital" + i, hospitales, i * 100, 0, 0);
			h.AddComponent<BoxCollider>().isTrigger = true;
			Mark(h.transform, "C_markHospital");
			meta mh = h.AddComponent<meta>();
			mh.accidente = "no";
			mh.level = i;
			mh.angulo = 90;
			mh.puntosMinimapaHospital = miniH;
			GameObject p = New("punto" + i, puntos, i * 100, 0, 300);
			p.AddComponent<BoxCollider>().isTrigger = true;
			Mark(p.transform, "C_markAccidente");
			meta ma = p.AddComponent<meta>();
			ma.accidente = "accidente";
			ma.level = i;
			// Row and column cycle through 0 to 3: track 3 gets fila 2 and columna 0, and track 11
			// gets the same.
			ma.fila = (i - 1) % 4;
			ma.columna = (i + 1) % 4;
			// Each accident point is linked to the hospital of its own track.
			ma.control = mh;
			ma.puntosMinimapaAccidentes = miniA;
		}

		// Traffic: numAutosTrafico cars on each axis, half in each direction, in the level's lanes.
		for (int hov = 0; hov < 2; hov++)
			for (int n = 0; n < staticVars.numAutosTrafico; n++)
				Traffic(hov, n, puntos);

		// Crossings looks up "bordes", so it must run after that object is made at the top of
		// Race; each call makes its own "cruceOriginal" object.
		Crossings("TriggersCrucesHorizontal", 1, new Vector3(-5, 0, 0), new Vector3(5, 0, 0));
		Crossings("TriggersCrucesVerticales", 0, new Vector3(0, 0, -5), new Vector3(0, 0, 5));

		GameObject arrow = New("flecha", null, 0, 2, 3);
		flecha f = arrow.AddComponent<flecha>();
		// For a level outside 1 to 11, transform.Find finds no such child and returns null, so the
		// arrow gets no target.
		f.tracking = puntos.Find("punto" + level);
		f.center = New("centroFlecha", car.transform, 0, 2, 0).transform;
		f.hijo = car.transform;

		GameObject peatonGo = New("peaton", null, 20, 0, 60, "peaton");
		peatonGo.AddComponent<BoxCollider>().isTrigger = true;
		Clips(peatonGo, "salto", 1f, "stand", 1f);
		peatonGo.AddComponent<peaton>();
		GameObject check = New("checkpoint", null, 0, 0, 150);
		check.AddComponent<BoxCollider>().isTrigger = true;
		check.AddComponent<checkpoint>();
	}

	public static float CarMass = 1000f;

	static CarAntiRollBar AntiRoll(GameObject car, string name, CarWheel l, CarWheel r)
	{
		CarAntiRollBar bar = New(name, car.transform).AddComponent<CarAntiRollBar>();
		bar.WheelL = l;
		bar.WheelR = r;
		return bar;
	}

	// Horizontal cars (idHoV 0) run along x in the level's row, vertical ones (idHoV 1) along z in its column.
	static void Traffic(int hov, int n, Transform puntos)
	{
		// Even n runs in sentido 1 and odd n in sentido 2. Names add 100 for the vertical axis, so
		// horizontal cars are autoTrafico0, autoTrafico1 and so on, and vertical ones
		// autoTrafico100 onward.
		int sentido = n % 2 + 1;
		GameObject go = New("autoTrafico" + (hov * 100 + n), null, 0, 0, 0, "autoTrafico");
		go.AddComponent<Rigidbody>().mass = CarMass;
		Collider body = go.AddComponent<BoxCollider>();
		WheelCollider[] w = Wheels(go, false);
		autoTrafico t = go.AddComponent<autoTrafico>();
		t.WheelFL = w[0]; t.WheelFR = w[1]; t.WheelRL = w[2]; t.WheelRR = w[3];
		t.coliderBody1 = body;
		t.CenterOfMass = New("CenterOfMass", go.transform, 0, 0.4f, 0).transform;
		t.carroseria = Mesh("carroseria", go.transform).transform;
		t.sombra = Mesh("sombra", go.transform).transform;
		t.materialN = new Material();
		t.materialT = new Material();
		t.Puntos = puntos;
		t.idHoV = hov;
		t.sentido = sentido;
		// Speeds cycle from 8 to 12: n = 7 gives 8 + 2 = 10.
		t.velocidad = 8 + n % 5;
		t.anguloVolante = 20;
		if (hov == 0)
		{
			t.ejePolar = "x";
			// Horizontal lanes: sentido 1 sits at z 10 facing 90 degrees, and sentido 2 at z 20
			// facing 270.
			float z = sentido == 1 ? 10 : 20;
			t.rangoAparicionDe = new Vector3(0, 0, z);
			t.rangoAparicionHasta = new Vector3(0, 0, z);
			t.rotacionInicial = new Vector3(0, sentido == 1 ? 90 : 270, 0);
		}
		else
		{
			t.ejePolar = "z";
			// Vertical lanes: sentido 1 sits at x -10 facing 180 degrees, and sentido 2 at x -20
			// facing 0.
			float x = sentido == 1 ? -10 : -20;
			t.rangoAparicionDe = new Vector3(x, 0, 0);
			t.rangoAparicionHasta = new Vector3(x, 0, 0);
			t.rotacionInicial = new Vector3(0, sentido == 1 ? 180 : 0, 0);
		}
	}

	static void Crossings(string name, int fila, Vector3 pos1, Vector3 pos2)
	{
		GameObject original = New("cruceOriginal");
		original.AddComponent<BoxCollider>().isTrigger = true;
		triggersMapa m = New(name).AddComponent<triggersMapa>();
		m.original = original;
		m.numCruces = 4;
		m.separacion = staticVars.separacionCruces;
		m.posInicial1 = pos1;
		m.posInicial2 = pos2;
		m.numFila = fila;
		m.coliderSecundario = GameObject.Find("bordes").GetComponent<MeshCollider>();
	}
}
