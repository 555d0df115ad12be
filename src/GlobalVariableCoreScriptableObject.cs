/*
 * Non-generic base that lets lists hold variables of any value type; subclasses override the three
 * data methods.
 */
using UnityEngine;

/// <summary>
/// ScriptableObjecisttを利用してデータを管理する
/// </summary>
/// 
public abstract class GlobalVariableCoreScriptableObject : ScriptableObject
{
    [SerializeField]
    public string description;

    [SerializeField]
    protected bool save;

    [SerializeField]
    protected bool loadStart;

    protected void ResetGuid() => guid = System.Guid.NewGuid().ToString();

    /// <summary>
    /// Key under which the value is saved; regenerating it from the context menu leaves earlier
    /// saved data under the old key.
    /// </summary>
    [Space(16f)]
    [ContextMenuItem("Reset", "ResetGuid")]
    [SerializeField]
    public string guid = System.Guid.NewGuid().ToString();

    [Space(16f)]
    [SerializeField]
    protected GameEvent valueChangeEvent;

    public virtual void saveData() {  }
    public virtual void loadData() {  }
    public virtual void resetData() {  }

}
