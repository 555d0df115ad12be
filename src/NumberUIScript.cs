/*
 * Runs a three-digit dial lock panel. setNum sets every dial to 0, shows the panel, stores the
 * answer and the ok, start and end actions, and runs the start action. addNum and subtractNum turn
 * one dial with wrap-around and play a sound. check compares each dial with the answer. It then
 * either plays the ok sound and runs okAction, or runs the "num_ng" talk command. close runs the
 * end action and hides the panel.
 */
using TMPro;
using UnityEngine;

public class NumberUIScript : SingletonMonoBehaviour<NumberUIScript>
{
    /// <summary>
    /// texts, nums and anss are indexed together, one slot per dial.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] texts = new TextMeshProUGUI[3];
    protected int[] nums = new int[3];
    protected int[] anss = new int[3];

    private UnityEngine.Events.UnityAction startAction;
    private UnityEngine.Events.UnityAction endAction;
    private UnityEngine.Events.UnityEvent okAction;
    private UnityEngine.Events.UnityAction ngAction;

    [Header("Audio")]
    [SerializeField] AudioClip okClip;
    [SerializeField] AudioClip upClip;
    [SerializeField] AudioClip downClip;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        //ナンバーUIを消す
        gameObject.SetActive(false);
    }

    /// <summary>
	/// NumberUIScript.check
	/// ナンバーの確認
	/// </summary>
	public void check()
    {
        bool ok = true;
        // The loop stops at the first mismatch, so ok is still true at the end only when every
        // digit matches.
        for (int i=0; i<nums.Length; i++) { 
            ok = (anss[i] == nums[i]);
            if (ok == false)
            {
                break;
            }
        }
        if (ok == true)
        {
            if (okClip != null)
            {
                AudioManager.Instance.playSE(okClip, 0.2f);
            }
            if (okAction != null)
            {
                okAction.Invoke();
            }
        }
        else
        {
            MyCommands.MyCommandExecuter.Instance.ExecuteTalkCommand("num_ng", true);
        }
        
    }

    public void setNum(int[] _anss, UnityEngine.Events.UnityEvent _okAction = null, UnityEngine.Events.UnityAction _startAction = null, UnityEngine.Events.UnityAction _endAction = null)
    {
        //ナンバーをリセットする
        for (int i = 0; i < nums.Length; i++)
        {
            nums[i] = 0;
            textSet(texts[i],nums[i]);
        }

        //ナンバーUIを表示する
        gameObject.SetActive(true);

        startAction = _startAction;
        endAction = _endAction;
        okAction = _okAction;

        // Keeps a reference to the caller's array, not a copy.
        anss = _anss;

        if (startAction != null) startAction();
    }

    public void addNum(int i)
    {
        // Dials wrap around: 9 goes up to 0 here, and 0 goes down to 9 in subtractNum.
        nums[i]++;
        if (nums[i] > 9)
        {
            nums[i] = 0;
        }
        textSet(texts[i], nums[i]);
        if (upClip != null)
        {
            AudioManager.Instance.playSE(upClip, 0.2f);
        }
    }

    public void subtractNum(int i)
    {
        nums[i]--;
        if (nums[i] < 0)
        {
            nums[i] = 9;
        }
        textSet(texts[i], nums[i]);
        if (downClip != null)
        {
            AudioManager.Instance.playSE(downClip, 0.2f);
        }
    }

    public void close()
    {
        if (endAction != null) endAction();
        gameObject.SetActive(false);
    }
    protected void textSet(TextMeshProUGUI tmp, int i)
    {
        tmp.text = i.ToString();
    }

}
