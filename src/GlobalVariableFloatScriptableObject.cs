/*
 * Float variable asset; addValue goes through setValue, so each addition raises the change event
 * and saves.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Variable/FloatVariable", order = 1)]
public class GlobalVariableFloatScriptableObject : GlobalVariableBaseScriptableObject<float>
{

    public void addValue(float _f)
    {
        setValue(this.value + _f);
    }


}
