using UnityEngine;

/// <summary>
/// Base of the scene's managers and UI. Instance is the one set in Awake, else the first found in
/// the scene (inactive ones included), else null.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindFirstObjectByType<T>(FindObjectsInactive.Include);
            }
            return instance;
        }
    }

    /// <summary>
    /// Overrides return true to keep the object across scene loads.
    /// </summary>
    protected virtual bool dontDestroy { get { return false; } }

    /// <summary>
    /// A second instance destroys itself; the first becomes Instance and runs CustomAwake.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this as T;
        if (dontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }
        CustomAwake();
    }

    /// <summary>
    /// Awake時に呼ばれるカスタムメソッド
    /// </summary>
    protected virtual void CustomAwake()
    {
    }
}
