using UnityEngine;

/// <summary>
/// ScriptableObjecisttを利用してデータを管理する
/// </summary>
/// 
[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Variable/StringVariable", order = 1)]
public class GlobalVariableStringScriptableObject : GlobalVariableBaseScriptableObject<string>
{
}
