/*
 * Holds rigidbodies to a stair ramp. While they stay in the trigger, it swaps in a boosted speed,
 * turns off gravity and pushes them along forceDir; on exit it restores the original speed and
 * gravity. Update separately sets shouldWork true only when both movement axes read zero.
 */
using UnityEngine;

public class stairRampGlue : MonoBehaviour
{
    public float glueForceDiagonal;
    public float glueForceDown;

    public Transform forceDir;

    public Transform diagonalStair;

    public float speedBoost;
    public float originalPlayerSpeed;

    public bool shouldWork;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxisRaw("Horizontal") > 0 || Input.GetAxisRaw("Horizontal") < 0)
        {
            shouldWork = false;
        }
        else if (Input.GetAxisRaw("Vertical") > 0 || Input.GetAxisRaw("Vertical") < 0)
        {
            shouldWork = false;
        }
        else
            shouldWork = true;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<Rigidbody>())
        {
            col.SendMessage("ChangeSpeed", speedBoost);
            col.attachedRigidbody.useGravity = false;
            // VelocityChange ignores mass and is applied on every physics step while inside,
            // pulling back against forceDir's forward and down against its up.
            col.attachedRigidbody.AddForce(-forceDir.transform.forward * glueForceDiagonal, ForceMode.VelocityChange);
            col.attachedRigidbody.AddForce(-forceDir.transform.up * glueForceDown, ForceMode.VelocityChange);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<Rigidbody>())
        {
            col.SendMessage("ChangeSpeed", originalPlayerSpeed);
            col.attachedRigidbody.useGravity = true;
        }
    }
}
