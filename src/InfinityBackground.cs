/*
 * Moves a background tile upward once it drops fully below the camera, giving it a new random
 * sprite from allSprites each time it moves.
 */
using UnityEngine;

public class InfinityBackground : MonoBehaviour
{
    public Camera _cam;
    public Transform[] parentBG;
    public float height;
    public Sprite[] allSprites;
    public SpriteRenderer selfSR;
    public GameController _GC;
    void Start()
    {
        _cam = Camera.main;

        if (GameObject.Find("GameController") != null)
        {
            _GC = GameObject.Find("GameController").GetComponent<GameController>();
        }
        setSprite();
    }

    void Update()
    {
        // For example, with height 10 a tile at y 0 moves once the camera's y passes 10, and it
        // lands at y 20.
        if (transform.position.y + height / 2 < _cam.transform.position.y - height / 2)
        {
            Vector3 _pos = transform.position;
            _pos.y = transform.position.y + (height * 2);
            transform.position = _pos;

            setSprite();

        }
    }
    Sprite sprite;
    void setSprite()
    {
        selfSR.sprite = allSprites[Random.Range(0, allSprites.Length)];
    }
}
