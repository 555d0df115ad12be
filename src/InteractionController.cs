/*
 * Singleton that holds the trigger zones the player currently stands in and fires the nearest one
 * on a key press. Zones add and remove themselves as the player enters and leaves; after each
 * change the shared prompt shows the most recently added zone's data, or fades out when the list
 * is empty. While invalid, additions are ignored and the list is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractionController : SingletonMonoBehaviour<InteractionController>
{
    public List<EnterExitScript> enterExitScripts;
    public KeyCode keyCode;

    private bool valid = true;

    /// <summary>
    /// Scratch state for execute's nearest search; both are reset at its end so each press starts
    /// fresh.
    /// </summary>
    private float distance = float.MaxValue;

    EnterExitScript nearScript = null;

    private InteractUIScript interactUIScript;

    private void Start()
    {
        interactUIScript = FindFirstObjectByType<InteractUIScript>(FindObjectsInactive.Include);
    }

    public void addTarget(EnterExitScript _target)
    {
        if (!valid)
        {
            return;
        }

        enterExitScripts.Add(_target);

        interactUI(true, _target.interactUISO);
    }

    public void removeAll()
    {
        enterExitScripts.Clear();
        interactUI();

    }

    public void setValid(bool b)
    {
        valid = b;

        if (!valid)
        {
            removeAll();
        }
    }

    public void removeTarget(EnterExitScript _target)
    {
        if (!enterExitScripts.Remove(_target))
        {
            Debug.LogWarning("InteractionController Remove Error");
        }

        interactUI();
    }

    public void interactUI()
    {
        if (enterExitScripts.Count == 0)
        {
            interactUI(false);
        }
        else
        {
            // The newest entry wins; e.g. entering A then B shows B's prompt, and leaving B shows
            // A's again.
            interactUI(true, enterExitScripts[enterExitScripts.Count - 1].interactUISO);
        }

    }

    private void Update()
    {
        if (enterExitScripts.Count == 0)
        {
            return;
        }

        if (Input.GetKeyDown(keyCode))
        {
            execute();
        }
    }

    public void execute()
    {
        foreach (EnterExitScript _script in enterExitScripts)
        {
            float _distance = Vector3.Distance(_script.transform.position, transform.position);

            // Strict less-than keeps the earlier zone when two are equally far.
            if (_distance < distance)
            {
                distance = _distance;
                nearScript = _script;
            }
        }

        if (nearScript != null)
        {
            nearScript.raise();
        }

        distance = float.MaxValue;
        nearScript = null;
    }

    protected virtual void interactUI(bool _enable, InteractUIScriptableObject interactUISO = null)
    {
        if (interactUIScript == null)
        {
            return;
        }

        // A zone without prompt data hides the prompt rather than showing stale content.
        if (_enable && interactUISO != null)
        {
            interactUIScript.set(interactUISO);
            interactUIScript.fade(true);
        }
        else
        {
            interactUIScript.fade(false);
        }
    }
}
