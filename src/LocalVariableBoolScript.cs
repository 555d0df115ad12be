/*
 * Local variable component that holds a bool value.
 */
using UnityEngine;

public class LocalVariableBoolScript : LocalVariableBaseScript<bool>
{
}
