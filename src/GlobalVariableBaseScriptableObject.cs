/*
 * Generic variable asset whose value resets to initialValue on every deserialization. setValue
 * applies the subclass maxValueCheck, raises the change event and saves. saveData and loadData
 * store the value under guid, but only when save is set.
 */
using UnityEngine;

/// <summary>
/// ScriptableObjecisttを利用してデータを管理する
/// </summary>
/// 
public abstract class GlobalVariableBaseScriptableObject<T> : GlobalVariableCoreScriptableObject , ISerializationCallbackReceiver
{

    [SerializeField]
    protected T initialValue;

    [SerializeField]
    public T value;

    [Header("[MaxValue]")]
    [SerializeField]
    protected bool maxValueCheckFlag;

    [SerializeField]
    protected T maxValue;


    public void GlobalVariableBaseScriptableObjet(T _value)
    {
    }

    public override void saveData()
    {
        if (save)
        {
            MyEasySave<T>.Save(guid, value, "");
        }
    }

    public override void loadData()
    {
        if (save)
        {
            Debug.Log("GV_Load:" + this.name);
            // The value is only replaced when a saved entry exists, so a missing key leaves the
            // current value.
            if (MyEasySave<T>.checkKey(guid, "")) value = MyEasySave<T>.Load(guid, "");
        }
    }

    public override void resetData()
    {
        value = initialValue;
    }

    public void setinitialValue( T _value)
    {
        initialValue = _value;
    }

    public virtual void setValue(T _value )
    { 
        // Clamping runs before the event, so listeners and the save both see the clamped value.
        value = _value;

        maxValueCheck();

        if (valueChangeEvent != null)
        {
            valueChangeEvent.Raise();
        }

        saveData();
    }

    public virtual void maxValueCheck() { }

    /// <summary>
    /// When loadStart is set, the saved value is loaded each time the asset is enabled.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("LoadGV_onstart");
        if (loadStart)
        {
            loadData();
        }
    }

    public void OnAfterDeserialize()
    {
        value = initialValue;
    }

    public void OnBeforeSerialize()
    {
    }




}
