/*
 * Exposes this object's Cinemachine virtual camera, fetched in Awake, next to an inspector-set tag
 * string.
 */
using Cinemachine;
using UnityEngine;

[RequireComponent(typeof(CinemachineVirtualCamera))]
public class SceneCinemachineVcamScript : MonoBehaviour
{
    [SerializeField] public string vcamTag;

    public CinemachineVirtualCamera vcam; 


    private void Awake()
    {
        vcam = GetComponent<CinemachineVirtualCamera>();
    }


}
