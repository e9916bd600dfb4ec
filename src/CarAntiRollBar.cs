using UnityEngine;

// Couples the suspension of two wheels of an axle: when one side is compressed more than the other,
// the car is rolled back toward level about its long axis.
public class CarAntiRollBar : MonoBehaviour
{
	public CarWheel WheelL = null;
	public CarWheel WheelR = null;
	public float AntiRollFactor = 1.0f;

	// Roll acceleration (rad/s^2) for a full travel difference at AntiRollFactor 1.
	const float RollStiffness = 2.0f;

	void FixedUpdate()
	{
		if (WheelL == null || WheelR == null)
		{
			return;
		}
		WheelCollider wl = WheelL.getWheelCollider();
		WheelCollider wr = WheelR.getWheelCollider();
		Rigidbody body = wl.attachedRigidbody;
		if (body == null)
		{
			return;
		}
		// A more compressed left side (less travel) lifts the left and lowers the right.
		float diff = Travel(wl) - Travel(wr);
		if (diff != 0.0f)
		{
			body.angularVelocity += body.transform.forward * (diff * AntiRollFactor * RollStiffness * Time.fixedDeltaTime);
		}
	}

	// Suspension extension: 0 fully compressed, 1 fully extended or in the air.
	static float Travel(WheelCollider wc)
	{
		WheelHit hit;
		if (!wc.GetGroundHit(out hit))
		{
			return 1.0f;
		}
		return Mathf.Clamp01((-wc.transform.InverseTransformPoint(hit.point).y - wc.radius) / wc.suspensionDistance);
	}
}
