/*
 * ScriptableObject asset that holds a single serialized command reference.
 */
using UnityEngine;

namespace MyCommands
{
    public class CommandInspector : ScriptableObject
    {
        [SerializeField]
        public MyCommandBase activeCommand;

    }


}
