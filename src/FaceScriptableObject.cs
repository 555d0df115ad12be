/*
 * Ordered texture frames for one animation; index 0 is the start frame and the resting frame.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Face", menuName = "ScriptableObjects/Face/Face", order = 1)]
public class FaceScriptableObject : ScriptableObject
{
    [SerializeField]
    string description;

    [SerializeField]
    public Texture[] textures;
}
