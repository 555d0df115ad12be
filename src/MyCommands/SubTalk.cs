/*
 * A talk step in a command's sub-command list. It shows a line of dialogue for a character, can
 * change that character's face and start lip-sync, and then waits. The text comes from the CSV
 * importer when the importer returns a non-empty value for this step's guid; otherwise it comes
 * from talk. The wait is either for a click or Space, with Tab ending it after a short delay, or
 * for timeOut seconds.
 */
using UnityEngine;
using System.Collections;
using static UnityEngine.GraphicsBuffer;

namespace MyCommands
{
    [System.Serializable]
    public class SubTalk : SubCommand
    {
        [Header("[Talk]"), Multiline(3)]

        [Header("[Character]")]
        public CharacterBaseScriptableObject characterSO;

        [Header("[Face]")]
        public bool changeFace = false;
        public enum FaceType
        {
            Face3D,
            Face2D
        }

        public FaceType faceType = FaceType.Face3D;
        public FaceControlScriptableObject selectFaceType;
        public Sprite selectFaceImage;

        public override Color color { get { return Color.yellow; } }

        public override IEnumerator Action(GameObject target)
        {
            string message = talk;
            //Csv確認
            if (CSVImporter.Instance != null)
            {
                // An empty result keeps talk; any other result, fetched again by the same call,
                // replaces it.
                message = CSVImporter.Instance.getValue(guid, 0, talk) == "" ? message : CSVImporter.Instance.getValue(guid, 0, talk);
            }
            TalkUIScript.Instance.setText(message, characterSO, selectFaceImage);

            //顔の設定
            FaceScript faceScript = searchCharacterFace(characterSO);
            if (faceScript != null)
            {
                // The face changes only when a face asset is chosen; lip-sync starts whenever
                // lipSync is set and a face was found.
                if (selectFaceType != null) faceScript.changeFace(selectFaceType);
                if (lipSync) faceScript.startChangeMouth();
            }

            // The input loop starts one frame later, so a press in the frame in which this line
            // appeared is not counted.
            yield return null;

            if (waitKey)
            {
                while (!Input.GetMouseButtonDown(0) && !Input.GetKeyDown(KeyCode.Space))
                {
                    yield return null;
                    // waitTime adds up while waiting. With tabWait 0.1, holding Tab ends the line
                    // once 0.1 s have passed, and waitTime is reset to 0 afterwards for the next
                    // run.
                    waitTime += Time.deltaTime;

                    // Tabキーの判定
                    if (waitTime >= tabWait && Input.GetKey(KeyCode.Tab))
                    {
                        break;
                    }
                }
                // One more frame passes after the press, so the next step does not see the same
                // press.
                yield return null;
            }
            else
            {
                for (float time = 0; time < timeOut; time += Time.deltaTime)
                {
                    yield return null;
                }

            }
            waitTime = 0;

            if (faceScript!=null && lipSync) faceScript.endChangeMouth();
            yield return true;
        }

        protected override string getName()
        {
            nameString = nameof(SubTalk).Replace("Sub", "");
            return base.getName();
        }

        public override string getDescription()
        {
            // Example: a character named "A" with talk "Hi" gives "A/Hi"; a face asset appends " /
            // " and its description.
            descriptionString =
                    (characterSO != null ? characterSO.characterName + "/" :"")
                    + talk;
            if (selectFaceType != null)
            {
                descriptionString += " / " + selectFaceType.description;
            }

            return base.getDescription();
        }

        public bool lipSync = true;

        [Multiline(2)]
        public string talk = "";
        /// <summary>
        /// A fresh guid is made when the object is constructed. It is the key used by the CSV
        /// importer lookup and written by the talk CSV export.
        /// </summary>
        public string guid = System.Guid.NewGuid().ToString();

        [Header("[Setting]"), SerializeField] public bool waitKey = true;
        [SerializeField] protected float timeOut = 2;
        protected float tabWait = 0.1f;
        protected float waitTime = 0;

        public LocalVariableGameObjectScript searchCharacterGameObject()
        {
            LocalVariableGameObjectScript[] localVariableGameObjectScripts = gameObject.GetComponents<LocalVariableGameObjectScript>();
            foreach(LocalVariableGameObjectScript localVariableGameObjectScript in localVariableGameObjectScripts)
            {
                if(localVariableGameObjectScript.id=="character") return localVariableGameObjectScript;
            }
            return null;
        }

        public FaceScript searchCharacterFace(CharacterBaseScriptableObject characterSO)
        {
            FaceScript characterFace = null;
            // Only active characters are searched. With several matches the last one found wins,
            // and the face is null if that character has none among its children.
            CharacterBaseScript[] characterBaseScripts = FindObjectsByType<CharacterBaseScript>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
            foreach (CharacterBaseScript characterBaseScript in characterBaseScripts)
            {
                if (characterSO == characterBaseScript.characterSO)
                {
                    characterFace = characterBaseScript.gameObject.GetComponentInChildren<FaceScript>();
                }
            }
            return characterFace;
        }
    }


}
