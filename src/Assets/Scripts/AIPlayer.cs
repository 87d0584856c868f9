/*
 * Moves the paddle held in upPlayer sideways each physics step toward the ball's x, or toward x 0
 * when targeting is off. The goal is clamped to between -2.07 and 2.07, and each step moves at
 * most speed units; y is kept and z is set to 0.
 */
using UnityEngine;

public class AIPlayer : MonoBehaviour
{
    public float speed;
    public GameObject upPlayer;
    public Transform ball;
    bool target;
    float goalX;

    public void TargetSet(bool on)
    {
        target = on;
    }

    void FixedUpdate()
    {
        if (target)
        {
            goalX = ball.position.x;
        }
        else
        {
            goalX = 0f;
        }

        if (goalX > 2.07f)
        {
            goalX = 2.07f;
        }
        else if (goalX < -2.07f)
        {
            goalX = -2.07f;
        }

        // Caps the move per step, e.g. paddle at x 1.0, speed 0.1 and goal 2.0 give x 1.1 this
        // step.
        if (goalX > upPlayer.transform.position.x + speed)
        {
            goalX = upPlayer.transform.position.x + speed;
        }
        else if (goalX < upPlayer.transform.position.x - speed)
        {
            goalX = upPlayer.transform.position.x - speed;
        }

        upPlayer.transform.position = Vector3.right * goalX + Vector3.up * upPlayer.transform.position.y;
    }
}
