/*
 * On start, instantiates the platform prefabs chosen by its flags at its own position and moves
 * the result under its own parent. It then hides and deactivates itself, leaving only the spawned
 * platform.
 */
using UnityEngine;

public class ForGenerationJelly : MonoBehaviour
{
    SpriteRenderer _sp;
    public bool isSimplePlatform;
    public GameObject[] platform;

    public bool isX2JumpForce;
    public GameObject X2JumpForcePlatform;

    public bool isFallingPlatform;
    public GameObject FallingPlatform;

    public bool isHorizontalPlatform;
    public GameObject HorizontalPlatform;

    public bool isVerticalPlatform;
    public GameObject VerticalPlatform;

    private void Start()
    {
        _sp = GetComponent<SpriteRenderer>();
        GameObject newObj = null;


        if (isSimplePlatform)
        {
            // For a simple platform, one prefab is picked at random from the array, each equally
            // likely.
            newObj = Instantiate(platform[Random.Range(0, platform.Length)], transform.position, Quaternion.identity);
        }
        if (isX2JumpForce)
        {
            newObj = Instantiate(X2JumpForcePlatform, transform.position, Quaternion.identity);
        }

        if(isFallingPlatform)
        {
            newObj = Instantiate(FallingPlatform, transform.position, Quaternion.identity);
        }
        if(isHorizontalPlatform)
        {
            newObj = Instantiate(HorizontalPlatform, transform.position, Quaternion.identity);
        }
        if(isVerticalPlatform)
        {
            newObj = Instantiate(VerticalPlatform, transform.position, Quaternion.identity);
        }
        // newObj holds the last object created in the flag order above, so at least one flag must
        // be true or it is still null here.
        newObj.transform.SetParent(transform.parent);


        _sp.enabled = false;
        gameObject.SetActive(false);
    }
}
