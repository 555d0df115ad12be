/*
 * Concrete subcommand with no members of its own, serving as the parent of the Sub-prefixed
 * commands.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityExtensions;

using MyCommands;
using GameSystem;
namespace MyCommands
{
    [Serializable]
    public class SubCommand : SubCommandBase
    {

    }
}
