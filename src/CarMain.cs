using UnityEngine;

// Reads the player's controls into the car's inputs: steering wheel or tilt, automatic throttle,
// and the brake button, which reverses once the car has stopped.
public static class CarMain
{
	// Forward speed (units/s) under which the car counts as stopped.
	const float stopSpeed = 1.0f;

	// Returns the brake-release state: true once the brake was let go with the car stopped, which
	// reverseRequiresStop asks for before the held brake may reverse.
	public static bool SendInput(CarControl car, bool reverseRequiresStop, bool brakeRelease)
	{
		car.steerInput = Mathf.Clamp(staticVars.tipoControl == 1 ? staticVars.GetAxisH : staticVars.volanteGiro, -1.0f, 1.0f);

		float forwardSpeed = Vector3.Dot(car.rigidbody.velocity, car.transform.forward);
		bool stopped = Mathf.Abs(forwardSpeed) < stopSpeed;
		bool braking = staticVars.touchFrenoDer == 1;
		// The car only drives while the race runs (countdown, before and after the pickup).
		bool racing = staticVars.flagIngameProgress == 0 || staticVars.flagIngameProgress == 2 || staticVars.flagIngameProgress == 3;
		if (!stopped)
		{
			brakeRelease = false;
		}

		if (!racing)
		{
			car.gearInput = 1;
			car.motorInput = 0.0f;
			car.brakeInput = 1.0f;
		}
		else if (!braking)
		{
			car.gearInput = 1;
			car.motorInput = 1.0f;
			car.brakeInput = 0.0f;
			if (stopped)
			{
				brakeRelease = true;
			}
		}
		else if (car.gearInput < 0 || (stopped && (!reverseRequiresStop || brakeRelease)))
		{
			car.gearInput = -1;
			car.motorInput = 1.0f;
			car.brakeInput = 0.0f;
		}
		else
		{
			car.motorInput = 0.0f;
			car.brakeInput = 1.0f;
		}
		return brakeRelease;
	}
}
