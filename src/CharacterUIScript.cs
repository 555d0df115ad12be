/*
 * Shows and hides one character panel and runs caller-supplied callbacks around it. setCharacter
 * closes any panel already open, plays the show sound, stores the callbacks, runs the start
 * callback, raises the open event and activates the object. offUI runs the stored end callback,
 * raises the close event and deactivates it, and the on flag tracks which of the two happened
 * last.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CharacterUIScript : SingletonMonoBehaviour<CharacterUIScript>
{
    protected CharacterBaseScriptableObject characterSO;

    [SerializeField]
    TextMeshProUGUI nameTMP;

    [SerializeField]
    TextMeshProUGUI weightTMP;

    [SerializeField]
    TextMeshProUGUI heightTMP;

    [SerializeField]
    TextMeshProUGUI powerTMP;

    [SerializeField]
    TextMeshProUGUI skillTMP;

    [SerializeField]
    public bool on;

    [SerializeField]
    AudioClip showClip;

    [SerializeField]
    AudioClip itemClip;

    [Header("GameEvent")]
    [SerializeField]
    GameEvent openGameEvent;

    [SerializeField]
    GameEvent closeGameEvent;

    [Header("Actions")]
    UnityAction startAction;
    UnityAction endAction;
    UnityEvent addAction;

    void Start()
    {
        // Hides the panel at launch; because this goes through offUI, the close event is also
        // raised once at startup.
        offUI();
    }



    public void setCharacter(MemoScriptableObject _memoSO, UnityEvent _addAction = null, UnityAction _startAction = null , UnityAction _endAction = null)
    {

        // Closing first lets the previous caller's end callback run before its callbacks are
        // replaced below.
        if ( on )
        {
            offUI();    
        }

        if (showClip != null)
        {
            AudioManager.Instance.playSE(showClip, 0.2f);
        }

        startAction = _startAction;
        endAction = _endAction;
        addAction = _addAction;

        if (startAction != null)
        {
            startAction();
        }

        openGameEvent.Raise();

        on = true;
        this.gameObject.SetActive(true);

    }

    public void offUI()
    {
  
        if (endAction != null)
        {
            endAction();
        }

        closeGameEvent.Raise();

        on = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// With no string variable the default is returned directly; otherwise the variable's guid is
    /// looked up in the CSV importer at index 0, with _default passed along.
    /// </summary>
    protected string changeString(GlobalVariableStringScriptableObject _gsso , string _default)
    {
        if (_gsso == null)
        {
            return _default;
        }


        return CSVImporter.Instance.getValue(_gsso.guid, 0, _default);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
