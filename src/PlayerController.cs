/*
 * Bounces the player off jellies, counts the jellies bounced on and the coins picked up, and asks
 * the game controller for the restart panel once the player drops below the bottom of the camera's
 * view. A bounce sets movementUP, which blocks further bounces until FixedUpdate sees the vertical
 * velocity stop rising.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Rigidbody2D rb;
    public float jumpForce = 12;
    public bool movementUP, death;
    public int achiv_counter_coins, achiv_counter_meduza;
    public SoundController _SoundController;
    public AudioClip fall;
    public GameController _GC;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {
        _SoundController = SoundController.Instance;
        _GC = GameObject.Find("GameController").GetComponent<GameController>();
    }
    private void FixedUpdate()
    {
        // The rise from a bounce ends at its top.
        if (rb.velocity.y <= 0)
        {
            movementUP = false;
        }
    }
    private void Update()
    {
        // The death flag makes ShowRestartPanel run only once per fall.
        if (!death && transform.position.y < Camera.main.ViewportToWorldPoint(Vector3.zero).y)
        {
            death = true;
            _GC.ShowRestartPanel();
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        string tag = collision.gameObject.tag;
        // A jelly met while rising is passed through.
        if (movementUP || (tag != "Platform" && tag != "platformX2" && tag != "PlatformFall"))
        {
            return;
        }
        movementUP = true;
        // A platformX2 jelly doubles the speed: 24 instead of 12 with the default force.
        rb.velocity = Vector2.up * (tag == "platformX2" ? jumpForce * 2 : jumpForce);
        achiv_counter_meduza++;
        PlatformControl _platform = collision.gameObject.GetComponent<PlatformControl>();
        if (_platform && _platform._UAC)
        {
            _platform._UAC.animation.Play("hit", 1);
        }
        if (tag == "PlatformFall")
        {
            collision.gameObject.GetComponent<Falling_Platform>().startFall();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CoinController>())
        {
            GameController.AddCoin();
            achiv_counter_coins++;
            Destroy(other.gameObject);
        }
    }
    /// <summary>
    /// Freezes the body where it is and marks the player dead, which also ends the fall check in
    /// Update.
    /// </summary>
    public void Death()
    {
        death = true;
        rb.isKinematic = true;
        rb.velocity = Vector2.zero;
    }
}
