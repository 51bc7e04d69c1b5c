/*
 * Drives a single platform. On Start it picks a random scale and finds its DragonBones armature,
 * and a coroutine then checks once a second whether to play idle3. Each physics step, unless the
 * game is paused, it destroys the platform once it is 20 units below the view's bottom edge. In
 * the same step it flips its horizontal direction at GameController.Border and, when
 * movemntPlatform is set, moves along dir.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using DragonBones;

public class PlatformControl : MonoBehaviour
{
    float sizeLevel_1 = 0.7F, sizeLevel_2 = 0.9F, sizeLevel_3 = 1.1F;

    public float speed;
    public bool isPlatformStart;
    public Camera _cam;
    public GameObject coin;
    public bool movemntPlatform;
    public float dirMovement = 1;
    public Vector3 dir;
    public UnityArmatureComponent _UAC;
    void Start()
    {
        // Start platforms skip the scaling, the armature lookup and the animation coroutine below.
        if (isPlatformStart)
        {
            return;
        }
        _cam = Camera.main;
        Vector3 _Size = randomSize();
        transform.localScale = _Size;


        // The child named Armature, found anywhere in the hierarchy, is snapped to the platform's
        // origin.
        Helper.getChildGameObject(gameObject, "Armature").transform.localPosition = Vector3.zero;
        _UAC = Helper.getChildGameObject(gameObject, "Armature").GetComponentInChildren<UnityArmatureComponent>();
        

        StartCoroutine(checkAnimation());
    }
    IEnumerator checkAnimation()
    {
        yield return new WaitForSeconds(1);
         // _UAC is null when no UnityArmatureComponent is found. Because the coroutine restarts
         // itself, this check repeats every second for the platform's lifetime.
         if (_UAC && _UAC.animation.isCompleted && _UAC.animation.GetState("hit").isCompleted)
        {
            _UAC.animation.Play("idle3", -1);
        }
        StartCoroutine(checkAnimation());
    }
    Vector3 randomSize()
    {
        Vector3 _Size = new Vector3(1, 1, 1);
        // On the integer roll, 0–59 gives 0.7, 61–89 gives 0.9 and 91–99 gives 1.1, while exactly
        // 60 or 90 keep scale 1.
        float rndSize = Random.Range(0, 100);

        if (60 > rndSize)
        {
            _Size = new Vector3(sizeLevel_1, sizeLevel_1, sizeLevel_1);
        }
        if (60 < rndSize && 90 > rndSize)
        {
            _Size = new Vector3(sizeLevel_2, sizeLevel_2, sizeLevel_2);
        }

        if (90 < rndSize && 100 > rndSize)
        {
            _Size = new Vector3(sizeLevel_3, sizeLevel_3, sizeLevel_3);
        }
        return _Size;
    }

    void FixedUpdate()
    {
        if (GameController.pauseState)
        {
            return;
        }
        // Viewport point zero is the view's bottom-left corner, so the platform is removed 20
        // units below the visible bottom edge.
        if (transform.position.y < Camera.main.ViewportToWorldPoint(Vector3.zero).y - 20)
        {
            Destroy(gameObject);

        }
        // The sign checks tie each flip to its own side. For example, with Border 5, x 5.2 turns
        // the platform left and x −5.2 turns it right.
        if (GameController.Border < transform.position.x && transform.position.x > 0)
        {

            dirMovement = -1;

        }

        if (-GameController.Border > transform.position.x && transform.position.x < 0)
        {
            dirMovement = 1;
        }

        if (movemntPlatform)
        {
            // Translate works in local space, so with dir (1,0,0) the platform travels four units
            // per second along its local x axis.
            transform.Translate(dir * dirMovement * 4 * Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Restarts itself every 0.1 seconds and sets speed to the square root of 300 times
    /// PlayerScore, divided by 10000. A score of 300 gives 0.03.
    /// </summary>
    IEnumerator checkDistansePlayer()
    {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(checkDistansePlayer());
        speed = Mathf.Sqrt(100 * (3 * GameController.PlayerScore)) / 10000;
    }

    GameObject[] GetAllPlatform()
    {
        // Only the Platform and platformX2 tags are gathered.
        GameObject[] allPlatform = GameObject.FindGameObjectsWithTag("Platform").Concat(GameObject.FindGameObjectsWithTag("platformX2")).ToArray();

        return allPlatform;

    }


    GameObject FindMinDistanceToPlatform()
    {
        GameObject _GO = null;
        GameObject[] allPlatform = GetAllPlatform();
        float curDistance = 3;
        for (int i = 0; i < allPlatform.Length; i++)
        {
            // Matches only a distance of exactly 3 units and skips this platform. Setting i to the
            // length ends the loop at the first match, and null comes back when none match.
            if (Vector3.Distance(allPlatform[i].transform.position, transform.position) == curDistance && allPlatform[i] != gameObject)
            {
                _GO = allPlatform[i];
                i = allPlatform.Length;
            }

        }
        return _GO;

    }
    public static bool RoolDiceForCreateCoin(float _chance)
    {
        // The roll is an integer from 0 to 99, so a chance of 25 returns true for rolls 0–24.
        float roll = Random.Range(0, 100);
        if (_chance > roll)
        {
            return true;
        }
        return false;
    }
    private void CreateCoin(GameObject _target)
    {
        // The loop runs for i 1 and 2, placing two coins 3 and 4.5 units above the platform along
        // its up axis.
        for (int i = 1; i < 3; i++)
        {
            Vector3 pos = transform.position + (transform.up * ((i + 1) * 1.5f));
            Instantiate(coin, pos, Quaternion.identity);
        }

    }
    /// <summary>
    /// Unity calls this when the renderer is no longer seen by any camera, and here it only logs.
    /// </summary>
    private void OnBecameInvisible()
    {
        Debug.Log("Found!");
    }
}
