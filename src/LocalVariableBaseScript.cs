/*
 * Component storing an id, a typed value and a per-instance guid string.
 */
using System;
using UnityEngine;

public class LocalVariableBaseScript<T> : MonoBehaviour
{
    [SerializeField]
    public string id;
    [SerializeField]
    public T variable;
    [SerializeField]
    public string guid = Guid.NewGuid().ToString();
}
