/*
 * At Start, each entry that has an object is parented to the bone found by name under the target
 * object. It is placed at the bone's position and then offset in the bone's local space. Entries
 * without an object, or whose bone is not found, are not moved.
 */
using UnityEngine;

public class ObjectBoneAttacherScript : MonoBehaviour
{
    [System.Serializable]
    public class ObjectBoneAttach
    {
        public string boneName;
        public Transform targetTransform;
        public GameObject attachObject;
        public Vector3 adjustmentLocalPosition;
    }

    [SerializeField]
    private GameObject targetObject;
    [SerializeField]
    private ObjectBoneAttach[] objectBoneAttaches;


    void Start()
    {
        foreach (var objectBoneAttach in objectBoneAttaches)
        {
            if (objectBoneAttach.attachObject == null)
            {
                continue;
            }

            objectBoneAttach.targetTransform = BoneSearchScript.searchBone(targetObject, objectBoneAttach.boneName);
            if (objectBoneAttach.targetTransform != null)
            {
                objectBoneAttach.attachObject.transform.parent = objectBoneAttach.targetTransform;
                objectBoneAttach.attachObject.transform.position = objectBoneAttach.targetTransform.position;
                // Runs after parenting, so the offset uses the bone's local axes and scale.
                objectBoneAttach.attachObject.transform.localPosition += objectBoneAttach.adjustmentLocalPosition;
            }
        }
    }
}
