/*
 * Lets a platform drop under gravity when startFall is called. If canReturn is set, it also tweens
 * the platform back to its start position.
 */
using UnityEngine;
using DG.Tweening;
public class Falling_Platform : MonoBehaviour
{
    public float timeToFall;
    public bool canReturn;
    public float timeToReturn;

    PolygonCollider2D _PolygonCollider2D;

    Vector2 startPosition;
    Rigidbody2D _rb;
    private void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _PolygonCollider2D = GetComponent<PolygonCollider2D>();
        startPosition = transform.position;
    }
    public void startFall()
    {
        _rb.isKinematic = false;
        _rb.gravityScale = 1;
        _PolygonCollider2D.enabled = false;
        // Invoke finds the method by its name, so renaming returnPlatform stops the return.
        if(canReturn)Invoke("returnPlatform",timeToReturn);
    }

    void returnPlatform()
    {
        _rb.gravityScale = 0;
        _rb.isKinematic = true;
        _rb.velocity = Vector2.zero;
        // Collision comes back after 5 seconds, halfway through the 10-second DOTween move home.
        Invoke("OnEnablePysics",5);
        gameObject.transform.DOMove(startPosition, 10);
    }
    void OnEnablePysics()
    {
        _PolygonCollider2D.enabled = true;
    }


}
