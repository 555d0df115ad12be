/*
 * Animates a transform's local position, world position or local scale linearly between two
 * vectors over a duration, from a singleton that is found or created on demand. Each
 * animationVector3 call starts its own coroutine, so calls on the same transform and property run
 * side by side and each writes every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vecter3AnimationScript : MonoBehaviour
{
    private static Vecter3AnimationScript instance;
    public enum ValueType
    {
        LocalPosition,
        GlovalPosition,
        Scale,
    }
    public static Vecter3AnimationScript Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (Vecter3AnimationScript)FindFirstObjectByType(typeof(Vecter3AnimationScript), FindObjectsInactive.Include);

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
        GameObject gameObject = new GameObject("Vector3Animation");
        DontDestroyOnLoad(gameObject);
        instance = gameObject.AddComponent<Vecter3AnimationScript>();
    }

    public void animationVector3(Transform _transform, ValueType _valueType, Vector3 _from, Vector3 _to, float _duration)
    {
        StartCoroutine(animationVector3Croutine(_transform, _valueType, _from, _to, _duration));
    }

    IEnumerator animationVector3Croutine(Transform _transform, ValueType _valueType, Vector3 _from
        , Vector3 _to, float _duration)
    {
        float _time = 0;

        // Time is not clamped, so the last frame evaluates the curve past the duration; e.g.
        // duration 1 with deltas of 0.3 writes at times 0.3, 0.6, 0.9 and 1.2.
        while (_time <= _duration)
        {
            // A transform destroyed mid-animation ends the coroutine instead of throwing.
            if (_transform == null)
            {
                yield break;
            }

            _time += Time.deltaTime;

            //当たり判定をつけてる場合、transform.positionだと
            //再生成のタイミングで落ちるのでアタッチするオブジェクトのTransformかtransformではなく
            //RectTransformにしてください。
            Vector3 _value = EasingVector3.Linear(_time, _duration, _from, _to);

            // Only the selected property is written, and from and to are read in that property's
            // space.
            switch (_valueType)
            {
                case ValueType.LocalPosition:
                    _transform.localPosition = _value;
                    break;
                case ValueType.GlovalPosition:
                    _transform.position = _value;

                    break;

                case ValueType.Scale:
                    _transform.localScale = _value;

                    break;
            }

            yield return null;
        }
        yield return true;
    }
}
