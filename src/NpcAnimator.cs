/*
 * Walks an NPC by setting its Rigidbody2D velocity in the positive y or x direction and polling
 * its position each frame until it passes the target. It then snaps the NPC to the target, stops
 * it and clears the Animator walking flags. Callers yield these coroutines to chain walks in
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcAnimator : MonoBehaviour
{
    public float walkSpeed = 1f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator WalkUp(float endPositionY)
    {
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, walkSpeed);

        GetComponent<Animator>().SetBool("isWalking", true);
        GetComponent<Animator>().SetBool("isUp", true);


        // Movement is upward only; starting at or above the target ends the loop at once, and the
        // snap below moves the NPC to the target.
        while (transform.position.y < endPositionY)
        {
            yield return null;
        }

        // The last frame usually overshoots, so the position is set exactly.
        transform.position = new Vector3(transform.position.x, endPositionY, transform.position.z);
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        GetComponent<Animator>().SetBool("isWalking", false);
        GetComponent<Animator>().SetBool("isUp", false);
    }

    public IEnumerator WalkRight(float endPositionX)
    {
        GetComponent<Rigidbody2D>().velocity = new Vector3(walkSpeed, 0);

        GetComponent<Animator>().SetBool("isWalking", true);
        GetComponent<Animator>().SetBool("isSide", true);


        while (transform.position.x < endPositionX)
        {
            yield return null;
        }

        transform.position = new Vector3(endPositionX, transform.position.y, transform.position.z);
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        GetComponent<Animator>().SetBool("isWalking", false);
        GetComponent<Animator>().SetBool("isSide", false);
    }
}
