/*
 * Slides the object down its own up axis at one unit per second.
 */
using UnityEngine;

public class Platform : MonoBehaviour 
{
	void Update () 
	{
        transform.position -= transform.up * Time.deltaTime;
    }
}
