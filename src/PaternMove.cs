using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaternMove : MonoBehaviour
{
    public Camera _cam;
    public float speed;
    void Start()
    {
        StartCoroutine(checkSpeed());
        _cam = Camera.main;
    }
    void Update()
    {
        if (GameController.pauseState)
        {
            return;
        }
        // The pattern is destroyed once it falls 50 units below the camera.
        if (transform.position.y + 50 < _cam.transform.position.y)
        {
            Destroy(gameObject);
        }
        // speed is the move per physics step, scaled by the frame's time so the frame rate does not change it.
        transform.position -= transform.up * (speed * Time.deltaTime / Time.fixedDeltaTime);
    }
    IEnumerator checkSpeed()
    {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(checkSpeed());
        // Speed grows with the square root of the score; for example, a score of 300 gives
        // sqrt(90000)/10000 = 0.03.
        speed = Mathf.Sqrt(100 * (3 * GameController.PlayerScore)) / 10000;
    }
}
