/*
 * Full-screen overlay that fades its CanvasGroup alpha to cover or reveal the screen in a chosen
 * color. Both fadeUI overloads set the Image color and hand off to commonFadeUI, which cancels any
 * running fade and starts a coroutine from the current alpha.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Image))]
public class FadeUIScript : SingletonMonoBehaviour<FadeUIScript>
{
    public enum FadeType
    {
        FADEOUT, FADEIN
    }

    CanvasGroup canvasGroup;
    Image image;

    [SerializeField]
    private Color color = Color.black;

    protected override bool dontDestroy
    {
        get { return true; }
    }

    protected override void CustomAwake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.interactable = false;
        image = GetComponent<Image>();
    }

    public void fadeUI(FadeType _fadeType, Color _color, float _duration = 1f, float _delay = 0f)
    {
        image.color = _color;
        commonFadeUI(_fadeType, _duration, _delay);
    }

    public void fadeUI(FadeType _fadeType, float _duration = 1f, float _delay = 0f)
    {
        image.color = color;
        commonFadeUI(_fadeType, _duration, _delay);
    }

    public void commonFadeUI(FadeType _fadeType, float _duration, float _delay = 0f)
    {
        // Stopping first lets a new fade take over midway, starting from whatever alpha the old
        // fade reached.
        StopAllCoroutines();
        switch (_fadeType)
        {
            case FadeType.FADEOUT:
                // Input is blocked as soon as covering begins, and FADEIN releases it at once.
                canvasGroup.blocksRaycasts = true;
                StartCoroutine(fade(canvasGroup.alpha, 1, _duration, _delay));
                break;
            case FadeType.FADEIN:
                canvasGroup.blocksRaycasts = false;
                StartCoroutine(fade(canvasGroup.alpha, 0, _duration, _delay));
                break;
        }
    }

    IEnumerator fade(float _fromAlpha, float _toAlpha, float _duration = 1f, float _delay = 0f)
    {
        // Total change, e.g. 0.3 to 1 gives 0.7, passed to FadeCaluculate each frame along with
        // the duration.
        float value = _toAlpha - _fromAlpha;
        yield return new WaitForSeconds(_delay);
        // The loop ends only when alpha equals the target exactly.
        while (canvasGroup.alpha != _toAlpha)
        {
            yield return null;
            canvasGroup.alpha = FadeCaluculate.caluculate(canvasGroup.alpha, value, _duration);
        }
        yield return true;
        yield break;
    }
}
