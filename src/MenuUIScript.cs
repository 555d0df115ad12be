/*
 * Singleton menu bar with a fixed pool of buttons. resetButton hides them all, setMenu fills one
 * slot with an action, a label and a click sound, and showUI and hideUI fade the panel in and out
 * as coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(CanvasGroup))]
public class MenuUIScript : SingletonMonoBehaviour<MenuUIScript>
{
    [Header("Button")]
    public Button[] buttons;
    protected Coroutine coroutine;
    public AudioClip audioClip;

    public UnityEvent startAction;
    public UnityEvent endAction;

    private CanvasGroup canvasGroup;

    [Header("Setting")]
    public float barFadeTime = 0.5f;
    public float audioVolume = 0.1f;

    /// <summary>
    /// The menu starts hidden and click-through until showUI runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0;
    }

    public void end()
    {
    }

    public void resetButton()
    {
        foreach(Button bt in buttons)
        {
            bt.gameObject.SetActive(false);
        }
    }

    public void setMenu(UnityAction _action,int _num,string _name)
    {
        // Slot indexes beyond the array are ignored.
        if (buttons.Length <= _num)
        {
            return;
        }
        buttons[_num].gameObject.SetActive(true);
        // Clearing first keeps a reused button from stacking old actions; the click sound is added
        // after the action.
        buttons[_num].onClick.RemoveAllListeners();
        buttons[_num].onClick.AddListener(_action);
        buttons[_num].onClick.AddListener(playClickSound);
        TextMeshProUGUI textMeshProUGUI = buttons[_num].gameObject.GetComponentInChildren<TextMeshProUGUI>();
        if (textMeshProUGUI != null)
        {
            textMeshProUGUI.text = _name;
        }
    }

    public void playClickSound()
    {
        if (audioClip!= null)
            AudioManager.Instance.playSE(audioClip, audioVolume, 1f);
    }

    public IEnumerator showUI()
    {
        canvasGroup.blocksRaycasts = true;
        while (canvasGroup.alpha != 1)
        {
            // Alpha grows by deltaTime over barFadeTime; at 0.5 a full fade takes about half a
            // second, and Clamp01 makes the loop end at exactly 1.
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha + (Time.deltaTime / barFadeTime));
            yield return null;
        }
        yield return true;
        yield break;
    }

    public IEnumerator hideUI()
    {
        while (canvasGroup.alpha != 0)
        {
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha - (Time.deltaTime / barFadeTime));
            yield return null;
        }
        // Raycasts stay blocked until the fade-out finishes.
        canvasGroup.blocksRaycasts = false;
        yield return true;
        yield break;
    }
}
