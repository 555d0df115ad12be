/*
 * Bool variable asset; saving, loading and reset all come from the generic base.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Variable/BoolVariable", order = 1)]
public class GlobalVariableBoolScriptableObject : GlobalVariableBaseScriptableObject<bool>
{
}
