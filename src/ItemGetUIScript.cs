/*
 * Pops up a notice for the most recent item gain recorded by ItemManager. The panel fades in while
 * sliding up by moveY over 0.5 seconds, holds for a second, then fades out while sliding a further
 * moveY.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemGetUIScript : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;

    [SerializeField]
    Image icon;

    [SerializeField]
    TextMeshProUGUI tmp;

    [SerializeField]
    float moveY = 50;

    Vector3 startlocalPosition;
    Coroutine coroutine;

    // Start is called before the first frame update
    void Start()
    {
        // Every showing starts from this cached position, so a restarted popup doesn't drift.
        startlocalPosition = canvasGroup.transform.localPosition;   
    }

    public void showUI()
    {
        // Gains of zero and removals, which carry negative amounts, show nothing.
        if (ItemManager.Instance.getItemNum <= 0)
        {
            return;
        }

        icon.sprite = ItemManager.Instance.getItemSO.sprite;
        tmp.text = ItemManager.Instance.getItemSO.ItemName + "を入手した";

        if (coroutine != null) { 
            // The tweens run as their own coroutines here, so they stop along with it.
            StopAllCoroutines();
        }
        coroutine = StartCoroutine(showUICoroutine());
    }


    IEnumerator showUICoroutine()
    {
        canvasGroup.alpha = 0;
        StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((result) => {
            canvasGroup.alpha = result;
        }, 0f, 1f, 0.5f));

        // Both slide lambdas share work, and the second slide starts from wherever the first left
        // y; with moveY 50 the panel moves from y to y - 50 and then toward y - 100.
        Vector3 work = startlocalPosition;

        StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((results) => {
            work.y = results;
            canvasGroup.transform.localPosition = work;
        }, work.y, work.y - moveY, 0.5f));

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(1f);

        StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((result) => {
            canvasGroup.alpha = result;
        }, 1f, 0f, 0.5f));

        StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((results) => {
            work.y = results;
            canvasGroup.transform.localPosition = work;
        }, work.y, work.y - moveY, 0.5f));

        yield return new WaitForSeconds(0.5f);

        yield return true;
    }
}
