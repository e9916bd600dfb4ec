/*
 * Drives a four-wheel vehicle whose wheels are CarWheel components, all from FixedUpdate. Start
 * must run first: it registers the car in staticVars.car, shows only the selected body, sets the
 * centre of mass and works out the roll limit. On each physics step, FixedUpdate reads the game
 * state and boost state from staticVars. It then calls motorAuto to push friction settings to the
 * wheels, split throttle and brake slip between axles, cap steering by speed and add drag, and it
 * forwards input through CarMain.SendInput. Steer angles are computed at the end of the step and
 * only applied to the colliders on the next one. Helpers also detect a stuck or overturned car and
 * drop it back at its last grounded pose.
 */
using UnityEngine;

public class CarControl : MonoBehaviour
{
	
	public int gearInput = 1;
	public float steerMax = 45.0f;
	public float motorMax = 1.0f;
	public float brakeMax = 1.0f;
	public float autoSteerLevel = 1.0f;
	public bool autoMotorMax = true;
	public bool autoBrakeMax = true;
	public float antiRollLevel = 1.0f;
	public CarWheel WheelFL = null;
	public CarWheel WheelFR = null;
	public CarWheel WheelRL = null;
	public CarWheel WheelRR = null;
	public CarAntiRollBar AntiRollFront = null;
	public CarAntiRollBar AntiRollRear = null;
	public Transform CenterOfMass = null;
	public Transform sombra = null;
	public float motorPerformancePeak = 5.0f;
	public float motorForceFactor = 1.0f;
	public float motorBalance = 0.5f;
	public float brakeForceFactor = 1.5f;
	public float brakeBalance = 0.5f;
	public float sidewaysDriftFriction = 0.35f;
	public float staticFrictionMax = 1500.0f;
	public float frontSidewaysGrip = 1.0f;
	public float rearSidewaysGrip = 1.0f;
	public float airDrag = 6.6f;
	public float frictionDrag = 30.0f;
	public float rollingFrictionSlip = 0.075f;
	public CarFrictionCurve ForwardWheelFriction = new CarFrictionCurve();
	public CarFrictionCurve SidewaysWheelFriction = new CarFrictionCurve();
	public bool optimized = false;
	public bool readUserInput = false;
	public bool reverseRequiresStop = false;
	public float steerInput = 0.0f;		// -1 .. 1
	public float motorInput = 0.0f;		// user input [-1 1]
	public float brakeInput = 0.0f;		// user input [0 1]
	public float handbrakeInput = 0.0f;	// user input [0 1]
	public bool serviceMode = false;	// do not apply drag to service vehicle to move it slower
	public bool tractionV3 = false;

	/// <summary>
	/// Pose saved by enSuelo whenever at most one wheel is off the ground, and restored by
	/// resetCar.
	/// </summary>
	private Vector3 lastPosition;
	private Quaternion lastRotation;

	// logic values
	private bool m_brakeRelease = false;
	/// <summary>
	/// Default only; Start replaces it with the angle derived from the centre of mass and the
	/// front-left wheel.
	/// </summary>
	private float m_maxRollAngle = 45.0f;
	private float m_motorSlip = 0.0f;	// throttle slip applied to both axles
	private float m_brakeSlip = 0.0f;	// brake slip applied to both axles
	private float m_frontMotorSlip = 0.0f;
	private float m_frontBrakeSlip = 0.0f;
	private float m_rearMotorSlip = 0.0f;
	private float m_rearBrakeSlip = 0.0f;

	private float m_steerL = 0.0f;
	private float m_steerR = 0.0f;
	/// <summary>
	/// Speed-dependent steering cap set in motorAuto and used by CalculateSteerAngles in the same
	/// step.
	/// </summary>
	private float m_steerAngleMax = 0.0f;

	public MeshRenderer[] carroserias = new MeshRenderer[6];
	public MeshRenderer[] vidrios = new MeshRenderer[6];
	private bool posibleReset = false;
	private float timeReset = 0;

	public string getGear()
	{
		// Positive gear gives "D", negative gives "R" and zero gives "N", so any magnitude counts,
		// not just ±1.
		return gearInput > 0 ? "D" : gearInput < 0 ? "R" : "N";
	}

	public float getMotor()
	{
		return motorInput;
	}

	public float getBrake()
	{
		return brakeInput;
	}

	public float getHandBrake()
	{
		return handbrakeInput;
	}

	public float getSteerL()
	{
		return m_steerL;
	}

	public float getSteerR()
	{
		return m_steerR;
	}

	public float getMaxRollAngle()
	{
		return m_maxRollAngle;
	}

	/// <summary>
	/// ApplyEnabled skips unassigned wheels, so a missing wheel reference does not throw here.
	/// </summary>
	void OnEnable()
	{
		ApplyEnabled(WheelFL, true);
		ApplyEnabled(WheelFR, true);
		ApplyEnabled(WheelRL, true);
		ApplyEnabled(WheelRR, true);
	}

	void OnDisable()
	{
		ApplyEnabled(WheelFL, false);
		ApplyEnabled(WheelFR, false);
		ApplyEnabled(WheelRL, false);
		ApplyEnabled(WheelRR, false);
	}
	
	// Use this for initialization
	void Start()
	{
		Application.targetFrameRate = 60;
		// A 0.05 s step means 20 physics steps per second, and Time.deltaTime read inside
		// FixedUpdate returns this step, so the timers there advance 0.05 per step.
		Time.fixedDeltaTime = 0.05f;
		staticVars.car = this;
		// carSelected is 1-based, so index carSelected-1 keeps its body and glass renderers and
		// every other model is hidden; numAutos must not exceed the six-slot arrays.
		for(int i = 0; i < staticVars.numAutos; i++){
			if(i != staticVars.carSelected-1){
				carroserias[i].enabled = false;
				vidrios[i].enabled = false;
			}
		}
		if (CenterOfMass)
		{
			// The marker's local position is scaled per axis by the car's scale, so a non-uniform
			// scale moves the centre of mass with it.
			rigidbody.centerOfMass = new Vector3(CenterOfMass.localPosition.x*transform.localScale.x, CenterOfMass.localPosition.y*transform.localScale.y, CenterOfMass.localPosition.z*transform.localScale.z);
		}
		
		// compute max roll angle
		WheelCollider wc = WheelFL.GetComponent<WheelCollider>();
		Vector3 distance = rigidbody.centerOfMass - transform.InverseTransformPoint(wc.transform.position);
		// Height runs from the centre of mass down past the wheel centre by the radius plus half
		// the suspension travel. Example: width 0.8 and height 0.8 give Atan2 = 45°.
		float height = Mathf.Abs( (distance.y + wc.radius + wc.suspensionDistance/2) * transform.localScale.y );
		float width = Mathf.Abs(distance.x * transform.localScale.x);
		
		m_maxRollAngle = Mathf.Atan2(width, height) * Mathf.Rad2Deg;
		
		rigidbody.maxAngularVelocity = 10.0f;
		rigidbody.useConeFriction = false; // do not revert to cone friction, quadcars are... weird and nonsense
		
		// With optimized set, shared parameters reach the wheels once here and each wheel
		// recomputes its derived values.
		if (optimized)
		{
			ApplyCommonParameters(WheelFL);
			ApplyCommonParameters(WheelFR);
			ApplyCommonParameters(WheelRL);
			ApplyCommonParameters(WheelRR);
			WheelFL.RecalculateStuff();
			WheelFR.RecalculateStuff();
			WheelRL.RecalculateStuff();
			WheelRR.RecalculateStuff();	
		}
		// Seeds the stuck check so the first 2 s window compares against the spawn point.
		atascado = transform.position;
	}


	/// <summary>
	/// Used only by the tractionV3 path, as the speed at which available motor slip falls to zero.
	/// </summary>
	public float maxSpeed = 40.0f;
	/// <summary>
	/// Boost target speed, fixed when staticVars.palanca moves from 1 to 2.
	/// </summary>
	private float velocidadMaxima = 0.0f;
	void motorAuto()
	{
		ApplyCommonParameters(WheelFL);
		ApplyCommonParameters(WheelFR);
		ApplyCommonParameters(WheelRL);
		ApplyCommonParameters(WheelRR);
		
		ApplyFrontParameters(WheelFL);
		ApplyFrontParameters(WheelFR);
		ApplyRearParameters(WheelRL);
		ApplyRearParameters(WheelRR);

        // Example: motorInput 0.5 with motorMax 1 gives 0.5; neutral zeroes it and reverse flips
        // its sign.
        m_motorSlip = motorInput * motorMax;
		m_brakeSlip = brakeInput * brakeMax;
		
		if (gearInput == 0)
		{
			m_motorSlip = 0.0f;
		}
		else if (gearInput < 0)
		{
			m_motorSlip = - m_motorSlip;
		}
		
		if (serviceMode)
		{
			m_frontMotorSlip = m_motorSlip;
			m_rearMotorSlip = m_motorSlip;
		}
		else if (motorBalance >= 0.5f)
		{
			m_frontMotorSlip = m_motorSlip * (1.0f - motorBalance) * 2.0f;
			m_rearMotorSlip = m_motorSlip;
		}
		else
		{
			m_frontMotorSlip = m_motorSlip;
			m_rearMotorSlip = m_motorSlip * motorBalance * 2.0f;
		}
		
		if (serviceMode)
		{
			m_frontBrakeSlip = m_brakeSlip;
			m_rearBrakeSlip = m_brakeSlip;
		}
		else if (brakeBalance >= 0.5f)
		{
			m_frontBrakeSlip = m_brakeSlip * (1.0f - brakeBalance) * 2.0f;
			m_rearBrakeSlip = m_brakeSlip;
		}
		else
		{
			m_frontBrakeSlip = m_brakeSlip;
			m_rearBrakeSlip = m_brakeSlip * brakeBalance * 2.0f;
		}
		
		ApplyTraction(WheelFL, m_frontMotorSlip, m_frontBrakeSlip, 0.0f);
		ApplyTraction(WheelFR, m_frontMotorSlip, m_frontBrakeSlip, 0.0f);
		// Only the rear axle receives the handbrake.
		ApplyTraction(WheelRL, m_rearMotorSlip, m_rearBrakeSlip, handbrakeInput);
		ApplyTraction(WheelRR, m_rearMotorSlip, m_rearBrakeSlip, handbrakeInput);
		
		if (autoSteerLevel > 0.0f)
		{
			float maxAngVelSteer = WheelFL.getSidewaysPeakSlip();
			// The cap equals asin(peak / desired). Example: peak 2 and forward speed 20 with level
			// 1 give 90 − acos(0.1) ≈ 5.7°. When the ratio is near 1 the cap can exceed steerMax,
			// but CalculateSteerAngles only lowers angles to the cap, so steerMax still bounds
			// them.
			float desiredAngVelSteer = Mathf.Abs(transform.InverseTransformDirection(rigidbody.velocity).z * autoSteerLevel);

			if (desiredAngVelSteer > maxAngVelSteer)
			{
				m_steerAngleMax = 90.0f - Mathf.Acos(maxAngVelSteer/desiredAngVelSteer) * Mathf.Rad2Deg;
			}
			else
			{
				m_steerAngleMax = steerMax;
			}
		}
		else
		{
			m_steerAngleMax = steerMax;
		}
		// These are the angles from the previous step's CalculateSteerAngles, so steering lags one
		// physics step.
		WheelFL.getWheelCollider().steerAngle = m_steerL;
		WheelFR.getWheelCollider().steerAngle = m_steerR;
		
		if (!serviceMode)
		{// air drag
			// Quadratic drag plus a linear term. Example: airDrag 6.6 gives k ≈ 4.26, and with
			// frictionDrag 30 the linear factor is ≈ 127.7, so at 10 m/s the forces are about 426
			// N and 1277 N against the motion.
			float k = 0.5f * airDrag * 1.29f; // 1.29 es la constante de densidad del aire
			float fricDrag = frictionDrag * k;
			Vector3 dragF = -k * rigidbody.velocity * rigidbody.velocity.magnitude;
			Vector3 friction = -fricDrag * rigidbody.velocity;//sumamos dos rozamientos, el friccion, que es para que el coche se detenga lejos de forma mas realista
			rigidbody.AddForce(dragF + friction);//y el rozamiento con el aire
		}
		
		if (AntiRollFront)
		{
			AntiRollFront.AntiRollFactor = antiRollLevel;	
		}
		
		if (AntiRollRear)
		{
			AntiRollRear.AntiRollFactor = antiRollLevel;	
		}
	}
	
	private void FixedUpdate()
	{
		// In these game states the body is frozen every step and the stuck timer is cleared, so no
		// reset fires while frozen.
		if (staticVars.flagIngameProgress == -1 || staticVars.flagIngameProgress == 1 || staticVars.flagIngameProgress == 4 || staticVars.flagIngameProgress == 5 || staticVars.flagIngameProgress == 6)
		{
			reseteaBody();
			rigidbody.velocity = Vector3.zero;
			Debug.Log("LO TOI FRENANDO!!");
			contAtascado = 0;
		}

		if (readUserInput)
		{
			// Every 2 s the position is compared with the last snapshot, and a move that rounds to
			// 0 units (under 0.5) counts as stuck and triggers resetCar.
			contAtascado += Time.deltaTime;
			if(contAtascado >= segundosAtascados){
				contAtascado = 0;
				if(Mathf.Round(Mathf.Abs((atascado - transform.position).magnitude)) == 0){
					resetCar();
				}
				atascado = transform.position;
			}
			motorAuto();
			// Speed counts only the forward and sideways components, ignoring vertical motion.
			staticVars.velocidadAuto = new Vector2(Vector3.Dot(rigidbody.velocity, transform.forward), Vector3.Dot(rigidbody.velocity, transform.right)).magnitude;
			// enSuelo also updates posibleReset and the saved pose, so each call has side effects.
			if(enSuelo()){
				// palanca 3 caps speed at 40 while keeping the sign of the forward motion. Setting
				// the velocity through TransformDirection(0, 0, v) also discards sideways and
				// vertical velocity.
				if(staticVars.palanca == 3 && staticVars.velocidadAuto > 40.0f){
					rigidbody.velocity = transform.TransformDirection(0, 0, Mathf.Sign(Vector3.Dot(rigidbody.velocity, transform.forward)) * 40.0f);
				}
				// In state 2 a grounded car is held at exactly velocidadMaxima forward, from above
				// or below.
				if(staticVars.palanca == 2 && staticVars.velocidadAuto > velocidadMaxima){
					rigidbody.velocity = transform.TransformDirection(0, 0, velocidadMaxima);
				}else if(staticVars.palanca == 2 && staticVars.velocidadAuto < velocidadMaxima){
					rigidbody.velocity = transform.TransformDirection(0, 0, velocidadMaxima);
				}
			}else if(staticVars.palanca == 2) staticVars.pierdeTurbo = true;
			if(staticVars.palanca == 1){
				staticVars.palanca = 2;
				// Example: carSelected 3 at speed 10 gives 10 + 25 + 4 × 2 = 43.
				velocidadMaxima = staticVars.velocidadAuto+25.0f+(4*(staticVars.carSelected-1));
				frontSidewaysGrip = .60f;
				rigidbody.velocity = transform.TransformDirection(0, 0, velocidadMaxima);
			}else if(staticVars.palanca == 0){
				// State 0 moves to 3 only once primeraAcelerada is set, starting 20 below the
				// stored boost speed with extra front grip.
				if(staticVars.primeraAcelerada){
					rigidbody.velocity = transform.TransformDirection(0, 0, velocidadMaxima-20.0f);
					frontSidewaysGrip = 1.6f;
					staticVars.palanca = 3;
				}
			}
			
			if (readUserInput)
			{
				// The returned brake-release flag is stored and passed back on the next call.
				m_brakeRelease = CarMain.SendInput(this, reverseRequiresStop, m_brakeRelease);
			}
			
			
			// The shadow is shown only while enSuelo reports at most one wheel in the air.
			if(!enSuelo() && sombra.renderer.enabled){
				sombra.renderer.enabled = false;
			}else if(enSuelo() && !sombra.renderer.enabled){
				sombra.renderer.enabled = true;
			}
			// posibleReset comes from the latest enSuelo call (three or more wheels airborne), and
			// 3 s of it in a row resets the car.
			if(posibleReset)
				timeReset += Time.deltaTime;
			else
				timeReset = 0;
			
			if(timeReset >= 3f){
				timeReset = 0;
				posibleReset = false;
				resetCar();
			}
					
			CalculateSteerAngles();
        }
    }
	
	private void resetCar(){
		if (staticVars.flagIngameProgress != -1 && staticVars.flagIngameProgress != 1 && staticVars.flagIngameProgress != 4 && staticVars.flagIngameProgress != 5 && staticVars.flagIngameProgress != 6){
			reseteaBody();
			rigidbody.velocity = Vector3.zero;
			transform.rotation = lastRotation;
			transform.position = new Vector3(lastPosition.x, lastPosition.y+6.0f, lastPosition.z);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		}
	}

    private void ApplyEnabled(CarWheel Wheel, bool enable)
    {
        if (Wheel != null)
        {
            Wheel.enabled = enable;
        }
    }
	
	private void ApplyCommonParameters(CarWheel Wheel)
	{
		// Overwrites the wheel's friction settings with this car's values; motorAuto repeats this
		// every step, so edits to the wheel's own values do not last.
		Wheel.ForwardWheelFriction = ForwardWheelFriction;
		Wheel.SidewaysWheelFriction = SidewaysWheelFriction;
		Wheel.brakeForceFactor = brakeForceFactor;
		Wheel.motorForceFactor = motorForceFactor;
		Wheel.performancePeak = motorPerformancePeak;
		Wheel.sidewaysDriftFriction = sidewaysDriftFriction;
		Wheel.staticFrictionMax = staticFrictionMax;
		Wheel.serviceMode = serviceMode;
		Wheel.optimized = optimized;
	}

	void OnTriggerEnter(Collider colider){
		string nombreColider = colider.name;
		if(nombreColider.Substring(0,3) == "cru"){
			if(colider.transform.parent.name == "TriggersCrucesHorizontal" || colider.transform.parent.name == "TriggersCrucesVerticales"){
				// Name layout (triggersMapa): "cruce", the axis digit at index 5 (1 horizontal, 0
				// vertical), "_", the direction digit at index 7, "_", then the destination number.
				if(nombreColider.Substring(0,5) == "cruce"){
					// A new vehicle change starts only when slot 0 is idle and the car's direction
					// from obtenerSentido matches the digit in the trigger's name. The destination
					// is parsed from index 9 to the end.
					if(staticVars.cambiaAutosParametros[0] == 0){
						if(obtenerSentido(int.Parse(nombreColider.Substring(5,1))) == int.Parse(nombreColider.Substring(7,1))){
							staticVars.cambiaAutosParametros[0] = 1;
							staticVars.cambiaAutosParametros[1] = int.Parse(nombreColider.Substring(5,1));
							staticVars.cambiaAutosParametros[2] = int.Parse(nombreColider.Substring(7,1));
							staticVars.cambiaAutosParametros[3] = int.Parse(nombreColider.Substring(9));
							staticVars.numAutosCambiados = 0;
							Debug.Log("cambiando autos al destino "+nombreColider.Substring(9));
						}
					}
				}
			}
		}else if(colider.tag == "peaton"){
			Debug.Log("IRREAAL PO RAQUI SI");
			colider.GetComponent<Animation>().Play("salto");
			colider.GetComponent<Animation>().PlayQueued("stand");
		}
	}

	/// <summary>
	/// Returns 1 or 2 from yaw and gear. Horizontal: forward gear with yaw in [180, 360] gives 1,
	/// and yaw in (0, 180) gives 2. Vertical: forward gear with yaw in [0, 90] or [270, 360] gives
	/// 1, and yaw in (90, 270) gives 2. Reverse swaps both. Neutral, other gears and horizontal yaw
	/// 0 fall through to 1.
	/// </summary>
	int obtenerSentido(int HoV){
		if(HoV == 1){//es horizontal
			if(gearInput == 1){//las ruedas van hacia delante
				if(transform.eulerAngles.y >= 180.0f && transform.eulerAngles.y <= 360.0f){
					return 1;
				}
			}
			if(gearInput == -1){//las ruedas van hacia atras
				if(transform.eulerAngles.y >= 180.0f && transform.eulerAngles.y <= 360.0f){
					return 2;
				}
			}
			if(gearInput == 1){
				if(transform.eulerAngles.y < 180.0f && transform.eulerAngles.y > 0.0f){
					return 2;
				}
			}
			if(gearInput == -1){
				if(transform.eulerAngles.y < 180.0f && transform.eulerAngles.y > 0.0f){
					return 1;
				}
			}
		}else if(HoV == 0){//es vertical
			if(gearInput == 1){
				if((transform.eulerAngles.y >= 0.0f && transform.eulerAngles.y <= 90.0f) || (transform.eulerAngles.y >= 270.0f && transform.eulerAngles.y <= 360.0f)){
					return 1;
				}
			}
			if(gearInput == -1){
				if((transform.eulerAngles.y >= 0.0f && transform.eulerAngles.y <= 90.0f) || (transform.eulerAngles.y >= 270.0f && transform.eulerAngles.y <= 360.0f)){
					return 2;
				}
			}
			if(gearInput == 1){
				if(transform.eulerAngles.y > 90.0f && transform.eulerAngles.y < 270.0f){
					return 2;
				}
			}
			if(gearInput == -1){
				if(transform.eulerAngles.y > 90.0f && transform.eulerAngles.y < 270.0f){
					return 1;
				}
			}
		}
		return 1;
	}

	private void ApplyFrontParameters(CarWheel Wheel)
	{
		Wheel.sidewaysForceFactor = frontSidewaysGrip;
	}
	
	private void ApplyRearParameters(CarWheel Wheel)
	{
		Wheel.sidewaysForceFactor = rearSidewaysGrip;
	}
	
	private void ApplyTraction(CarWheel Wheel, float motorSlip, float brakeSlip, float handBrakeInput)
	{
		float wheelPeakSlip = Wheel.getForwardPeakSlip();
		float wheelMaxSlip = Wheel.getForwardMaxSlip();
		WheelHit wheelHit = new WheelHit();
		float finalMotorSlip;
		bool groundHit = Wheel.getWheelCollider().GetGroundHit(out wheelHit);
		
		// motor
		{
			float absMotorSlip = Mathf.Abs(motorSlip);
			
			if (groundHit)
			{
				// Heading is the wheel's forward direction turned by the current steer angle.
				Quaternion q = Quaternion.AngleAxis(Wheel.getWheelCollider().steerAngle, Wheel.transform.up);
				
				// Which way the wheel is pointing.
				Vector3 heading = q * Wheel.transform.forward;
				
				// Relative velocity (what the wheel thinks its doing relative to the ground).
				Vector3 velocity = rigidbody.GetPointVelocity(wheelHit.point);
				if (wheelHit.collider.attachedRigidbody)
				{
					// Subtracts the ground's own motion, so driving on a moving body measures
					// speed relative to it.
					velocity -= wheelHit.collider.attachedRigidbody.GetPointVelocity(wheelHit.point);
				}
				// How fast is the wheel actually moving forwards, backwards.
				float actualSpeed = Mathf.Abs(Vector3.Dot(velocity, heading));
				
				// At low speed the slip is the gap between requested and actual speed, clamped to
				// [0, peak] when autoMotorMax is set. Example: motorMax 10, peak 2, speed 5, slip
				// 8 gives 3, clamped to 2. With the default motorMax 1 and a peak of 1 or more,
				// only a stopped wheel can take this branch.
				if (actualSpeed + wheelPeakSlip <= motorMax)
				{// calculate actual slip
					finalMotorSlip = (absMotorSlip - actualSpeed);
					
					if (finalMotorSlip < 0.0f)
					{
						finalMotorSlip = 0.0f;
					}
					else if ((autoMotorMax) && (finalMotorSlip > wheelPeakSlip))
					{
						finalMotorSlip = wheelPeakSlip; 
					}
				}
				else
				{
					float maxSlip;
					if (tractionV3)
					{
						// Fades available slip linearly from peak at speed motorMax−peak to zero
						// at maxSpeed.
						maxSlip = Mathf.Lerp(wheelPeakSlip, 0.0f, Mathf.InverseLerp(motorMax-wheelPeakSlip, maxSpeed, actualSpeed));
					}
					else
					{
						maxSlip = wheelPeakSlip;
					}
					// Example: peak 2, motorMax 1, request 0.5 gives 2 × 0.5 / 1 = 1.
					finalMotorSlip = maxSlip * absMotorSlip / motorMax;
				}
				// Add the direction back in.
				if (motorSlip < 0.0f)
				{
					finalMotorSlip = - finalMotorSlip;
				}
			}
			else
			{
				// no suspension contact, therefore no adjustments to traction
				finalMotorSlip = motorSlip;
			}
		}
		
		// brake
		{
			if ((autoBrakeMax) && (brakeSlip > wheelPeakSlip))
			{
				brakeSlip = wheelPeakSlip;
			}
		}

		// remove drag
		{
			// The handbrake guarantees at least its share of maximum slip. Rolling resistance
			// applies only when the motorInput field is exactly zero, and it is divided by
			// brakeForceFactor.
			brakeSlip = Mathf.Max(brakeSlip, handBrakeInput * wheelMaxSlip);
			if(motorInput == 0) brakeSlip += rollingFrictionSlip / brakeForceFactor;
			if (!groundHit)
			{
				// An airborne wheel gets braking that grows with spin squared. Example: rpm 600
				// gives 10.47, and 10.47² × 0.0008 / 1.5 ≈ 0.058.
				float omega_rs = Wheel.getWheelCollider().rpm * Mathf.Deg2Rad;
				brakeSlip += omega_rs * omega_rs * 0.0008f / brakeForceFactor;
			}
		}
		
		
		Wheel.motorInput = finalMotorSlip;
		Wheel.brakeInput = brakeSlip;
	}
	/// <summary>
	/// Clears linear and angular velocity and the inertia tensor rotation, then switches
	/// isKinematic on and off in the same call.
	/// </summary>
	public void reseteaBody(){
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.inertiaTensorRotation = Quaternion.identity;
		rigidbody.isKinematic = true;
		rigidbody.isKinematic = false;
	}
	/// <summary>
	/// Ackermann geometry: the wheel on the turn's side takes the full (capped) angle and the other
	/// a smaller one. Example: right 30° with l/w 0.5 gives tan 60° + 0.5 = 2.232, and
	/// atan(1/2.232) ≈ 24.1° on the left.
	/// </summary>
	private void CalculateSteerAngles()
	{	
		// distance between the wheels
		float l = (WheelFL.transform.position - WheelFR.transform.position).magnitude;
		float w = (WheelFR.transform.position - WheelRR.transform.position).magnitude;
		
		// steerInput == -1 => steer left
		if (steerInput > 0.0f)
		{
			m_steerR = steerMax * steerInput;
			if (m_steerR > m_steerAngleMax)
			{
				m_steerR = m_steerAngleMax;	
			}
			m_steerL = Mathf.Rad2Deg * Mathf.Atan(1.0f / (Mathf.Tan((90.0f - m_steerR) * Mathf.Deg2Rad) + l/w));
		}
		else if (steerInput < 0.0f)
		{
			m_steerL = steerMax * steerInput;
			if (m_steerL < -m_steerAngleMax)
			{
				m_steerL = -m_steerAngleMax;	
			}
			m_steerR = - Mathf.Rad2Deg * Mathf.Atan(1.0f / (Mathf.Tan((90.0f + m_steerL) * Mathf.Deg2Rad) + l/w));
		}
		else
		{
			m_steerL = 0.0f;
			m_steerR = 0.0f;
		}
    }
	/// <summary>
	/// Stuck-check state: the snapshot position, the window length in seconds and the timer.
	/// </summary>
	Vector3 atascado;
	float segundosAtascados = 2.0f;
	float contAtascado = 0f;
	/// <summary>
	/// Counts wheels without a ground hit. Three or more sets posibleReset, and more than one
	/// returns false. Only a car with at most one wheel airborne saves its pose for resetCar.
	/// </summary>
	bool enSuelo(){
		WheelHit wh = new WheelHit();
		int numWheelsOnAir = 0;
		bool enSuelo = WheelFL.getWheelCollider().GetGroundHit(out wh);
		if(enSuelo == false){
			numWheelsOnAir++;
		}
		enSuelo = WheelFR.getWheelCollider().GetGroundHit(out wh);
		if(enSuelo == false){
			numWheelsOnAir++;
		}
		enSuelo = WheelRL.getWheelCollider().GetGroundHit(out wh);
		if(enSuelo == false){
			numWheelsOnAir++;
		}
		enSuelo = WheelRR.getWheelCollider().GetGroundHit(out wh);
		if(enSuelo == false){
			numWheelsOnAir++;
		}
		if(numWheelsOnAir >= 3){
			posibleReset = true;
		}else{
			posibleReset = false;
		}
		if(numWheelsOnAir > 1){
			return false;
		}
		lastPosition = transform.position;
		lastRotation = transform.rotation;
		return true;
	}
}
