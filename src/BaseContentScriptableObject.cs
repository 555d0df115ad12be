/*
 * Base asset offering empty virtual Reset, Save and Load hooks to override.
 */
using UnityEngine;

public class BaseContentScriptableObject : ScriptableObject
{
    public virtual void Reset()
    {

    }

    public virtual void Save()
    {

    }

    public virtual void Load()
    {

    }
}
