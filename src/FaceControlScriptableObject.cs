/*
 * Pairs a face frame set and a mouth frame set under a tag that FaceScript.changeFace(string)
 * looks up.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Face", menuName = "ScriptableObjects/Face/FaceControl", order = 1)]
public class FaceControlScriptableObject : ScriptableObject
{
    [SerializeField]
    public string description;

    [SerializeField]
    public string faceTag;

    [SerializeField]
    public FaceScriptableObject faceSO;

    [SerializeField]
    public FaceScriptableObject mouthSO;
}
