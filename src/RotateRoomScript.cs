/*
 * Turns the target object about Y by rotationValue degrees over duration seconds with eased
 * motion. Calls made during a turn are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateRoomScript : MonoBehaviour
{
    [SerializeField]
    private GameObject targetObject;
    [SerializeField]
    private float duration = 1f;
    [SerializeField]
    private float rotationValue = 90f;

    /// <summary>
    /// True while the coroutine runs, which blocks overlapping turns.
    /// </summary>
    bool roration = false;

    void Start()
    {
    }

    void Update()
    {
    }

    public void rotateRoom()
    {
        if(roration== false)
        {
            StartCoroutine(rotateCroutine());
        }
    }

    private IEnumerator rotateCroutine()
    {
        roration = true;
        //start時点のY軸
        float _y_s = targetObject.transform.eulerAngles.y;
        //start時点のｙ+回転させる値
        float _y_e = targetObject.transform.eulerAngles.y + rotationValue; 
        //ディレイ時間計算用
        float _time = 0f;
        //while文でディレイ時間を経過させる
        while (_time <= duration)
        {
            // Time advances before the angle is set, so the last frame can pass duration slightly.
            // A start of 30 degrees with a rotationValue of 90 eases toward 120.
            _time += Time.deltaTime;
            targetObject.transform.eulerAngles 
                = new Vector3(targetObject.transform.eulerAngles.x, EasingFloat.CubicInOut(_time, duration, _y_s, _y_e), targetObject.transform.eulerAngles.z);
            yield return null;
        }
        roration = false;
        yield return true;
    }
    


}
