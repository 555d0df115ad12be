using UnityEngine;



public class GlobalVariableBoolAppearScript : MonoBehaviour
{
    [SerializeField]
    private GlobalVariableBoolScriptableObject globalBool;

    [SerializeField]
    private bool active = true;

    // Start is called before the first frame update
    void Start()
    {
        if ( globalBool != null ) {
            if (globalBool.value == true) {
                gameObject.SetActive(active);
            } else
            {
                gameObject.SetActive(!active);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
