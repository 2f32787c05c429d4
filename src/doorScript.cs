/*
 * Raises a door object by yMoveAmount while the player holds F inside its trigger, waits
 * doorOpenStayDuration, then lowers it again, hurting anything caught in the trigger during the
 * last half of the descent. The coroutine is guarded by isMoving so holding F cannot start
 * overlapping runs. isSquishing is the flag that OnTriggerStay reads to apply damage. The blocking
 * collider turns off once the door passes halfway up and back on once it passes halfway down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class doorScript : MonoBehaviour {
    public float doorMoveSpd;
    public Collider doorCol;
    public bool isSquishing;
    private bool isMoving;
    public Transform doorObjTransform;
    public float yMoveAmount;
    public float doorOpenStayDuration;
    public AudioSource doorAudio;

    void Start()
    {
        // Inspector speed is scaled down, so a value of 5 becomes 0.05 units per frame.
        doorMoveSpd *= 0.01f;
        isSquishing = false;
        isMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (Input.GetKey(KeyCode.F) && !isMoving)
            {
                StartCoroutine(DoorAnimation());
            }
        }

        if (isSquishing)
        {
            // While squishing, each Player or Enemy collider staying in the trigger is sent a Hurt
            // of 100 on every physics step.
            if (col.gameObject.tag == "Player" || col.gameObject.tag == "Enemy")
                col.gameObject.SendMessage("Hurt", 100);
        }
    }

    IEnumerator DoorAnimation()
    {
        isMoving = true;
        isSquishing = false;
        Vector3 posDown = doorObjTransform.position;
        float originalMoveSpd = doorMoveSpd;
        float changingMoveSpd = originalMoveSpd;
        Vector3 posUp = new Vector3(doorObjTransform.position.x, doorObjTransform.position.y + yMoveAmount, doorObjTransform.position.z);

        doorAudio.Play();
        Vector3 halfwayPoint = (posUp + posDown) / 2;
        // Speed shrinks by 1/200 each frame on the way up, so the door eases toward the top; for
        // example, 0.05 becomes 0.04975 after one step.
        for (float i = posDown.y; i < halfwayPoint.y; i += doorMoveSpd)
        {
            doorMoveSpd -= doorMoveSpd / 200f; //Decelerate
            doorObjTransform.position = new Vector3(posDown.x, i, posDown.z);
            yield return new WaitForEndOfFrame();
        }
        doorCol.enabled = false;
        for (float i = halfwayPoint.y; i < posUp.y; i +=doorMoveSpd)
        {
            doorMoveSpd -= doorMoveSpd / 200f; //Decelerate
            doorObjTransform.position = new Vector3(posDown.x, i, posDown.z);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(doorOpenStayDuration);
        doorAudio.Play();

        // Restoring the original speed makes the descent start at the same rate as the ascent,
        // then grow by 1/200 each frame.
        doorMoveSpd = originalMoveSpd;
        for (float i = posUp.y; i > halfwayPoint.y; i -= doorMoveSpd)
        {
            doorMoveSpd += doorMoveSpd / 200f;
            doorObjTransform.position = new Vector3(posDown.x, i, posDown.z);
            yield return new WaitForEndOfFrame();
        }
        isSquishing = true;
        doorCol.enabled = true;
        // Continues from the door's current height, wherever the previous loop left it, down to
        // the starting height.
        for(float i = doorObjTransform.position.y; i > posDown.y; i -= doorMoveSpd)
        {
            doorMoveSpd += doorMoveSpd / 200f; //Accelerate
            doorObjTransform.position = new Vector3(posDown.x, i, posDown.z);
            yield return new WaitForEndOfFrame();
        }
        doorMoveSpd = originalMoveSpd;
        isMoving = false;
        isSquishing = false;
        yield return null;
    }
}
