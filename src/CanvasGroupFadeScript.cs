/*
 * Fades a CanvasGroup's alpha over time from a singleton that is found in the scene, including
 * inactive objects, or else created on a persistent host object. canvasFade sets interactability
 * and raycast blocking at once, then starts a per-frame coroutine that eases from the group's
 * current alpha to the target and stops early if the group is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * CanvasGroupをアニメーションさせるスクリプト
 */

public class CanvasGroupFadeScript : MonoBehaviour
{
    private static CanvasGroupFadeScript instance;

    public static CanvasGroupFadeScript Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (CanvasGroupFadeScript)FindFirstObjectByType(typeof(CanvasGroupFadeScript), FindObjectsInactive.Include);

                if (instance == null)
                {
                    create();
                }
            }
            return instance;
        }
    }

    protected static void create()
    {
        GameObject gameObject = new GameObject("CanvasFade");
        DontDestroyOnLoad(gameObject);
        instance = gameObject.AddComponent<CanvasGroupFadeScript>();
    }

    //再生終了後にcanvasGroupを非表示にする必要がない場合は引数を入れなくてok
    //再生が終了したかどうか取得したいならコルーチンを使用する必要があるのでstartCoroutineで実行する必要に注意
    public void canvasFade(CanvasGroup _canvasGroup, float _toAlpha, float _duration, bool _interactable,
                            EasingFloat.EasingType _easingType = EasingFloat.EasingType.Linear)
    {
        _canvasGroup.interactable = _interactable;
        _canvasGroup.blocksRaycasts = _interactable;

        StartCoroutine(canvasFadeOut(_toAlpha, _duration, _canvasGroup, _easingType));
    }

    IEnumerator canvasFadeOut(float _toAlpha, float _duration, CanvasGroup _canvasGroup,
                                EasingFloat.EasingType _easingType)
    {
        float _time = 0;
        float _fromAlpha = _canvasGroup.alpha;

        // A duration of zero or less skips the loop, leaving alpha unchanged.
        while (_time < _duration)
        {
            if (_canvasGroup == null)
            {
                yield break;
            }

            // Clamping makes the last step land exactly on the duration, so the easing gets its
            // end time and the loop exits; e.g. duration 0.5, time 0.48 and delta 0.05 give 0.5.
            _time = Mathf.Clamp(_time + Time.deltaTime, 0, _duration);

            _canvasGroup.alpha = EasingFloat.Easing(_time, _duration, _fromAlpha, _toAlpha, _easingType);

            yield return null;
        }

        yield return true;
    }


}
