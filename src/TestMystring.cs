using UnityEngine;
using UnityEngine.UIElements;

public class TestMystring : MonoBehaviour
{
    [SerializeField]
    private MyStringObject MyStringObject;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
