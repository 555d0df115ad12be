/*
 * Finds a bone by exact name among an object and its descendants; the loop keeps going after a
 * match, so with duplicate names the last one found wins, and null comes back for a null object or
 * no match.
 */
using UnityEngine;

public class BoneSearchScript : MonoBehaviour
{
    public static Transform searchBone(GameObject targetObject, string boneName)
    {
        if (targetObject == null) return null;
        //1対象のキャラに対してボーンはひとつしか返さない=複数は想定外
        Transform t = null;
        foreach (Transform tt in targetObject.GetComponentsInChildren<Transform>())
        {
            if (tt.gameObject.name == boneName)
            {
                t = tt;
            }
        }
        return t;
    }
}
