/*
 * Shows one memo at a time as a singleton panel and lets items be checked against it. setMemo
 * first closes any memo already shown. It then stores the optional start, end and add actions,
 * runs the start action and raises openGameEvent. Finally it fills in the title, memo text, a
 * height taken from a given Transform, and the weight. offUI runs the end action, raises
 * closeGameEvent and hides the panel. The on flag is what other scripts read to tell whether the
 * panel is up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class MemoUIScript : SingletonMonoBehaviour<MemoUIScript>
{
    protected MemoScriptableObject memoSO;

    [SerializeField] TextMeshProUGUI memoTitleTMP;
    [SerializeField] TextMeshProUGUI memoTMP;
    [SerializeField] TextMeshProUGUI heightTMP;
    [SerializeField] TextMeshProUGUI weightTMP;
    [SerializeField] public bool on;
    [SerializeField] AudioClip showClip;
    [SerializeField] AudioClip itemClip;
    [SerializeField] AudioClip checkClip;

    [Header("GameEvent")]
    [SerializeField] GameEvent openGameEvent;
    [SerializeField] GameEvent closeGameEvent;

    [Header("Actions")]
    UnityAction startAction;
    UnityAction endAction;
    UnityEvent addAction;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Closing in Start also raises closeGameEvent once; endAction is still unset at this
        // point.
        offUI();
    }

    public void setMemo(MemoScriptableObject _memoSO, UnityEvent _addAction = null, UnityAction _startAction = null, UnityAction _endAction = null, Transform _transform = null)
    {
        // Closing first runs the previous memo's endAction before the new actions replace it.
        if (on == true) {
            //一回オフにする
            offUI();
        }
        //音
        if (showClip != null)
        {
            AudioManager.Instance.playSE(showClip, 0.2f);
        }

        startAction = _startAction;
        endAction = _endAction;
        addAction = _addAction;

        if (startAction != null)
        {
            startAction.Invoke();
        }

        openGameEvent.Raise();

        memoSO = _memoSO;
        on = true;
        memoTitleTMP.text = memoSO.memoName;
        memoTMP.text = memoSO.memo;
        if (_transform != null)
        {
            // Shows the Transform's world Y with one decimal, so 12.345 becomes "12.3m".
            heightTMP.text = _transform.position.y.ToString("0.0") + "m";
        }
        else
        {
            heightTMP.text = "";
        }
        weightTMP.text = memoSO.weight.ToString("0.0") + "Kg";       
        gameObject.SetActive(true);
        Debug.Log("MemoUI_01");
    }
    public void offUI()
    {
        Debug.Log("MemoUI_02");
        if (endAction != null)
        {
            endAction.Invoke();
        }

        closeGameEvent.Raise();

        on = false;
        gameObject.SetActive(false);
        Debug.Log("MemoUI_03");
    }

    public void clickAction()
    {
        if (addAction != null)
        {
            if (checkClip != null)
            {
                AudioManager.Instance.playSE(checkClip, 0.2f);
            }
            // The panel is closed, which runs endAction, before addAction is invoked.
            offUI();
            addAction.Invoke();
        }
    }

    protected string changeString(GlobalVariableStringScriptableObject _gsso, string _default)
    {
        if (_gsso == null) return (_default);
        return (CSVImporter.Instance.getValue(_gsso.guid, 0, _default));
    }

    /// <summary>
    /// MemoUIScript.checkItem
    /// 資料のチェック
    /// </summary>
    /// <param name="itemSO"></param>
    /// <returns></returns>
    public bool checkItem(ItemScriptableObject itemSO)
    {
        // While the panel is closed there is no shown memo to check against, so the item is
        // refused.
        if (on == false) return false;
        
        if (memoSO.checkItem(itemSO) == true)
        {
            if (itemClip != null)
            {
                AudioManager.Instance.playSE(itemClip, 0.1f);
            }
            if (addAction != null)
            {
                addAction.Invoke();
            }
            return true;
        }
        return false;
    }
}
