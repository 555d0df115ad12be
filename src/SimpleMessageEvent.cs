/*
 * Subclasses GameEvent, declaring only Start and Update, both with empty bodies.
 */
using UnityEngine;

public class SimpleMessageEvent : GameEvent
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
