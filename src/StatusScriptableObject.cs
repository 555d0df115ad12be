/*
 * Defines an asset naming one status, with a description and a StatusType category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Status/status", order = 1)]
public class StatusScriptableObject : ScriptableObject
{
    public string statusName;
    public string description;
    public StatusType type;
    public enum StatusType
    {
        NOMAL,
        ACS,
        TIRED,
        TAIKI,
    }
}
