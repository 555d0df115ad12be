/*
 * Singleton dialogue window that types text letter by letter, shows a speaker portrait and an
 * optional sub image, and can resize to the text and move next to the speaking character with a
 * pointer arrow. Callers run showTextUI to open it, setText for each line, then hideTextUI to
 * close it. showTextUI and hideTextUI hide the movable window, and moveWindowCroutine shows it
 * again two frames after placing it. The typing coroutine is kept in a field so that a new line or
 * closing the window can stop it.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class TalkUIScript : SingletonMonoBehaviour<TalkUIScript>
{
    [Header("[Text]")]
    public TextMeshProUGUI TalkText;

    [Header("[Image]")]
    [SerializeField]
    protected Image characterImage;
    /// <summary>
    /// Found on the portrait in Awake; when it is present, the portrait fades instead of appearing
    /// at once.
    /// </summary>
    protected CanvasGroup characterImageCanvasGroup;
    [SerializeField]
    protected Image subImage;

    /// <summary>
    /// True from the start of showTextUI until hideTextUI has fully faded out.
    /// </summary>
    public bool talking = false;
    protected Coroutine coroutine;
    [SerializeField]
    protected GameObject barObject;

    [Header("[TypeAudio]")]
    public AudioSource audioSource;
    public AudioClip audioClip;

    [Header("[Action]")]
    public UnityEvent startAction;
    public UnityEvent endAction;

    private CanvasGroup canvasGroup;

    [Header("[MoveWindow]")]
    [SerializeField]
    protected bool moveWindow = false;
    [SerializeField]
    RectTransform windowObject;
    [SerializeField]
    private CanvasScaler canvasScaler;
    /// <summary>
    /// Overwritten in Awake with the window's local position when moveWindow is on, and restored
    /// when no speaker is given.
    /// </summary>
    [SerializeField]
    private Vector3 startPosition;
    [SerializeField]
    private TalkWindowArrowScript talkWindowArrowScript;
    [SerializeField]
    private UnityEvent moveWindowEvent;

    [Header("[ResizeWindow]")]
    [SerializeField]
    private bool resizeWindow = false;
    [SerializeField]
    private float increaseSize = 20;
    /// <summary>
    /// Base size captured in Awake; setText always grows from it, never from the previous size.
    /// </summary>
    private Vector2 startWindowSize = Vector2.zero;

    [Header("[Animation]")]
    [SerializeField]
    private Animator animator;

    [Header("[Setting]")]
    public float fadeTime = 0.5f;
    public float typeDuration = 0.15f;

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
        // The window starts invisible and click-through until showTextUI fades it in.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        if (moveWindow && windowObject != null)
        {
            startPosition = windowObject.transform.localPosition;
        }
        if (resizeWindow)
        {
            startWindowSize = windowObject.sizeDelta;
        }
        if(characterImage != null)
        {
            characterImageCanvasGroup = characterImage.GetComponent<CanvasGroup>();
        }
    }

    public void end()
    {

    }

    public void setText(string text, CharacterBaseScriptableObject character = null, Sprite _characterFace = null)
    {
        if(resizeWindow)
        {
            // Width is the longest line's length minus one, and the size grows by increaseSize per
            // extra character and per extra line. Example: "Hello\nHi" gives width 4 over two
            // lines, so with 20 the size grows by (80, 20).
            string[] texts = text.Split("\n");
            int width = 0;
            foreach(string t in texts)
            {
                width = width < t.Length - 1 ? t.Length - 1 : width;
            }
            windowObject.sizeDelta = startWindowSize + new Vector2(width * increaseSize, (texts.Length - 1) * increaseSize);
        }
        if (moveWindow)
        {
            StartCoroutine(moveWindowCroutine(character));
        }
        // The object is activated before the typing coroutine starts, because Unity cannot start
        // coroutines on an inactive GameObject.
        gameObject.SetActive(true);
        Debug.Log("TextUI:"+text);
        // Stopping the previous typing keeps two lines from revealing at once; the stopped line's
        // endAction never fires.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(typeText(text));
        if (characterImage != null)
        {
            if (character != null)
            {
                // A hidden or fully transparent portrait is shown at alpha 0 and asked to fade to
                // 1 over 0.15 seconds.
                if (!characterImage.gameObject.activeSelf || (characterImageCanvasGroup != null && characterImageCanvasGroup.alpha == 0))
                {
                    characterImage.gameObject.SetActive(true);
                    if (characterImageCanvasGroup != null)
                    {
                        characterImageCanvasGroup.alpha = 0;
                        CanvasGroupFadeScript.Instance.canvasFade(characterImageCanvasGroup, 1, 0.15f, false);
                    }
                }

                // An explicit face sprite wins over the character's default sprite.
                characterImage.sprite = _characterFace != null ? _characterFace : character.characterSprite;
            }
            else if (characterImage.gameObject.activeSelf)
            {
                // Without a speaker the portrait only fades, and its GameObject stays active.
                if (characterImageCanvasGroup != null)
                {
                    CanvasGroupFadeScript.Instance.canvasFade(characterImageCanvasGroup, 0, 0.15f, false);
                }
            }
        }
    }

    private IEnumerator moveWindowCroutine(CharacterBaseScriptableObject character)
    {
        Vector3 diff = Vector3.zero;
        // Uses the first character active in the scene whose asset matches and that has a head; if
        // none matches, diff stays zero and the window keeps its last position.
        if (character != null && canvasScaler != null && windowObject != null)
        {
            foreach (CharacterBaseScript _c in FindObjectsByType<CharacterBaseScript>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                if (_c.characterSO == character && _c.head != null)
                {
                    Vector3 _cPosition = CanvasPositionScript.screenCanvas(_c.head.transform.position, canvasScaler);
                    Vector3 _wPosition = CanvasPositionScript.screenCanvas(_c.head.transform.position, canvasScaler, windowObject.GetComponent<RectTransform>(), 0, false);
                    // The normalized direction between the two canvas positions decides the arrow
                    // below.
                    diff = _cPosition - _wPosition;
                    diff = diff.normalized;
                    Debug.Log("WindowsDiff:" + diff.ToString());
                    windowObject.transform.localPosition = _wPosition;
                    break;
                }
            }
        }
        else
        {
            windowObject.transform.localPosition = startPosition;
        }
        // The arrow follows the dominant axis: vertical wins only when |y| is strictly larger,
        // giving TOP for positive y and DOWN otherwise, and RIGHT for positive x or LEFT
        // otherwise. Example: (0.6, 0.8) gives TOP, (0.8, -0.6) gives RIGHT, and a tie goes
        // horizontal.
        if (diff == Vector3.zero)
        {
            talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.OFF);
        }
        else
        {
            if (diff.y > 0)
            {
                if (diff.x > 0)
                {
                    if (Mathf.Abs(diff.y) > Mathf.Abs(diff.x))
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.TOP);
                    }
                    else
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.RIGHT);
                    }
                }
                else
                {
                    if (Mathf.Abs(diff.y) > Mathf.Abs(diff.x))
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.TOP);
                    }
                    else
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.LEFT);
                    }
                }
            }
            else
            {
                if (diff.x > 0)
                {
                    if (Mathf.Abs(diff.y) > Mathf.Abs(diff.x))
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.DOWN);
                    }
                    else
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.RIGHT);
                    }
                }
                else
                {
                    if (Mathf.Abs(diff.y) > Mathf.Abs(diff.x))
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.DOWN);
                    }
                    else
                    {
                        talkWindowArrowScript.setArrow(TalkWindowArrowScript.ArrowType.LEFT);
                    }
                }
            }
        }
        // Two frames pass before the window, hidden by showTextUI, is shown again.
        yield return null;
        yield return null;
        if (moveWindow && windowObject != null)
        {
            windowObject.gameObject.SetActive(true);
        }
        yield return true;
        yield break;
    }

    /// <summary>
    /// Does nothing when no sub image is assigned.
    /// </summary>
    public void setSubImage(bool _on, Sprite _sprite)
    {
        if(subImage != null)
        {
            if (_on)
            {
                subImage.gameObject.SetActive(true);
                subImage.sprite = _sprite;
            }
            else
            {
                subImage.gameObject.SetActive(false);
            }
        }
    }

    public void setCharacterImage(bool _on, Sprite _sprite)
    {
        if(characterImage != null)
        {
            if (_on)
            {
                characterImage.gameObject.SetActive(true);
                characterImage.sprite = _sprite;
            }
            else
            {
                characterImage.gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator showTextUI(bool _showBar = true)
    {
        if (moveWindow && windowObject != null)
        {
            windowObject.gameObject.SetActive(false);
        }
        // Clears leftover text and hides both images so each conversation opens empty.
        TalkText.text = "";
        talking = true;
        canvasGroup.blocksRaycasts = true;
        if (subImage != null)
        {
            subImage.gameObject.SetActive(false);
        }
        if (characterImage != null)
        {
            characterImage.gameObject.SetActive(false);
        }
        if(barObject!=null)
        {
            // Without the bar the window jumps to full alpha instead of fading.
            barObject.SetActive(_showBar);
        }
        if (animator != null)
        {
            animator.SetTrigger("Start");
        }
        if (_showBar)
        {
            // Alpha rises by deltaTime over fadeTime each frame; at 0.5 and 60 fps that takes
            // about 30 frames, and Clamp01 stops it at exactly 1.
            while (canvasGroup.alpha != 1)
            {
                canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha + (Time.deltaTime / fadeTime));
                yield return null;
            }
        }
        else
        {
            canvasGroup.alpha = 1;
        }
        yield return true;
        yield break;
    }

    public IEnumerator hideTextUI()
    {
        if (moveWindow && windowObject != null)
        {
            windowObject.gameObject.SetActive(false);
        }
        if (animator != null)
        {
            animator.SetTrigger("End");
        }
        while (canvasGroup.alpha != 0)
        {
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha - (Time.deltaTime / fadeTime));
            yield return null;
        }
        // Typing is stopped only after the fade, so text keeps revealing while the window fades
        // out.
        if(coroutine!=null)
            StopCoroutine(coroutine);
        // Input and talking are released last, after alpha reaches 0.
        canvasGroup.blocksRaycasts = false;
        talking = false;
        yield return true;
        yield break;
    }

    IEnumerator typeText(string text)
    {
        // The full text is set first and revealed through maxVisibleCharacters, so it is laid out
        // once and only the visible count grows.
        TalkText.text = text;
        TalkText.maxVisibleCharacters = 0;
        if (startAction != null)
        {
            startAction.Invoke();
        }
        // Each character plays the type sound, waits typeDuration and reveals one more character;
        // ten characters at 0.15 take about 1.5 seconds.
        foreach (char letter in text.ToCharArray())
        {
            if (audioSource!=null && audioClip!=null)
            {
                audioSource.PlayOneShot(audioClip);
            }
            yield return new WaitForSeconds(typeDuration);
            TalkText.maxVisibleCharacters++;
        }
        // endAction runs only if typing finishes without being stopped.
        if (endAction != null)
        {
            endAction.Invoke();
        }
        yield return true;
        yield break;
    }
}
