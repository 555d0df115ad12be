/*
 * Int variable asset whose maxValueCheck caps the value at maxValue when enabled, with no lower
 * bound; with maxValue 10, setValue(12) stores 10.
 */
using RandomGenerate;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Variable/IntVariable", order = 1)]
public class GlobalVariableIntScriptableObject : GlobalVariableBaseScriptableObject<int>
{
    public override void maxValueCheck() {
        if (maxValueCheckFlag)
        {

            if ( value > maxValue) {
                value = maxValue;
            }
        }
    }
}
