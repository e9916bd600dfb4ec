using UnityEngine;

// The shape of one tyre friction curve. The grip rises from zero to its peak at peakSlip, then
// falls to the drift level at maxSlip and stays there. Slips are in units/s, grips are multiples of
// the wheel's staticFrictionMax (the force scale).
[System.Serializable]
public class CarFrictionCurve
{
	public float grip = 4.0f;		// peak grip
	public float peakSlip = 2.5f;	// slip of the peak grip
	public float drift = 2.4f;		// grip left while sliding
	public float maxSlip = 8.0f;	// slip from which only the drift grip is left
}
