/*
 * Prompt widget for interaction hints: set copies color, text and optional widths from an
 * InteractUIScriptableObject, and fade runs a coroutine moving the CanvasGroup alpha to 0 or 1.
 * Starting a new fade stops the running one, so rapid show and hide calls never fight over the
 * alpha. Start hides the group fully.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class InteractUIScript : MonoBehaviour
{
    [SerializeField]
    protected RectTransform thisRectTransform;
    [SerializeField]
    protected bool adjustSize;
    [SerializeField]
    protected bool adjustColor;

    [SerializeField]
    protected Image[] images;   //keyアイコン、厚みのImage
    [SerializeField]
    protected TextMeshProUGUI text;

    public float fadeDuration = 0.25f;
    protected CanvasGroup canvasGroup;

    public Coroutine coroutine;

    private void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        if (thisRectTransform == null)
        {
            thisRectTransform = GetComponent<RectTransform>();
        }
        canvasGroup.alpha = 0;
    }

    public void set(InteractUIScriptableObject i)
    {
        foreach (Image image in images)
        {
            image.color = i.color;
        }

        text.text = i.text;

        if (adjustColor)
        {
            text.color = i.color;
        }

        if (adjustSize)
        {
            text.rectTransform.sizeDelta = new Vector2(i.textWidth, text.rectTransform.sizeDelta.y);
            thisRectTransform.sizeDelta = new Vector2(i.UIWidth, thisRectTransform.sizeDelta.y);
        }

    }


    public void fade(bool _enable)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        if (_enable)
        {
            coroutine = StartCoroutine(fade(0.0f, 1.0f));
        }
        else
        {
            coroutine = StartCoroutine(fade(1.0f, 0.0f));
        }
    }

    IEnumerator fade(float _fromAlpha, float _toAlpha)
    {
        // The signed range sets direction and speed; with fadeDuration 0.25 alpha moves four units
        // per second, so a full fade takes about a quarter second.
        float value = _toAlpha - _fromAlpha;

        // The exact comparison terminates because FadeCaluculate clamps to 0 and 1, the only
        // targets used.
        while (canvasGroup.alpha != _toAlpha)
        {
            yield return null;

            canvasGroup.alpha = FadeCaluculate.caluculate(canvasGroup.alpha, value, fadeDuration);
        }
        yield return true;

    }

}
