using UnityEngine;

/// <summary>
/// ScriptableObjecisttを利用してデータを管理する
/// </summary>
/// 
[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Variable/Vector3Variable", order = 1)]
public class GlobalVariableVector3ScriptableObject : GlobalVariableBaseScriptableObject<Vector3>
{
}
