/*
 * Invokes the UnityEvent set in the Inspector once, on the frame the chosen key goes down, and
 * logs the key name.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyActionScript : MonoBehaviour
{
    [SerializeField]
	private KeyCode keyCode;
    [SerializeField]
	private UnityEvent unityEvent;
    private void Update() {
        if(Input.GetKeyDown(keyCode))
        {
            Debug.Log("KeyAction2:"+ keyCode.ToString());
            unityEvent.Invoke();
        }
    }
}
