/*
 * Keeps a camera turning smoothly toward a target while placing it at an offset from another
 * transform, measured along the camera's own forward direction.
 */
using UnityEngine;

public class CamSmoothLookAtFromPos : MonoBehaviour
{
    public Transform pos;
    public Transform target;
    public float damping = 6.0f;
    public float positionZ = -10f;
    public float positionY = 2f;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        Vector3 tPos;
        if (target.rigidbody)
        {
            tPos = target.rigidbody.worldCenterOfMass;
        }
        else
        {
            tPos = target.position;
        }

        // look at the target
        Quaternion rotTarget = Quaternion.LookRotation(tPos - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, staticVars.deltaTime * damping);

        if (pos)
        {
            // Position is set after rotation, so it uses this frame's forward. The defaults put
            // the camera 10 units behind pos along its view and 2 units up.
            transform.position = pos.transform.position + (Vector3.up * positionY) + (transform.forward * positionZ);
        }
    }

    void Start()
    {
        // Freezing rotation stops physics from turning the body, so only this script sets the
        // rotation.
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
    }
}
