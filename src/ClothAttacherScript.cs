/*
 * At Awake, merges garments onto a body: every transform in the top, under, hair and accessory
 * objects is parented to the body transform of the same name. As a result, those garment bones
 * follow the body skeleton. Parts are handled in that order, and each one left empty is skipped.
 */
using UnityEngine;

public class ClothAttacherScript : MonoBehaviour
{
    [Header("base")]
    [SerializeField]
    protected GameObject bodyObject;

    [Header("opt")]
    [SerializeField]
    public GameObject hairObject;
    [SerializeField]
    public GameObject clothTopObject;
    [SerializeField]
    public GameObject clothUnderObject;
    [SerializeField]
    public GameObject[] accessaryObjects;

    void Awake()
    {
        // Without a body, nothing is attached.
        if (bodyObject == null) return;
        Transform[] bodyTransforms = bodyObject.GetComponentsInChildren<Transform>();
        if (clothTopObject != null)
        {
            Transform[] targetTransforms = clothTopObject.GetComponentsInChildren<Transform>();
            attach(bodyTransforms, targetTransforms);
        }
        if (clothUnderObject != null)
        {
            Transform[] targetTransforms = clothUnderObject.GetComponentsInChildren<Transform>();
            attach(bodyTransforms, targetTransforms);
        }
        if (hairObject != null)
        {
            Transform[] targetTransforms = hairObject.GetComponentsInChildren<Transform>();
            attach(bodyTransforms, targetTransforms);
        }
        foreach (GameObject g in accessaryObjects)
        {
            Transform[] inTranses = g.GetComponentsInChildren<Transform>();
            attach(bodyTransforms, inTranses);
        }
    }

    /// <summary>
    /// For each garment transform, searches the body list by name; garment transforms with no body
    /// match stay where they are. GetComponentsInChildren includes the garment root itself, so a
    /// root named like a body bone is moved too.
    /// </summary>
    protected void attach(Transform[] bodyTransforms, Transform[] targetTransforms)
    {
        foreach (Transform tt in targetTransforms)
        {
            foreach (Transform t in bodyTransforms)
            {
                if (tt.name == t.name)
                {
                    /*
                     *構造上、体側は1対1のため問題ない、被せる側は、bossを1対1にすれば問題ない、最初のモデル時点で単純なほうがよい
                     */
                    tt.SetParent(t);
                    // SetParent keeps the world pose, then the local scale is copied from the body
                    // bone so the garment bone matches it.
                    tt.localScale = t.localScale;
                    // Only the first body bone with that name is used.
                    break;
                }
            }
        }
    }
}
