/*
 * Spawns rows of platforms ahead of the camera. Whenever the newest platform is less than ten
 * units above the camera, Update builds a row one heightLine above it. A row has up to three
 * slots, and each slot is filled with a one-in-three chance. A filled slot gets a normal platform,
 * or a platformX2 ten percent of the time, at a random scale.
 */
using UnityEngine;

public class LevelGeneration : MonoBehaviour
{
    public GameObject platform, platformX2;
    public float widht;
    public float height;
    float minY = 3, maxY = 6, sizeLevel_1 = 0.7F, sizeLevel_2 = 0.9F, sizeLevel_3 = 1.1F;
    public float heightLine = 5, widhtBetweenTwoEnemy = 1f;
    public int curCountPlatformsOnLevel;
    public GameObject Player, _Camera, lastPlatform;

    void Start()
    {
        Player = GameObject.Find("Player").gameObject;
        _Camera = GameObject.Find("Main Camera").gameObject;
    }
    private void CreatePlatform()
    {
        Vector3 _pos;
        _pos = new Vector3();
        // The row height is read once before the loop, so every platform from this call shares it.
        // With heightLine 5 and an unrotated last platform at y 10, the row sits at y 15.
        _pos.y = (lastPlatform.transform.position + lastPlatform.transform.up * heightLine).y;
        // The integer Range gives 0 to 3 slots. If every roll misses, lastPlatform is unchanged,
        // so Update calls again next frame at the same height.
        float rndCount = Random.Range(0, 4);
        for (int i = 0; i < rndCount; i++)
        {
            if (Random.Range(0, 3) == 1)
            {
                int curSide = i;
                // With widhtBetweenTwoEnemy 1, slot 0 goes to x 0, slot 1 is mirrored to −3, and
                // slot 2 goes to +6.
                if (i < 2)
                {
                    curSide = -i;
                }
                Vector3 _Size = randomSize();

                _pos.x = widhtBetweenTwoEnemy * curSide * 3;
                if (RoolDiceForPlatform(10))
                {
                    lastPlatform = Instantiate(platformX2, _pos, Quaternion.identity);
                }
                else
                {
                    lastPlatform = Instantiate(platform, _pos, Quaternion.identity);
                }
                    lastPlatform.transform.localScale = _Size;
            }

        }
    }
    Vector3 createRandomPos()
    {
        return new Vector3(Random.Range(0, widht), Random.Range(0, height), 0);
    }
    void Update()
    {
        // lastPlatform must be assigned before the first frame.
        if (lastPlatform.transform.position.y < (_Camera.transform.position + _Camera.transform.up * 10).y)
        {
            CreatePlatform();
        }
    }
    public static bool RoolDiceForPlatform(float _chance)
    {
        // The roll is an integer from 0 to 99, so a chance of 10 succeeds on rolls 0–9.
        float roll = UnityEngine.Random.Range(0, 100);
        if (_chance > roll)
        {
            return true;
        }
        return false;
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
}
