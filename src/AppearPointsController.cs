/*
 * Places characters at stage positions chosen by condition. Each valid AppearPoints entry holds
 * candidate bases in priority order. setPosition first turns off the extra objects of every base,
 * then takes the first base with no event condition or whose event check passes. That base either
 * hides the entry's instance, if it has no point, or parents the instance under the point's
 * transform, creating it from targetObject on first use. It then hands the base's emote and cloth
 * type to the character and turns that point's extra objects on. If no base matches, the instance
 * is hidden.
 */
using UnityEngine;

/**
 * キャラクターの出現位置クラス
 * ステージで一つつける
 */
public class AppearPointsController : MonoBehaviour
{
    [SerializeField]
    protected AppearPoints[] apperPoints;

    /*
     * 指示したものが出現する位置を格納する
     */
   [System.Serializable]
    public class AppearPoints
    {
        public string description;
        public GameObject targetObject;
        /// <summary>
        /// Instance living in the scene; when empty, setPosition creates it from targetObject under
        /// the first chosen point and keeps it here for later calls.
        /// </summary>
        public GameObject instanceObject;
        [HideInInspector]
        public Animator animator;
        [HideInInspector]
        public AnimatorOverrideController overrideController;
        /// <summary>
        /// Point the instance was last parented to; setPosition compares it with the new point to
        /// skip re-parenting, and sets it to null when a base with no point hides the instance.
        /// </summary>
        [HideInInspector]
        public Transform preTransform;
        /// <summary>
        /// Candidates in priority order: the first whose condition passes decides where, or
        /// whether, the instance appears.
        /// </summary>
        public AppearPointBase[] apperPointBases;

        /// <summary>
        /// Entries set to false are skipped by setPosition, and their instance is left as it is.
        /// </summary>
        public bool valid = true;

        private AppearPoints()
        {
            valid = true;
        }
    }

    //よく使うセット
    [System.Serializable]
    public class EventSet
    {
        public EventScriptableObject eso;
        public EventScriptableObject.StateType stateType;
    }

    [System.Serializable]
    public class AppearPointBase
    {
        public string description;
        //For different characters
        public AppearPointsScript apperPoint;
        /*
         * 曜日
         */
        public bool weekFlag = false;
        //全体イベント
        public bool eventFlag = false;
        public EventScriptableObject eso;
        public EventScriptableObject.StateType stateType;
        //時間イベント
        public bool timeFlag = false;
        public GlobalVariableIntScriptableObject timeGV;    //timeだけ明示的に分けとく
        public int timeValue;
        /*
         * StandAnimeState
         */
        public string stso;
        public string type;
        public AnimationClip emote;
        
        public IKControl lookTarget;
        public bool lookCamera;

        /// <summary>
        /// Passes when no eso is set, or when eso's current stateType equals the stateType stored
        /// here; with eso in one state and stateType set to another, it fails.
        /// </summary>
        public bool eventCheck()
        {
            bool result = true;
            if (eso != null)
            {
                if (eso.stateType != stateType)
                {
                    result = false;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Places every character once when the stage starts; setPosition is public and can be called
    /// again to re-check the conditions.
    /// </summary>
    void Start() 
    {
        setPosition();
    }

    public void setPosition()
    {
        Debug.Log("reset position");

        /*
         * AppearPointBaseは複数キャラセット可能
         * アイテム的に分けるのもあり、利用状況から+追加した感じ
        */
        foreach (AppearPoints apps in apperPoints)
        {
            if (apps.valid)
            {
                bool appeared = false;
                // Extra objects of all bases go off first, so only those of the base chosen below
                // end up active.
                foreach (AppearPointBase apob in apps.apperPointBases)
                {
                    if (apob.apperPoint != null)
                    {
                        apob.apperPoint.setAddObject(false);
                    }
                }
                foreach (AppearPointBase apob in apps.apperPointBases)
                {
                    if (!appeared)
                    {
                        /*
                         * 条件式 eventFlag==false,(event check==true)
                         * eventがなければ（AND条件なしならば）無条件で起動、そうでなければ条件を満たしていたら起動
                        */
                        if (!apob.eventFlag || apob.eventCheck())	//event flag is only check flag
                        {
                            // A chosen base with no point hides the instance instead of placing
                            // it, and still ends the search.
                            appeared = true;
                            //apoint引数がnullならインスタンスを非表示にする
                            if (apob.apperPoint == null)
                            {
                                if (apps.instanceObject != null)
                                {
                                    apps.instanceObject.SetActive(false);
                                    apps.preTransform = null;
                                }
                            }
                            else
                            {
                                Transform point = apob.apperPoint.getPoint();

                                if (apps.instanceObject != null)
                                {
                                    // Re-parenting and zeroing the local position and rotation
                                    // happen only when the point changed; on the same point the
                                    // instance keeps its local pose and is only re-activated if
                                    // hidden.
                                    if (apps.preTransform != point)
                                    {
                                        apps.instanceObject.SetActive(true);
                                        apps.instanceObject.transform.SetParent(point);
                                        apps.instanceObject.transform.localPosition = Vector3.zero;
                                        apps.instanceObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                                    }
                                    else if (!apps.instanceObject.activeSelf)
                                    {
                                        apps.instanceObject.SetActive(true);
                                    }
                                }
                                else
                                {
                                    // With no instance yet, the prefab is instantiated under the
                                    // point and kept for later calls.
                                    apps.instanceObject = Instantiate(apps.targetObject, point);
                                }
                                // Emote and cloth type reach the character only when the instance
                                // carries a CharacterBaseScript.
                                CharacterBaseScript script = apps.instanceObject.GetComponent<CharacterBaseScript>();
                                if (script != null)
                                {
                                    script.setEmote(apob.emote);
                                    script.setCloth(apob.type);
                                }
                                apps.preTransform = point;

                                apob.apperPoint.setAddObject(true);
                            }
							// Only the first matching base is used.
							break;
                        }
                    }
                }
                // No base matched, so any instance is hidden while preTransform keeps its old
                // value.
                if (!appeared)
                {
                    if (apps.instanceObject != null)
                    {
                        apps.instanceObject.SetActive(false);
                    }
                }
            }
        }
    }
}
