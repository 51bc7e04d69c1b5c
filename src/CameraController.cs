/*
 * Moves the camera up toward the player's height each frame, never down, easing the move with a
 * Lerp.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform player;
    public float smoothSpeed = 3;
    public Vector3 upLastPoint;
    Vector3 currentvelocity;


    private void LateUpdate()
    {

        if (player.position.y > transform.position.y)
        {
            Vector3 newPosition = new Vector3(transform.position.x, player.position.y, transform.position.z);
            // t is smoothSpeed * deltaTime, so 3 * 0.02 = 0.06 closes 6% of the gap each frame.
            transform.position = Vector3.Lerp(transform.position, newPosition, smoothSpeed * Time.deltaTime);

            upLastPoint = player.position;
        }
    }
}
