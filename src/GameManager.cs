using UnityEngine;
using Cinemachine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    public GlobalVariableBoolScriptableObject checkBool;
    public RayCastCharacterObject checkObject;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Sets the shared flag and the character used for memo reach checks; omitting the object
    /// clears it.
    /// </summary>
    public void check(bool _b, RayCastCharacterObject _checkObject = null)
    {
        checkBool.value =_b;
        checkObject = _checkObject;
    }
}
