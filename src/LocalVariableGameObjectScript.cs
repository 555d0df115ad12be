/*
 * Local variable component that holds a GameObject reference.
 */
using UnityEngine;

public class LocalVariableGameObjectScript : LocalVariableBaseScript<GameObject>
{
}
