/*
 * Plays this object's AudioSource on each collision, with volume scaled by impulse strength.
 */
using UnityEngine;

public class RigidbodySoundScript : MonoBehaviour
{
    private AudioSource audioSource;

    [SerializeField] private float volumeMagnitude = 10;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log(gameObject.name + ":" + collision.impulse.magnitude.ToString() + " / " + collision.gameObject.name);

        // Impulse is clamped to 0.008–1 and then scaled; with volumeMagnitude 10, an impulse of
        // 0.05 gives volume 0.5 and anything from 0.1 up is full volume.
        float _magnitude = Mathf.Clamp(collision.impulse.magnitude, 0.008f, 1);
        audioSource.volume = Mathf.Clamp01(_magnitude * volumeMagnitude);

        audioSource.Play();

    }
}
