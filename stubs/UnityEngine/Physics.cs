// Stand-in for Unity's engine (UnityEngine): plain rigid bodies, colliders, wheels on a ground plane y = 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// The collider wheel hits report; the host sets it to its street.
		public static Collider ground;
		internal static List<Collider[]> ignored = new List<Collider[]>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add(new[] { collider1, collider2 }); }

		internal static void Step(float dt)
		{
			// Bodies here get only their added forces, gravity and wheel contact with the y = 0
			// plane; there is no contact between colliders such as Unity's solver provides.
			ILookup<Rigidbody, WheelCollider> wheels = GameObject.Live<WheelCollider>().Where(w => w.enabled).ToLookup(w => w.attachedRigidbody);
			foreach (Rigidbody rb in GameObject.Live<Rigidbody>()) rb.Step(dt, wheels[rb].ToList());
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true, useConeFriction, freezeRotation;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		Vector3 force;

		public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }
		public void AddForce(Vector3 f) { force += f; }
		public void AddRelativeForce(Vector3 f) { force += transform.TransformDirection(f); }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }

		internal void Step(float dt, List<WheelCollider> wheels)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic) return;
			Transform t = transform;
			velocity += f / mass * dt;
			List<WheelCollider> down = wheels.Where(w => w.GetGroundHit(out _)).ToList();
			float speed = 0;
			if (down.Count == 0)
			{
				if (useGravity) velocity += Physics.gravity * dt;
			}
			else
			{
				foreach (WheelCollider w in down)
				{
					Vector3 h = w.heading;
					velocity += h * (w.motorTorque / w.radius / mass * dt);
					float s = Vector3.Dot(velocity, h);
					velocity -= h * (Mathf.Sign(s) * Mathf.Min(Mathf.Abs(s), Mathf.Abs(w.brakeTorque) / w.radius / mass * dt));
				}
				// Bicycle model: yaw rate = forward speed * tan(mean front steer) / wheelbase.
				Vector3 fwd = t.forward, c = worldCenterOfMass;
				speed = Vector3.Dot(velocity, fwd);
				var front = wheels.Where(w => Mathf.Abs(w.steerAngle) > 0.001f || Vector3.Dot(w.transform.position - c, fwd) > 0).ToList();
				var rear = wheels.Except(front).ToList();
				float yaw = 0;
				if (front.Count > 0 && rear.Count > 0)
				{
					float wb = front.Average(w => Vector3.Dot(w.transform.position - c, fwd)) - rear.Average(w => Vector3.Dot(w.transform.position - c, fwd));
					yaw = speed * Mathf.Tan(front.Average(w => w.steerAngle) * Mathf.Deg2Rad) / Mathf.Max(wb, 0.1f);
				}
				angularVelocity = t.up * yaw;
			}
			if (!freezeRotation && angularVelocity.sqrMagnitude > 1e-12f)
			{
				if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
				t.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
			}
			// A grounded body keeps only its forward speed, so it never slides sideways, unlike
			// Unity's wheel friction model.
			if (down.Count > 0) velocity = t.forward * speed;
			Vector3 p = t.position + velocity * dt;
			// The suspension settles a grounded body until its lowest wheel rests on the ground.
			if (down.Count > 0) p.y -= Mathf.Max(0, down.Min(w => w.transform.position.y - w.radius));
			if (p.y < 0)
			{
				p.y = 0;
				if (velocity.y < 0) velocity.y = 0;
			}
			t.position = p;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }

	public struct WheelHit
	{
		public Vector3 point, normal;
		public Collider collider;
		public float force;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle;

		internal Vector3 heading { get { return Quaternion.AngleAxis(steerAngle, transform.up) * transform.forward; } }

		public float rpm
		{
			get
			{
				Rigidbody rb = attachedRigidbody;
				return rb ? Vector3.Dot(rb.velocity, heading) / (2 * Mathf.PI * radius) * 60f : 0;
			}
		}

		// On the ground when the centre is within radius + suspension of y = 0 and the wheel is upright.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			Vector3 c = transform.position;
			if (!enabled || c.y > radius + suspensionDistance || Vector3.Dot(transform.up, Vector3.up) <= 0.5f) return false;
			Rigidbody rb = attachedRigidbody;
			hit.point = new Vector3(c.x, 0, c.z);
			hit.normal = Vector3.up;
			hit.collider = Physics.ground;
			// The reported force is a fixed quarter of the body's weight, whatever the wheel count
			// or compression, where Unity gives the actual suspension force.
			hit.force = rb ? rb.mass * -Physics.gravity.y / 4f : 0;
			return true;
		}
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Collision(Collider collider) { this.collider = collider; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}
}
