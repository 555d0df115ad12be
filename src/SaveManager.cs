using UnityEngine;

/// <summary>
/// ゲームの設定をセーブする
/// </summary>
public class SaveManager : SingletonMonoBehaviour<SaveManager>
{
    [SerializeField]
    private bool loadInAwake;

    [SerializeField]
    private BaseContentScriptableObject[] baseContentScriptableObjects;

    // セーブ処理を別スレッドでやるための
    private System.Threading.Thread anotherThread = null;

    protected override void CustomAwake()
    {
        if (loadInAwake == true)
        {
            load();
        }
    }

    [ContextMenu("Save")]
    public void save()
    {
        if (anotherThread != null)
        {
            // A save requested while the previous thread is still alive waits for it, so the
            // later state is saved too.
            Debug.Log("saveThread1:" + anotherThread.IsAlive);
        }
        if (anotherThread != null && anotherThread.IsAlive == true)
        {
            anotherThread.Join();
        }

        //スレッドをこしらえ、スレッドによる処理をスタート
        anotherThread = new System.Threading.Thread(new System.Threading.ThreadStart(AnotherThreadProcess));
        // Each object's Save runs off the main thread. load and Reset wait for this thread.
        anotherThread.Start();
        Debug.Log("saveThread2:" + anotherThread.IsAlive);
    }

    [ContextMenu("Load")]
    public void load()
    {
        anotherThread?.Join();
        foreach (var baseContentScriptableObject in baseContentScriptableObjects)
        {
            baseContentScriptableObject.Load();
        }
    }

    /// <summary>
    /// This matches Unity's Reset message, which the editor calls when the component is added or
    /// reset in the inspector. That call resets every listed object.
    /// </summary>
    public void Reset()
    {
        anotherThread?.Join();
        //各サーバブルオブジェクトをリセット
        foreach (var baseContentScriptableObject in baseContentScriptableObjects)
        {
            baseContentScriptableObject.Reset();
        }
    }

    /// <summary>
    /// スレッドで実施する処理
    /// </summary>
    private void AnotherThreadProcess()
    {
        //各サーバブルオブジェクトをセーブ
        foreach (var baseContentScriptableObject in baseContentScriptableObjects)
        {
            baseContentScriptableObject.Save();
        }
    }
}
