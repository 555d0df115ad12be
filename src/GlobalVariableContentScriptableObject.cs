/*
 * Groups variable assets of any value type so that Reset, Save and Load can be forwarded to each
 * in list order. Save and load only act on variables whose own save flag is set, while reset
 * applies to all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Variable/VariableContents", order = 1)]
public class GlobalVariableContentScriptableObject : BaseContentScriptableObject
{
    [InspectInline(canEditRemoteTarget = true)]
    [SerializeField]
    public List<GlobalVariableCoreScriptableObject> list = new List<GlobalVariableCoreScriptableObject>();

    /// <summary>
    /// Restores every variable to its initial value without raising change events or saving.
    /// </summary>
    public  override void Reset()
    {
        foreach (GlobalVariableCoreScriptableObject globalVariable in list)
        {
            globalVariable.resetData();
        }
    }

    public override void Save()
    {
        foreach (GlobalVariableCoreScriptableObject globalVariable in list)
        {
            globalVariable.saveData();
        }

    }

    public override void Load()
    {
        foreach (GlobalVariableCoreScriptableObject globalVariable in list)
        {
            globalVariable.loadData();

        }

    }

}
