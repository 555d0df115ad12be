/*
 * Singleton, found or created on demand, that runs value tweens as coroutines. tweenFloatCoroutine
 * eases with quadratic ease-out and hands each frame's value to a callback; the caller must start
 * it with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TweenScript : MonoBehaviour
{
    private static TweenScript instance;

    public static TweenScript Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (TweenScript)FindFirstObjectByType(typeof(TweenScript), FindObjectsInactive.Include);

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
        GameObject gameObject = new GameObject("Tween");
        DontDestroyOnLoad(gameObject);
        instance = gameObject.AddComponent<TweenScript>();
    }

    protected float floatValue;

    public Coroutine tweenFloat(ref float _value, float _from, float _to, float _duration)
    {
        floatValue = _value;

        return null;
    }

    public IEnumerator tweenFloatCoroutine(System.Action<float> getValue, float _from, float _to,float _duration)
    {
        float _time = 0;

        float _work = _from;

        // The loop ends only when the callback value equals the target; time is clamped at the
        // duration so the last frames evaluate the curve at its end. If from equals to, the body
        // never runs and the callback is not called.
        while (_work != _to)
        {
            _time = Mathf.Clamp(_time + Time.deltaTime, 0, _duration);
            _work = EasingFloat.QuadOut(_time, _duration, _from, _to);

            getValue(_work);

            yield return null;
        }

        yield return true;

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
