/*
 * Animates a character's face and mouth by swapping textures on two materials. The selected
 * FaceControlScriptableObject supplies the frame sets. Update counts down a randomised timer and
 * replays the face animation when it expires, while mouth animation is started and stopped by
 * outside calls. Each material has one coroutine, stopped before a new one starts, which plays the
 * frames forward and then back and can loop with occasional pauses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FaceScript : MonoBehaviour
{
    public string characterName;

    public string texParamString = "_MainTex";

    [Header("[FaceMaterial]")]

    [SerializeField]
    public List<FaceControlScriptableObject> faceControlScriptableObjects;

    [SerializeField]
    FaceControlScriptableObject nowFaceControlSO;

    public bool stop = false;

    // Face
    [Header("[Face]")]

    [SerializeField]
    protected Material materialFace;

    public float durationFace = 5;

    public float durationFaceTime = 0.05f;

    public float yuragiFace = 2;

    public bool loopFace;

    float countFace;

    Coroutine coroutineFace;

    // Mouth
    [Header("[Mouth]")]

    [SerializeField]
    protected Material materialMouth;

    public float durationMouth = 5;

    public float durationMouthTime = 0.025f;

    public float yuragiMouth = 2;
    public bool loopMouth;

    public float intervalTime = 2;
    public int intervalCount = 8;
    float countMouth;

    Coroutine coroutineMouth;

    // Start is called before the first frame update
    void Start()
    {
        resetCount();
    }

    // Update is called once per frame
    void Update()
    {
        face();
    }

    public void face()
    {


        countFace -= Time.deltaTime;

        // Below zero the timer restarts at durationFace plus a random offset within ±yuragiFace,
        // so with the defaults 5 and 2 the face replays every 3 to 7 seconds.
        if (countFace < 0)
        {
            countFace = durationFace + Random.Range(-yuragiFace, yuragiFace);
            startChangeFace();
        }

    }

    public void changeFace(FaceControlScriptableObject _faceControlSO)
    {

        if (_faceControlSO == null) { return; }

        // Selecting the entry already shown does nothing, so repeated calls don't restart the
        // animation; a new entry resets both timers and plays at once.
        if (nowFaceControlSO != _faceControlSO)
        {
            nowFaceControlSO = _faceControlSO;

            resetCount();

            startChangeFace();
            
        }
    }



    public void changeFace(string _faceTag)
    {
        // An empty tag falls back to "nomal"; the first entry with a matching tag wins, and with
        // no match the current face stays.
        if ( _faceTag == "")        {
            _faceTag = "nomal";
        }

        foreach (FaceControlScriptableObject faceControlScriptableObject in faceControlScriptableObjects) { 

            if (faceControlScriptableObject.faceTag == _faceTag)
            {
                nowFaceControlSO  = faceControlScriptableObject ;

                resetCount();

                startChangeFace();

                return;
            
            }
        }
    }

    public void resetCount()
    {

        countFace = durationFace + Random.Range(-yuragiFace, yuragiFace);
        countMouth = durationMouth + Random.Range(-yuragiMouth, yuragiMouth);

    }

    public void startChangeFace()
    {

        if ( nowFaceControlSO == null) {
            return;
        } 

        if (materialFace != null)
        {
            // The running face coroutine is stopped first so that two never write to the same
            // material.
            if (coroutineFace != null )
            {

                StopCoroutine(coroutineFace);
            }

            coroutineFace = StartCoroutine(changeTexture(materialFace, nowFaceControlSO.faceSO, durationFaceTime, coroutineFace,loopFace));
        }

    }


    public void startChangeMouth()
    {
        if (nowFaceControlSO == null) {
            return;
        }

        if (materialMouth != null)
        {
            Debug.Log("mouth_n");
            // The mouth keeps looping, with interval pauses, until endChangeMouth stops it.
            loopMouth = true;

            if (coroutineMouth != null)
            {
                StopCoroutine(coroutineMouth);
            }


            coroutineMouth = StartCoroutine(changeTexture(materialMouth, nowFaceControlSO.mouthSO,durationMouthTime, coroutineMouth, loopMouth, intervalTime , intervalCount));

        }

    }

    public void endChangeMouth()
    {

        if (coroutineMouth != null)
        {
            StopCoroutine(coroutineMouth);

        }
        if (materialMouth != null)
        {
            loopMouth = false;
            // After stopping, this shows the first mouth frame, when the set has any, as the
            // resting frame.
            if (nowFaceControlSO != null && nowFaceControlSO.mouthSO.textures.Length > 0)

            {
                setTexture(materialMouth, nowFaceControlSO.mouthSO.textures[0]);
            }

        }

    }

    /// <summary>
    /// Frames play forward and then back without repeating the last: with textures A, B, C it shows
    /// A, B, C, B, A, waiting _duration before each change, which makes four waits. _loop is a
    /// copy, so changing loopMouth later doesn't end a running loop.
    /// </summary>
    IEnumerator changeTexture(Material _material, FaceScriptableObject _faceSO , float _duration , Coroutine _coroutine , bool _loop , float _intervalTime = 0f , int _intervalCount = 0)
    {

        int count = 0;

        do
        {
            _material.SetTexture(texParamString, _faceSO.textures[0]);

            for (int i = 1;i < _faceSO.textures.Length; i++)
            {
                yield return new WaitForSeconds( _duration);
                setTexture(_material, _faceSO.textures[i]);
            }

            for (int i = _faceSO.textures.Length-2; i > -1; i--)
            {
                yield return new WaitForSeconds(_duration);
                setTexture(_material, _faceSO.textures[i]);
            }

            if ( _loop )
            {
                // Counts cycles and pauses for a random time between _intervalTime and
                // _intervalTime + 1 seconds once count exceeds _intervalCount. Count then restarts
                // at a whole number from -5 to 0, so with _intervalCount 8 the first pause follows
                // the ninth cycle and later pauses come after 9 to 14 cycles.
                count++;
                if (count > _intervalCount ) { 
                  
                    yield return new WaitForSeconds(Random.Range(_intervalTime, _intervalTime + 1));
                    count = Random.Range(-5, 1);
                }
            }
        } while (_loop);


        yield return true;
    } 
    

    protected void setTexture(Material _material , Texture _texture)
    {
        _material.SetTexture(texParamString , _texture);

    }


}
