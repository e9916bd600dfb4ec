/*
 * Drives a camera that keeps turning toward a target while the player shifts its position with
 * input axes and zooms with the scroll wheel. Start and OnEnable seed the desired position and
 * field of view from the camera's current state. LateUpdate then eases the position, rotation and
 * field of view toward their goals each frame. OnDisable puts back the field of view saved in
 * Start.
 */
using UnityEngine;

public class CamSmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6.0f;
    public float minFov = 10f;
    public float maxFov = 60f;
    public float fovSensitivity = 20f;
    public float fovDamping = 4.0f;
    public float moveSpeed = 2.0f;
    public float moveDamping = 5.0f;
    /// <summary>
    /// Desired position. Input is added here rather than to transform.position, and the camera then
    /// eases toward it.
    /// </summary>
    Vector3 m_Pos;
    float m_fov;
    /// <summary>
    /// Recorded once in Start so that OnDisable can restore the camera's starting field of view.
    /// </summary>
    float m_savedFov;
    Camera m_Camera;

    // Use this for initialization
    void Start() 
    {
        m_Pos = transform.position;
        m_Camera = GetComponent<Camera>();
        if (m_Camera)
        {
            m_fov = m_Camera.fieldOfView;
            m_savedFov = m_Camera.fieldOfView;
        }
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
    }
    void OnEnable()
    {
        // Re-seeding here stops the camera from sliding back to an old desired position after
        // being re-enabled. On first enable this runs before Start, so m_Camera is still null and
        // the field of view is seeded in Start instead.
        m_Pos = transform.position;
        if (m_Camera)
        {
            m_fov = m_Camera.fieldOfView;
        }
    }
    void OnDisable()
    {
        if (m_Camera)
        {
            m_Camera.fieldOfView = m_savedFov;
        }
    }
    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        Vector3 pos;
        if (target.rigidbody)
        {
            // A rigidbody target is aimed at by its world center of mass rather than by its pivot.
            pos = target.rigidbody.worldCenterOfMass;
        }
        else
        {
            pos = target.position;
        }
        float modMoveSpeed = moveSpeed * staticVars.deltaTime;
        m_Pos += Input.GetAxis("Sideways") * transform.right * modMoveSpeed;
        m_Pos += Input.GetAxis("Upwards") * transform.up * modMoveSpeed;
        // Forward motion uses the view direction flattened to the horizontal plane, so moving
        // forward never changes height. Normalizing keeps the speed the same when the camera is
        // pitched.
        m_Pos += Input.GetAxis("Forwards") * new Vector3(transform.forward.x, 0, transform.forward.z).normalized * modMoveSpeed;
        // With moveDamping 5 and a step of 0.02, the camera closes 10% of the remaining gap each
        // frame.
        transform.position = Vector3.Lerp(transform.position, m_Pos, moveDamping * staticVars.deltaTime);

        // look at the target
        Quaternion rotTarget = Quaternion.LookRotation(pos - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, staticVars.deltaTime * damping);

        // adjust FOV
        if (m_Camera)
        {
            m_fov -= Input.GetAxis("Mouse ScrollWheel") * fovSensitivity;
            // A positive scroll lowers the field of view, which zooms in. It stays within 10 to 60
            // by default.
            m_fov = Mathf.Clamp(m_fov, minFov, maxFov);
            m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, m_fov, fovDamping * staticVars.deltaTime);
        }
    }
}
