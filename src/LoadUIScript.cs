/*
 * Shows a full-screen loading cover that hides itself in Awake. Both loadUI overloads fade a
 * CanvasGroup from 0 to 1 over 0.5 s through TweenScript, wait waitTime, do their work while the
 * screen is covered, wait again, fade back over 0.5 s and hide the cover. The first overload runs
 * one callback at the covered moment. The second loads a scene asynchronously and runs optional
 * actions before the fade-in, right after the load starts, and after the cover is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadUIScript : SingletonMonoBehaviour<LoadUIScript>
{
    [SerializeField] private GameObject loadUIObject;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] float waitTime = 0.25f;
    protected override bool dontDestroy
    {
        get { return true; }
    }

    protected override void CustomAwake()
    {
        loadUIObject.SetActive(false);
    }

    /// <summary>
    /// LOADUI
    /// パターン1
    /// </summary>
    /// <param name="action"></param>
    public void loadUI(UnityEngine.Events.UnityAction action = null)
    {
        StartCoroutine(loadUICroutine(action));
    }

    /// <summary>
    /// LOADUI
    /// パターン2
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="startAction"></param>
    /// <param name="loadingAction"></param>
    /// <param name="endAction"></param>
    public void loadUI(string sceneName, UnityEngine.Events.UnityAction startAction = null, UnityEngine.Events.UnityAction loadingAction = null, UnityEngine.Events.UnityAction endAction = null)
    {
        StartCoroutine(loadUICroutine(sceneName, startAction, loadingAction, endAction));
    }

    /// <summary>
    /// パターン1コルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator loadUICroutine(UnityEngine.Events.UnityAction action)
    {
        loadUIObject.SetActive(true);
        yield return StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((float value) => { canvasGroup.alpha = value; }, 0, 1, 0.5f));
        // With the default waitTime of 0.25 s the sequence takes about 0.5 + 0.25 + 0.25 + 0.5 =
        // 1.5 s, plus whatever time the action itself takes.
        yield return new WaitForSeconds(waitTime);

        if (action != null)
        {
            //画面全体がフェードアウトしたタイミングで画面を遷移する
            action();
        }

        yield return new WaitForSeconds(waitTime);
        // 画面全体をフェードインする
        yield return StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((float value) => { canvasGroup.alpha = value; }, 1, 0, 0.5f));
        //全部終わったらLoadUIを消す
        loadUIObject.SetActive(false);
        yield return true;
    }

    /// <summary>
    /// パターン2コルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator loadUICroutine(string sceneName, UnityEngine.Events.UnityAction startAction = null, UnityEngine.Events.UnityAction loadingAction = null, UnityEngine.Events.UnityAction endAction = null)
    {
        if (startAction != null)
        {
            startAction();
        }

        loadUIObject.SetActive(true);
        yield return StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((float value) => { canvasGroup.alpha = value; }, 0, 1, 0.5f));
        yield return new WaitForSeconds(waitTime);

        // LoadSceneAsync returns at once, and the loop below yields one frame at a time until
        // isDone turns true.
        var async = SceneManager.LoadSceneAsync(sceneName);
        if (loadingAction != null)
        {
            // loadingAction runs after the load has started and while the scene is still loading.
            loadingAction();
        }
        //100%字まで待つ
        while (!async.isDone)
        {
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);
        yield return StartCoroutine(TweenScript.Instance.tweenFloatCoroutine((float value) => { canvasGroup.alpha = value; }, 1, 0, 0.5f));
        loadUIObject.SetActive(false);
        // endAction runs only after the cover has faded out and been hidden.
        if (endAction != null)
        {
            endAction();
        }
        yield return true;
    }
}
