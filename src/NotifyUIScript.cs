/*
 * Each frame, while notify is on, moves every room icon to the on-screen spot of its target. The
 * target's world position is projected by the main camera and then mapped into the canvas space of
 * the reference resolution. Entries missing a target or an icon are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotifyUIScript : MonoBehaviour
{
    [SerializeField]
    private Camera targetCamera;

    [SerializeField]
    public bool notify = true;
    [SerializeField]
    private CanvasScaler canvasScaler;
    [SerializeField]
    private List<GameObject> roomObjects;
    [SerializeField]
    private GameObject prefabObject;
    [SerializeField]
    private float scaleDistance=1f;
    [SerializeField]
    private float clipDistance = 1000f;
    [SerializeField]
    private bool scale;
    [SerializeField]
    private bool includeInactive;

    [System.Serializable]
    protected class RoomIconObject
    {
        public string description;
        public Transform targetTransform;
        public GameObject roomIconObject;
    }

    [SerializeField]
    private RoomIconObject[] roomIconObjects;


    // Start is called before the first frame update
    void Start()
    {
        // Replaces any camera set in the inspector with the main camera.
        targetCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (notify)
        {
            setNotify();
        }
    }
    /// <summary>
    /// UI座標変換用
    /// </summary>
    /// <param name="vector3">スクリーン座標</param>
    /// <returns>UI座標</returns>
    private Vector3 screenCanvas(Vector3 vector3) {
        // The width ratio is applied to both axes. With a reference of 1920x1080 and a screen 960
        // wide, the rate is 2.
        float rate = canvasScaler.referenceResolution.x / Screen.width;
        // Subtracting half the reference size moves the origin to the centre. Screen point
        // (480,270) becomes (960,540)-(960,540) = (0,0).
        Vector3 offset = canvasScaler.referenceResolution / 2;
        return vector3 * rate - offset;
    }

    /// <summary>
    /// UI表示設定
    /// </summary>
    public void setNotify()
    {
        foreach (RoomIconObject _o in roomIconObjects)
        {
            //UI座標設定
            if (_o.targetTransform == null || _o.roomIconObject == null)
            {
                continue;
            }
            _o.roomIconObject.transform.localPosition = screenCanvas(targetCamera.WorldToScreenPoint(_o.targetTransform.transform.position));
        }
    }

}
