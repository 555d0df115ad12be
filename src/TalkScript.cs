/*
 * Component holding left and right sprites and an array of TalkObject steps; its methods are
 * empty. Each TalkObject carries a TalkType tag, text, GameEvent, audio clip, stop flag and a
 * volume defaulting to 1.
 */
using UnityEngine;

public class TalkScript : MonoBehaviour
{
    public Sprite rightSprite;
    public Sprite leftSprite;

    public TalkObject[] talkObjects;


    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void StartTalk()
    {
    }
}

[System.Serializable]
public class TalkObject
{
    public enum TalkType
    {
        TA,
        EV,
        SE,
        BG,
    }

    public TalkType talkType = TalkType.TA;

    public FaceControlScriptableObject type;
    public string talk;
    public GameEvent gameEvent;
    public AudioClip audioClip;
    public bool stop;
    public float volume = 1;
}
