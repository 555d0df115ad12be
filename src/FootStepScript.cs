/*
 * Plays footstep sounds, particles and decal moves for animation-driven left and right steps. Each
 * step casts a ray two units down from the foot bone; the hit collider selects a ground entry by
 * its tag or, when it is the active terrain, by the strongest splat layer under this object, and
 * PlayFootstepSE plays a random clip from that entry. Awake builds the tag map and finds the bones
 * by name, so it must run before any step event.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FootStepScript : MonoBehaviour
{
    /// <summary>
    /// One ground type: the collider tag that selects it, the clips picked at random per step and
    /// an optional particle moved to the hit point.
    /// </summary>
    [Serializable]
    public class AudioClips
    {
        public string groundTypeTag;
        public AudioClip[] audioClips;
        public ParticleSystem footParticle;
    }

    public enum FootType
    {
        LEFT,
        RIGHT,
    }

    [SerializeField] private List<AudioClips> listAudioClips = new List<AudioClips>();
    /// <summary>
    /// Indexed by terrain layer order; each entry is a tag that must also appear in listAudioClips,
    /// or the dictionary lookup in PlayFootstepSE throws.
    /// </summary>
    [SerializeField] private string[] terrainLayerToTag;

    [Header("Target")]
    [SerializeField] private GameObject targetGameObject;
    [SerializeField] private string leftFootBoneName;   // 左足の骨の名前
    [SerializeField] private Transform leftFootTransform;
    [SerializeField] private string rightFootBoneName;  // 右足の骨の名前
    [SerializeField] private Transform rightFootTransform;

    [Header("Option")]
    [SerializeField] private bool randomizePitch = true;
    [SerializeField] private float minPitchRange = .9f;
    [SerializeField] private float maxPitchRange = 1;
    [SerializeField] private ParticleSystem footParticle;
    [SerializeField] private GameObject decalObjectLeft;
    [SerializeField] private GameObject decalObjectRight;

    private List<string> tagList = new List<string>();
    private Dictionary<string, int> tagToIndex = new Dictionary<string, int>();
    /// <summary>
    /// Index into listAudioClips of the last detected ground; EnterTrigger leaves it unchanged when
    /// the hit is neither a mapped tag nor the terrain.
    /// </summary>
    private int groundIndex;

    private int counter;

    protected AudioSource source;

    private Vector3 position;
    private Vector3 terrainPosition;
    private Terrain t;
    private TerrainData tData;

    [Header("Pan")]
    /// <summary>
    /// 足跡再生時にパンを切り返すかどうか
    /// </summary>
    public bool panChange;
    /// <summary>
    /// 最後にパンを切り返したかどうか
    /// </summary>
    private bool panFlag;
    /// <summary>
    /// 切り替えるパンの値
    /// </summary>
    public float panChangeValue = 0.1f;

    void Awake()
    {
        source = GetComponents<AudioSource>()[0];
        for (int i = 0; i < listAudioClips.Count(); ++i)
        {
            // Add throws on a repeated key, so each groundTypeTag must be unique.
            tagToIndex.Add(listAudioClips[i].groundTypeTag, i);
        }

        leftFootTransform = BoneSearchScript.searchBone(targetGameObject, leftFootBoneName);
        rightFootTransform = BoneSearchScript.searchBone(targetGameObject, rightFootBoneName);
    }

    void Start()
    {
        t = Terrain.activeTerrain;
    }

    /// <summary>
    /// 左足の足音
    /// </summary>
    public void leftFootStep()
    {
        footStep(leftFootTransform, FootType.LEFT);
    }

    /// <summary>
    /// 右足の足音
    /// </summary>
    public void rightFootStep()
    {
        footStep(rightFootTransform, FootType.RIGHT);
    }

    /// <summary>
    /// 足音を鳴らす
    /// </summary>
    /// <param name="_transform"></param>
    /// <param name="_footType"></param>
    protected void footStep(Transform _transform, FootType _footType)
    {
        if (_transform == null)
        {
            return;
        }

        if (Physics.Raycast(_transform.position, Vector3.down, out RaycastHit hit, 2f))
        {
            EnterTrigger(hit.collider);
            PlayFootstepSE(hit.point);

            if (_footType == FootType.LEFT)
            {
                footDecal(hit.point, decalObjectLeft);
            }
            else
            {
                footDecal(hit.point, decalObjectRight);
            }
        }
    }

    protected void footDecal(Vector3 _position, GameObject _object)
    {
        if (_object != null)
        {
            _object.transform.position = _position;

            // Only the yaw follows this object's facing; the decal keeps its own pitch and roll.
            _object.transform.eulerAngles =
                new Vector3(_object.transform.eulerAngles.x, transform.eulerAngles.y, _object.transform.eulerAngles.z);
        }
    }

    /// <summary>
    /// 地面が対応したタグをMAPしているかどうか
    /// </summary>
    /// <param name="other"></param>
    public void EnterTrigger(Collider other)
    {
        if (tagToIndex.ContainsKey(other.gameObject.tag))
        {
            tagList.Add(other.gameObject.tag);
            groundIndex = tagToIndex[other.gameObject.tag];
            // Clearing terrain data makes PlayFootstepSE use the tagged index instead of sampling
            // the splat map.
            tData = null;
        }
        else
        {
            if (t == null)
            {
                return;
            }

            // The terrain is matched by instance identity rather than tag; its data and origin are
            // cached for sampling.
            if (other.gameObject.GetInstanceID() == t.gameObject.GetInstanceID())
            {
                tData = t.terrainData;
                terrainPosition = t.transform.position;
            }
        }
    }

    /// <summary>
    /// 実際に音を鳴らす処理
    /// </summary>
    /// <param name="_hitPoint"></param>
    public void PlayFootstepSE(Vector3 _hitPoint)
    {
        if (tData != null)
        {
            // Samples at this object's position, not the hit point, converted to terrain-local
            // space.
            position = transform.position - terrainPosition;

            // Maps local position to alphamap cells: e.g. a 1000-unit terrain with a 512-wide
            // alphamap and x of 250 gives cell 128.
            int mapX = (int)(tData.alphamapWidth * position.x / tData.size.x);
            int mapZ = (int)(tData.alphamapHeight * position.z / tData.size.z);

            var splatmapData = tData.GetAlphamaps(mapX, mapZ, 1, 1);

            // GetAlphamaps returns a [1,1,layers] array; flattening it gives one weight per
            // terrain layer, in the same order as terrainLayerToTag.
            float[] floatArrayValue = splatmapData.Cast<float>().ToArray();
            var maxValue = floatArrayValue.Max();
            var maxIndex = Array.IndexOf(floatArrayValue, maxValue);

            groundIndex = tagToIndex[terrainLayerToTag[maxIndex]];

            playAudio(groundIndex);

            //影響度が一番高い値が0.7以下なら2番目に高い値のSEも流す
            if (maxValue <= 0.7f)
            {
                // Finds the largest weight strictly below the max; with weights 0.5, 0.3, 0.2 this
                // is index 1. If every other weight is zero or ties the max, maxIndex stays on the
                // dominant layer and no second sound plays.
                float secondValue = 0;
                for (int i = 0; i < floatArrayValue.Length; ++i)
                {
                    if (floatArrayValue[i] > secondValue && floatArrayValue[i] < maxValue)
                    {
                        secondValue = floatArrayValue[i];
                        maxIndex = i;
                    }
                }

                int subGroundIndex = tagToIndex[terrainLayerToTag[maxIndex]];
                if (groundIndex != subGroundIndex)
                {
                    // Skips the second layer when its entry holds the same clip array object as
                    // the first.
                    if (!checkSameAudio(groundIndex, subGroundIndex))
                    {
                        playAudio(subGroundIndex);
                    }
                }

            }



        }
        else
        {
            playAudio(groundIndex);
        }

        if (listAudioClips[groundIndex].footParticle != null)
        {
            listAudioClips[groundIndex].footParticle.transform.position = _hitPoint;

            //再生中なら停止し、再度再生する
            if (listAudioClips[groundIndex].footParticle.isPlaying)
            {
                listAudioClips[groundIndex].footParticle.Stop();
                listAudioClips[groundIndex].footParticle.Play();
            }
            else
            {
                listAudioClips[groundIndex].footParticle.Play();
            }
        }
    }

    /// <summary>
    /// 別の地面のSEが、現在再生している音と同じかどうかを判定する
    /// </summary>
    /// <param name="_gi1">今流しているGroundIndex</param>
    /// <param name="_gi2">流そうとしているGroundIndex</param>
    /// <returns></returns>
    protected bool checkSameAudio(int _gi1, int _gi2)
    {
        // Array == compares references, so this is true only for the same array object, not for
        // equal contents.
        return (listAudioClips[_gi1].audioClips == listAudioClips[_gi2].audioClips);
    }

    protected void playAudio(int _groundIndex)
    {
        AudioClip[] clips = listAudioClips[_groundIndex].audioClips;
        if (randomizePitch)
        {
            source.pitch = UnityEngine.Random.Range(minPitchRange, maxPitchRange);
        }

        // Alternates pan on each played clip, +value first, then -value; a blended terrain step
        // that plays two clips flips it twice.
        if (panChange)
        {
            if (panFlag == true)
            {
                panFlag = false;
                source.panStereo = -panChangeValue;
            }
            else
            {
                panFlag = true;
                source.panStereo = panChangeValue;
            }
        }
        // The int overload of Random.Range excludes the upper bound, so every index is reachable;
        // the clip array must be non-empty.
        source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }
}
