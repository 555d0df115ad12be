/*
 * On Awake, finds each entry's bone by name under the root object, stores it, makes it the root of
 * that entry's DynamicBone and logs the result. With no root object set, nothing is attached.
 */
using UnityEngine;

public class DynamicBoneAttacherScript : MonoBehaviour
{
    [System.Serializable]
    public class DynamicBoneObject
    {
        public string boneName;
        public DynamicBone dynamicBone;
        public Transform targetTransform;
    }

    [SerializeField]
    private GameObject targetBoneRootObject;
    [SerializeField]
    private DynamicBoneObject[] dynamicBoneObjects;


    void Awake()
    {
        if (targetBoneRootObject == null)
        {
            return;
        }

        foreach (var dynamicBone in dynamicBoneObjects)
        {
            dynamicBone.targetTransform = BoneSearchScript.searchBone(targetBoneRootObject, dynamicBone.boneName);
            dynamicBone.dynamicBone.m_Root = dynamicBone.targetTransform;
            // Called after m_Root is assigned, so the setup works from the bone just found.
            dynamicBone.dynamicBone.SetupParticles();
            Debug.Log("Search Bone:" + dynamicBone.boneName + "/" + dynamicBone.targetTransform);
        }
        
    }
}
