using System;
using UnityEngine;

[Serializable]
public class MyStringObject
{
    public string text;
#if UNITY_EDITOR
    [ReadOnly]
#endif
    public string guid = Guid.NewGuid().ToString();



    MyStringObject()
    {
        guid = Guid.NewGuid().ToString();
    }
}
