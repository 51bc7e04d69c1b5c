/*
 * Spawns one of four coin prefabs at this object's position as a sibling, then deactivates itself.
 */
using UnityEngine;

public class CreateCoin : MonoBehaviour
{
    public GameObject coinSimple;
    public GameObject coinSimpleX2;
    public GameObject coinSimpleX4;
    public GameObject coinSimpleX6;

    public GameObject[] allCoins = new GameObject[4];

    private void Start()
    {
        // Filling the array here replaces whatever it held in the inspector.
        allCoins[0] = coinSimple;
        allCoins[1] = coinSimpleX2;
        allCoins[2] = coinSimpleX4;
        allCoins[3] = coinSimpleX6;


        GameObject newCoin = Instantiate(randomCoin(), transform.position, Quaternion.identity);
        newCoin.transform.SetParent(transform.parent);
        gameObject.SetActive(false);
    }

    GameObject randomCoin()
    {
        // Integer Random.Range excludes its upper bound, so indices 0 to 3 are equally likely.
        return allCoins[Random.Range(0, allCoins.Length)];
    }
}
