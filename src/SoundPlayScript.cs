/*
 * Plays a random clip from the first inspector entry whose tag matches the requested name through
 * AudioManager, at a target transform's position when one is set.
 */
using UnityEngine;

public class SoundPlayScript : MonoBehaviour
{
    [System.Serializable]
    protected class SoundPlayObject
    {
        public string tag;
        //SEは3つ目までの再生
        public AudioClip[] audioClip;
        public float volume = 1;
    }

    [SerializeField] SoundPlayObject[] soundPlayObjects;

    [SerializeField] Transform targetPosition;

    /// <summary>
    ///　音を再生
    /// </summary>
    /// <param name="tag">エディター上でアサインしたタグ</param>
    public void playSound(string tag)
    {
        // An unknown tag plays nothing.
        foreach (var soundPlay in soundPlayObjects)
        {
            if (tag == soundPlay.tag)
            {
                // A matching entry with no clips ends the search, so later entries with the same
                // tag are never tried.
                if (soundPlay.audioClip.Length == 0)
                {
                    return;
                }

                if (targetPosition != null)
                {
                    AudioManager.Instance.playSE(soundPlay.audioClip[UnityEngine.Random.Range(0, soundPlay.audioClip.Length)], targetPosition.position, .8f, soundPlay.volume, 1);
                }
                else
                {
                    AudioManager.Instance.playSE(soundPlay.audioClip[UnityEngine.Random.Range(0, soundPlay.audioClip.Length)], soundPlay.volume, 1);
                }
                break;
            }
        }
    }
}
