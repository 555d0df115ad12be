/*
 * Shows a yes/no dialog through one shared instance, faded in and out by its CanvasGroup.
 * setSelect stores both labels and callbacks, then starts the fade-in. pushButton runs the
 * callback for the chosen side and plays a sound. It then stops the fade-in and starts the
 * fade-out, which stops clicks at once. Start hides the group, so setSelect must be called before
 * a button can be pushed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/*
 * ======================================
 * Yes No選択UI
 * シーン上に一つ目は消さないようにする
 * ======================================
*/

[RequireComponent(typeof(CanvasGroup))]
public class SelectControlUIScript : SingletonMonoBehaviour<SelectControlUIScript>
{
    [SerializeField]
    private GameObject selectObject;
    protected bool select = false;
    protected UnityAction trueAction;
    protected UnityAction falseAction;

    /// <summary>
    /// Handle of the running fade-in, kept so pushButton and hideUI can stop it.
    /// </summary>
    protected Coroutine coroutine;

    //------------------------

    [Header("Setting")]
    public float barFadeTime = 0.5f;

    private float waitTime = 0.2f;

    //--Text
    [Header("Text")]
    [SerializeField]
    protected TMPro.TextMeshProUGUI trueTMP;
    [SerializeField]
    protected TMPro.TextMeshProUGUI falseTMP;

    [Header("Audio")]
    [SerializeField]
    protected AudioSource audioSource;
    [SerializeField]
    protected AudioClip audioClip;

    [SerializeField]
    private UnityEngine.UI.Image cursorImage;

    public enum WindowType
    {
        RIGHT,
        LEFT
    }

    private CanvasGroup canvasGroup;
    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Starts fully transparent and ignoring clicks until setSelect fades it in.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    void Update()
    {
    }

    /// <summary>
    /// Arguments come false side first: its label and action, then the true side's.
    /// </summary>
    public void setSelect(string _fString,UnityAction _fAction, string _tString, UnityAction _tAction)
    {
        select = false;
        falseAction = _fAction;
        trueAction = _tAction;
        falseTMP.text = _fString;
        trueTMP.text = _tString;

        coroutine = StartCoroutine(showUI());
    }

    protected IEnumerator showUI()
    {
        // Clicks are accepted from the start of the fade-in, not only once it is opaque.
        canvasGroup.blocksRaycasts = true;
        while (canvasGroup.alpha != 1)
        {
            // Alpha grows by deltaTime/barFadeTime per frame, so a full fade takes about
            // barFadeTime seconds; with 0.5 at 60 fps that is about 0.033 per frame and 30 frames,
            // and Clamp01 lands exactly on 1 so the loop ends.
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha + Time.deltaTime / barFadeTime);
            yield return null;
        }
        yield return true;
    }

    protected IEnumerator hideUI()
    {
        // Clicks stop at once, so a second button push during the fade-out is not taken.
        canvasGroup.blocksRaycasts = false;
        while (canvasGroup.alpha != 0)
        {
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha - Time.deltaTime / barFadeTime);
            yield return null;
        }
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        yield return true;
    }

    /*
     * 選択されたら
     */
    public void pushButton(bool _b)
    {
        if (_b)
        {
            // Both actions are called without a null check, so setSelect must have set them; the
            // callback runs before the sound and fade-out.
            trueAction();
        }
        else
        {
            falseAction();
        }

        //Audio再生
        if (audioSource != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        StartCoroutine(hideUI());
    }

    public void endSelect()
    {
        selectObject.SetActive(false);
    }
}
