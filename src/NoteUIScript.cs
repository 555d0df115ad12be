/*
 * Shows a notebook panel for the notes in noteScriptableObjects. Start hides the page view and
 * instantiates one page object per note, visible only when that note's get flag is set. It then
 * shows the first note's text. getNote marks a note as obtained, reveals its page, shows its text
 * and toggles the page view with the matching sound. Each note's index in the array is also the
 * index of its page in pageObjects.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class NoteUIScript : SingletonMonoBehaviour<NoteUIScript>
{
    [SerializeField] NoteScriptableObject[] noteScriptableObjects;
    [SerializeField] TextMeshProUGUI titleTMP;
    [SerializeField] TextMeshProUGUI noteTMP;
    [SerializeField] TextMeshProUGUI memoTMP;

    [SerializeField] AudioClip showClip;
    [SerializeField] AudioClip pageClip;
    [SerializeField] AudioClip closeClip;

    [SerializeField] GameObject pagePrefab;
    [SerializeField] List<GameObject> pageObjects;

    [SerializeField] Transform pageParent;
    [SerializeField] GameObject pageObject;
    int page;

    [Header("GameEvent")]
    [SerializeField] GameEvent openGameEvent;
    [SerializeField] GameEvent closeGameEvent;

    public void togglePageObject()
    {
        //ONOFFで音を変える
        if (pageObject.activeSelf == true)
        {
            pageObject.SetActive(false);
            AudioManager.Instance.playSE(closeClip);
        }
        else
        {
            pageObject.SetActive(true);
            AudioManager.Instance.playSE(showClip);
        }
    }
    void Start()
    {
        pageObject.SetActive(false);
    
        foreach (NoteScriptableObject n in noteScriptableObjects)
        {
            GameObject page = Instantiate(pagePrefab, pageParent);
            // Pages are added in array order, so pageObjects[i] matches noteScriptableObjects[i]
            // as long as the list starts empty.
            page.SetActive(n.get);
            pageObjects.Add(page);
        }

        setNote(0);
    }

    public void setNote(int _page)
    {
        // Pages past the end are ignored. With 3 notes, _page 3 gives 3 < 4 and returns.
        if (noteScriptableObjects.Length < _page + 1) return;
        titleTMP.text = noteScriptableObjects[_page].noteTitle;
        noteTMP.text = noteScriptableObjects[_page].noteText;
        memoTMP.text = noteScriptableObjects[_page].noteMemo;
    }

    public void getNote(NoteScriptableObject _noteSO)
    {
        for (int i = 0; i < noteScriptableObjects.Length; i++)
        {
            if (_noteSO == noteScriptableObjects[i])
            {
                // Setting get on the asset means a later Start shows this note's page from the
                // beginning.
                _noteSO.get = true;
                pageObjects[i].SetActive(true);
                setNote(i);

                togglePageObject();
                break;
            }
        }
    }
    protected string changeString(GlobalVariableStringScriptableObject _gsso, string _default)
    {
        if (_gsso == null) return (_default);
        return (CSVImporter.Instance.getValue(_gsso.guid, 0, _default));
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
