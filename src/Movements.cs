/*
 * Moves the player's Rigidbody2D from the held arrow keys. canMove is static, so a dialogue can
 * freeze the player from anywhere; the player then stands still.
 */
using UnityEngine;

public class Movements : MonoBehaviour
{
    public static bool canMove = true;

    public float speed = 2f;

    void FixedUpdate()
    {
        Vector2 direction = new Vector2(0, 0);

        if (canMove)
        {
            if (Input.GetKey(Controls.right))
                direction.x += 1;
            if (Input.GetKey(Controls.left))
                direction.x -= 1;
            if (Input.GetKey(Controls.up))
                direction.y += 1;
            if (Input.GetKey(Controls.down))
                direction.y -= 1;
        }

        GetComponent<Rigidbody2D>().velocity = direction * speed;
    }
}
