/*
 * Forwards physics contacts from a collider object to the BlockBox found on that object or its
 * parents. Only objects tagged Ball that are not preview balls get through. Solid collisions call
 * CollisionBall, and trigger overlaps call TriggerBall with the ball taken from its BallCollider.
 */
using UnityEngine;

public class BlockBoxCollider : MonoBehaviour
{
    private BlockBox m_blockBox;
    public BlockBox blockBox { get { return m_blockBox; } }

    void Awake()
    {
        m_blockBox = gameObject.GetComponentInParent<BlockBox>();
        if (m_blockBox == null)
        {
            Debug.LogError("[BlockBoxCollider] Parent is not BlockBox : " + name);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag != "Ball")
        {
            return;
        }

        Ball ball = other.gameObject.GetComponent<Ball>();
        if (ball.isPreviewBall == true)
        {
            return;
        }

        m_blockBox.CollisionBall(ball);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag != "Ball")
        {
            return;
        }

        BallCollider ballCollider = other.gameObject.GetComponent<BallCollider>();
        if (ballCollider.ball.isPreviewBall == true)
        {
            return;
        }

        m_blockBox.TriggerBall(ballCollider.ball);
    }
}
