using UnityEngine;

public class RotationScript : MonoBehaviour
{
    public enum RotationType
    {
        GLOBAL, //世界の軸回転。
        LOCAL, //子の軸回転。
    }

    [SerializeField] private RotationType rotationType;
    /// <summary>
    /// Seconds per full turn on each axis; 0 stops that axis and a negative value reverses it.
    /// </summary>
    [SerializeField] private Vector3 rotationSpeed; //1秒間(回転する度/rotationSpeed)回回転


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Example: rotationSpeed.y 2 with a 0.02 s frame gives 7.2 / 2 = 3.6 degrees, which is 180
        // degrees per second.
        float _speed = Time.deltaTime * 360;



        Vector3 _rotationSpeed =
            new Vector3(rotationSpeed.x == 0 ? 0 : _speed / rotationSpeed.x,
                rotationSpeed.y == 0 ? 0 : _speed / rotationSpeed.y,
                rotationSpeed.z == 0 ? 0 : _speed / rotationSpeed.z);

        //0 回転
        if (rotationType == RotationType.GLOBAL)
        {
            this.gameObject.transform.Rotate(_rotationSpeed, Space.World);
        }
        else
        //1回転	
        {
            this.gameObject.transform.Rotate(_rotationSpeed, Space.Self);
        }

    }
}
