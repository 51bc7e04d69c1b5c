/*
 * Moves a coin downward each frame and destroys it once it is more than 15 units below the main
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinController : MonoBehaviour
{
    public float speed;
    
    public Camera _cam;

    #region Private Methods
    private void Start()
    {
        _cam = Camera.main;
    }

    private void Update()
    {
        // For example, with the camera at y 40, a coin at y 24 gives 39 < 40 and is destroyed.
        if(transform.position.y + 15 < _cam.transform.position.y)
        {
            Destroy(gameObject);
        }
        // Moves speed units per physics step along local down, scaled by the frame's time.
        transform.position -= transform.up * (speed * Time.deltaTime / Time.fixedDeltaTime);
    }
    IEnumerator checkDistansePlayer()
    {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(checkDistansePlayer());
            speed =   Mathf.Sqrt(100 * (3 * GameController.PlayerScore))/10000;
    }
    #endregion
}
