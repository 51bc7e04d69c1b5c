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
        // Destroyed once it is more than 15 units below the camera.
        if(transform.position.y + 15 < _cam.transform.position.y)
        {
            Destroy(gameObject);
        }
        // Moves speed units per frame along local down, so drift depends on frame rate.
        transform.position -= transform.up * speed;
    }
    IEnumerator checkDistansePlayer()
    {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(checkDistansePlayer());
            speed =   Mathf.Sqrt(100 * (3 * GameController.PlayerScore))/10000;
    }
    #endregion
}
