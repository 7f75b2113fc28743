/*
 * Patrols the object back and forth along x between -130 and 130 by setting its Rigidbody2D
 * velocity each frame, while Flip reverses the direction and mirrors the sprite when a bound is
 * reached.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
    public float speed = 2;
    public bool toRight = true;
    float maxRightX = 130;
    float maxLeftX = -130;

    void Start()
    {
        transform.position = new Vector3(-52, 10.5f, -4);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateMove();
        Flip();
    }

    /// <summary>
    /// Velocity is set only while the object is inside the bound, so at the edge the old velocity
    /// carries on until Flip, which runs right after in the same Update, turns toRight around.
    /// </summary>
    void UpdateMove()
    {
        if (toRight)
        {
            if (transform.position.x < maxRightX)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
            }
        }

        if (!toRight)
        {
            if (transform.position.x > maxLeftX)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.left * speed;
            }
        }
    }

    void Flip()
    {
        if (toRight)
        {
            if(transform.position.x >= maxRightX)
            {
                GetComponent<SpriteRenderer>().flipX = true;

                toRight = false;
            }
        }
        if (!toRight)
        {
            if (transform.position.x <= maxLeftX)
            {
                GetComponent<SpriteRenderer>().flipX = false;

                toRight = true;
            }
        }
    }
}
