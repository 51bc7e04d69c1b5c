/*
 * Finds the first object named withName under a parent, counting the parent itself and inactive
 * children, or returns null.
 */
using UnityEngine;

public class Helper : MonoBehaviour
{
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName) // поиск определенного объекта в иерархии парент
    {
        var ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }
}
