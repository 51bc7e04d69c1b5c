/*
 * Spawns whole prefab patterns centred at x 0. While the newest pattern is below the player's
 * height plus three plus heightLine, each frame tries to place a random pattern heightLine plus
 * ten units above the newest one.
 */
using UnityEngine;

public class LevelGenerationPaternMetod : MonoBehaviour
{
    public GameObject[] patern;
    public float widht;
    public float height;
    float minY = 3, maxY = 6, sizeLevel_1 = 0.7F, sizeLevel_2 = 0.9F, sizeLevel_3 = 1.1F;
    public int curCountPlatformsOnLevel;
    public GameObject Player, _Camera, lastPlatform;
    public float heightLine;

    void Start()
    {
        Player = GameObject.Find("Player").gameObject;
        _Camera = GameObject.Find("Main Camera").gameObject;
    }
    private void CreatePlatform()
    {
        Vector3 _pos;
        _pos = new Vector3();
        _pos.y = lastPlatform.transform.position.y + heightLine + 10;
        // With a count of 1, each call makes one attempt with a one-in-three chance. A miss leaves
        // lastPlatform as it was, so Update tries again next frame.
        float rndCount = 1;
        for (int i = 0; i < rndCount; i++)
        {
            if (Random.Range(0, 3) == 1)
            {
                _pos.x = 0;
                lastPlatform = Instantiate(patern[Random.Range(0, patern.Length)], _pos, Quaternion.identity);
            }

        }
    }
    void Update()
    {
        if (lastPlatform.transform.position.y < (Player.transform.position + Player.transform.up * 3).y + heightLine)
        {
            CreatePlatform();
        }
    }
}
