using UnityEngine;

// Drives the WheelCollider on the same object: the slips that CarControl asks for (motorInput,
// brakeInput) become motor and brake torque through the forward friction curve.
public class CarWheel : MonoBehaviour
{
	public CarFrictionCurve ForwardWheelFriction = new CarFrictionCurve();
	public CarFrictionCurve SidewaysWheelFriction = new CarFrictionCurve();
	public float motorForceFactor = 1.0f;
	public float brakeForceFactor = 1.0f;
	public float performancePeak = 5.0f;	// wheel speed (units/s) from which the motor gives its full force
	public float sidewaysForceFactor = 1.0f;
	public float sidewaysDriftFriction = 0.35f;
	public float staticFrictionMax = 1500.0f;	// force scale of the grips
	public bool serviceMode = false;
	public bool optimized = false;	// curves recomputed only by RecalculateStuff, not every step
	public float motorInput = 0.0f;	// motor slip, negative backwards
	public float brakeInput = 0.0f;	// brake slip

	private WheelCollider m_wheel = null;
	private float m_forwardPeakSlip;
	private float m_forwardMaxSlip;
	private float m_forwardPeakForce;
	private float m_forwardDriftForce;
	private float m_sidewaysPeakSlip;

	void Awake()
	{
		RecalculateStuff();
	}

	public WheelCollider getWheelCollider()
	{
		if (m_wheel == null)
		{
			m_wheel = GetComponent<WheelCollider>();
		}
		return m_wheel;
	}

	public void RecalculateStuff()
	{
		m_forwardPeakSlip = ForwardWheelFriction.peakSlip;
		m_forwardMaxSlip = Mathf.Max(ForwardWheelFriction.maxSlip, m_forwardPeakSlip);
		m_forwardPeakForce = ForwardWheelFriction.grip * staticFrictionMax;
		m_forwardDriftForce = ForwardWheelFriction.drift * staticFrictionMax;
		// A grippier tyre holds a faster sideways slide before it lets go.
		m_sidewaysPeakSlip = SidewaysWheelFriction.peakSlip * sidewaysForceFactor;
	}

	public float getForwardPeakSlip()
	{
		return m_forwardPeakSlip;
	}

	public float getForwardMaxSlip()
	{
		return m_forwardMaxSlip;
	}

	public float getSidewaysPeakSlip()
	{
		return m_sidewaysPeakSlip;
	}

	// Forward force the tyre gives at this slip.
	float ForwardForce(float slip)
	{
		if (slip < m_forwardPeakSlip)
		{
			float x = slip / m_forwardPeakSlip;
			return m_forwardPeakForce * x * (2.0f - x);
		}
		return Mathf.Lerp(m_forwardPeakForce, m_forwardDriftForce, Mathf.InverseLerp(m_forwardPeakSlip, m_forwardMaxSlip, slip));
	}

	void FixedUpdate()
	{
		if (!optimized)
		{
			RecalculateStuff();
		}
		WheelCollider wc = getWheelCollider();
		// The motor pulls away with half its force and gives all of it from performancePeak on.
		float wheelSpeed = Mathf.Abs(wc.rpm) * 2.0f * Mathf.PI / 60.0f * wc.radius;
		float performance = Mathf.Lerp(0.5f, 1.0f, wheelSpeed / Mathf.Max(performancePeak, 0.01f));
		float motorForce = ForwardForce(Mathf.Abs(motorInput)) * motorForceFactor * performance;
		wc.motorTorque = (motorInput < 0.0f ? -motorForce : motorForce) * wc.radius;
		wc.brakeTorque = ForwardForce(Mathf.Max(brakeInput, 0.0f)) * brakeForceFactor * wc.radius;
	}

	void OnDisable()
	{
		WheelCollider wc = getWheelCollider();
		if (wc != null)
		{
			wc.motorTorque = 0.0f;
			wc.brakeTorque = 0.0f;
		}
	}
}
