/*
 * Serializable condition pairing an event asset with a state and a comparison sign.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using VISUALPROGRAMING;
using MyCommands;

[System.Serializable]
public class EventCheck
{
    public EventScriptableObject eventSO;
    public EventScriptableObject.StateType stateType;
    public MyCheck.InequalitySign inequalitySign;
}
