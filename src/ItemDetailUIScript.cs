/*
 * Shows a detail pop-up for one item. setDetail stores the item, opens the window with a sound and
 * a grow animation, and fills the name and description through CSVImporter, using the item's own
 * text as the fallback. It also replaces any earlier preview under renderObject with a new
 * instance of the item's prefab. useItem hides the window and offers the item to the memo UI, but
 * only while that UI is open. Otherwise, or when the check fails, it runs a talk command with a
 * fixed key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemDetailUIScript : SingletonMonoBehaviour<ItemDetailUIScript>
{
    [SerializeField] private GameObject detailObject;
    [SerializeField] private TextMeshProUGUI nameTMP;
    [SerializeField] private GameObject renderObject;
    [SerializeField] private TextMeshProUGUI detailTMP;
    [SerializeField] private Image windowImage;
    /// <summary>
    /// Number of frames the grow animation takes to go from half size to full size.
    /// </summary>
    [SerializeField] int step = 10;
    [SerializeField] Vector2 defaultSize;
    [SerializeField] AudioClip audioClip;
    protected ItemScriptableObject itemSO;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Captures the Inspector size as the full size the window grows back to each time it
        // opens.
        defaultSize = windowImage.rectTransform.sizeDelta;
        detailObject.SetActive(false);
    }

    public void setDetail(ItemScriptableObject _itemSO)
    {
        itemSO = _itemSO;
        detailObject.SetActive(true);
        if (audioClip != null)
        {
            AudioManager.Instance.playSE(audioClip,0.03f);
        }
        StartCoroutine(showWindow());

        nameTMP.text = CSVImporter.Instance.getValue(itemSO.guid, 0, itemSO.ItemName);
        if (itemSO.prefabObject != null && renderObject != null)
        {
            foreach (Transform t in renderObject.GetComponentsInChildren<Transform>())
            {
                // GetComponentsInChildren includes renderObject's own Transform, so that one is
                // skipped and only previous previews are destroyed.
                if (t != renderObject.transform)
                {
                    Destroy(t.gameObject);
                }
            }
            Instantiate(itemSO.prefabObject, renderObject.transform);
        }

        detailTMP.text = CSVImporter.Instance.getValue(itemSO.guid, 1, itemSO.description);
    }

    private IEnumerator showWindow()
    {
        //移動をなめらかにする
        windowImage.rectTransform.sizeDelta = windowImage.rectTransform.sizeDelta / 2;
        Debug.Log("w:" + defaultSize.ToString());
        while (defaultSize != windowImage.rectTransform.sizeDelta)
        {
            // Each frame adds 1/step of the full size. With step 10, a 400 wide window that starts
            // at 200 goes 240, 280, 320, 360, 400 in five frames. The clamp makes it stop exactly
            // at defaultSize.
            float width = Mathf.Clamp(windowImage.rectTransform.sizeDelta.x + (defaultSize.x / step), 0f, defaultSize.x);
            float height = Mathf.Clamp(windowImage.rectTransform.sizeDelta.y + (defaultSize.y / step), 0f, defaultSize.y);
            Debug.Log("w2:" + width.ToString() + "/" + height.ToString());
            windowImage.rectTransform.sizeDelta = new Vector2(width, height);
            yield return null;
        }
        yield return true;

    }

    public void useItem()
    {
        detailObject.SetActive(false);
        if (MemoUIScript.Instance.on == true) {
            Debug.Log("UseItem");
            if (MemoUIScript.Instance.checkItem(itemSO) == false)
            {
                MyCommands.MyCommandExecuter.Instance.ExecuteTalkCommand("item_none02", true);
            }
        }
        else
        {
            Debug.Log("not UseItem");
            MyCommands.MyCommandExecuter.Instance.ExecuteTalkCommand("item_none01", true);
        }
    }
}
