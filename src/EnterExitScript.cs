/*
 * Trigger zone that reacts to objects tagged as the player: entering fires an event and registers
 * the zone with the InteractionController, while leaving or disabling unregisters it and fires the
 * exit event. When the controller picks this zone on a key press it calls raise, which can end the
 * stay, can block later entries and then fires the key event.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class EnterExitScript : MonoBehaviour
{
    [Header("Events")]
    public UnityEvent enterEvent;
    public UnityEvent exitEvent;
    public UnityEvent enterKeyEvent;

    [Header("Setting")]
    public bool vaild = true;
    public bool keyWithExit;
    public bool oneTime;
    public bool notify;

    /// <summary>
    /// Tracks whether the player is inside, so exit unregisters and fires only once per entry.
    /// </summary>
    private bool enter;

    [Header("Interact")]
    public InteractUIScriptableObject interactUISO;

    protected InteractUIScript interactUIScript;

    private const string playerTag = "Player";

    protected virtual void Start()
    {
        interactUIScript = FindFirstObjectByType<InteractUIScript>(FindObjectsInactive.Include);
    }

    protected virtual void OnTriggerEnter(Collider collision)
    {
        if (!vaild)
        {
            return;
        }

        if (collision.gameObject.CompareTag(playerTag))
        {
            enter = true;

            enterEvent.Invoke();

            InteractionController.Instance?.addTarget(this);
        }
    }

    protected virtual void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.CompareTag(playerTag))
        {
            exit();
        }
    }

    protected void exit()
    {
        if (enter)
        {
            enter = false;

            if (InteractionController.Instance != null)
            {
                InteractionController.Instance.removeTarget(this);

            }
            exitEvent.Invoke();
        }
    }

    public virtual void raise()
    {
        if (keyWithExit)
        {
            exit();
        }

        // With oneTime set, later entries are ignored, but exit still runs because it checks enter
        // rather than vaild.
        if (oneTime == true)
        {
            vaild = false;
        }
        enterKeyEvent.Invoke();
    }

    protected void OnDisable()
    {
        exit();
    }

    public void vaildEnterExit(bool _vaild)
    {
        vaild = _vaild;
        // Deactivating the object also triggers OnDisable, which runs exit.
        this.gameObject.SetActive(_vaild);
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.5f, 0.5f, 0.0f, 1.0f);

        Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
