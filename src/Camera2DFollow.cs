/*
 * Makes the camera trail a target with smoothing, shifted ahead in the direction the target moves
 * along x. The camera stays disabled until a "PLAYER_ACTIVATED" message arrives. It then takes the
 * player's CameraTarget child as the target, records that position and the camera's z gap,
 * detaches from its parent and enables itself. From then on LateUpdate runs Move every frame.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour
{
    public Transform target;

    public float damping = 1;

    public float lookAheadFactor = 3;

    public float lookAheadReturnSpeed = 0.5f;
    public float lookAheadMoveThreshold = 0.1f;

    private float m_OffsetZ;
    private Vector3 m_LastTargetPosition;
    private Vector3 m_CurrentVelocity;
    private Vector3 m_LookAheadPos;

    void Awake ()
    {
        Messenger<GameObject>.AddListener("PLAYER_ACTIVATED", OnPlayerActivated);
        // Kept disabled so LateUpdate cannot run Move before a target exists.
        enabled = false;
    }

    private void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("PLAYER_ACTIVATED", OnPlayerActivated);
    }

    private void OnPlayerActivated(GameObject playerObject)
    {
        target = playerObject.GetComponentInChildren<CameraTarget>().transform;
        Activate();
    }

    private void Activate()
    {
        m_LastTargetPosition = target.position;
        // Only the z gap is kept, so the camera holds its depth but its x and y converge on the
        // target.
        m_OffsetZ = (transform.position - target.position).z;
        // Detached so a former parent's movement no longer shifts the camera.
        transform.parent = null;
        enabled = true;
    }

    private void LateUpdate ()
    {
        Move();
    }

    private void Move()
    {
        float xMoveDelta = (target.position - m_LastTargetPosition).x;

        // With threshold 0.1 and lookAheadFactor 3, an x step of 0.3 snaps the look-ahead to 3
        // units right. A step of -0.05 lets it ease toward zero at lookAheadReturnSpeed units per
        // second.
        bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

        if (updateLookAheadTarget)
        {
            m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
        }
        else
        {
            m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
        }

        Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward * m_OffsetZ;
        Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

        transform.position = newPos;

        m_LastTargetPosition = target.position;
    }
}
