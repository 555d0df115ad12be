/*
 * Runs chains of commands one at a time through a single shared executer, which is found in the
 * scene or created as a persistent object on first use. ExecuteCommand starts a chain from a given
 * command. ExecuteTalkCommand finds the talk command whose message matches, copies the start and
 * end events from that object's controller, and starts its chain. Action raises the start events,
 * runs each command's Execute in turn by following nextCommand, raises the end events, clears
 * runtime and then starts the next queued talk message. While runtime is set, talk requests are
 * queued and plain command requests are dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace MyCommands
{

    public class MyCommandExecuter : MyCommandBase
    {
        /// <summary>
        /// Cached by Instance; Unity's overloaded null check also treats a destroyed executer as
        /// missing, which triggers a new lookup.
        /// </summary>
        private static MyCommandExecuter instance;
        protected UnityEvent startAction;
        protected UnityEvent endAction;
        [SerializeField] private GameEvent[] startGameEvents;
        [SerializeField] private GameEvent[] endGameEvents;

        protected bool breakAction = false;


        private Coroutine coroutine;
        private string debugString;
        public static MyCommandExecuter Instance
        {
            get
            {
                if (instance == null)
                {
                    // Inactive objects are included, so a disabled executer already in the scene
                    // is reused rather than duplicated.
                    instance = FindFirstObjectByType<MyCommandExecuter>(FindObjectsInactive.Include);
                    if (instance == null)
                    {
                        create();
                    }
                }
                return instance;
            }
        }

        protected static void create()
        {
            GameObject obj = new GameObject(nameof(MyCommandExecuter));
            // The created object persists across scene loads, so the cached instance stays valid
            // after a scene change.
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<MyCommandExecuter>();
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        /// <param name="_nextCommand">初めに実行するコマンド</param>
        public void ExecuteCommand(MyCommandBase _nextCommand)
        {
            // Refused while a chain runs.
            if (runtime) return;
            // Clears events left over from a previous talk chain so that they do not fire for this
            // plain chain.
            clearEvents();
            nextCommand = _nextCommand;
            StartCoroutine(Execute(gameObject));
        }

        private void clearEvents()
        {
            startAction = null;
            endAction = null;
            startGameEvents = new GameEvent[0];
            endGameEvents = new GameEvent[0];
        }

        /// <summary>
        /// この関数を使用する場合、文章単位でコマンドを見る
        /// </summary>
        /// <param name="_message"></param>
        public Coroutine ExecuteTalkCommand(string _message,bool _messageAction=true, GameObject _targetObject = null, bool _targetChildlen = false)
        {

            Debug.Log("Useing Executer:" + _message);

            if (runtime)
            {
                Debug.LogWarning("Now Useing Executer:" + _message);
                // Both lists grow together. The request is replayed by checkWaitList after the
                // current chain ends, and null is returned for now.
                waitMessageList.Add(_message);
                waitGameObjectList.Add(_targetObject);
                return null;
            }

            clearEvents();

            //メッセージから探す
            MyTalkCommands[] myTalkCommands;
            // With no target the whole scene is searched, inactive objects included; with a
            // target, only that object is searched, or that object and its children when
            // _targetChildlen is true.
            if (_targetObject == null) myTalkCommands = FindObjectsByType<MyTalkCommands>(FindObjectsInactive.Include, FindObjectsSortMode.None);
            else if (_targetChildlen) myTalkCommands = _targetObject.GetComponentsInChildren<MyTalkCommands>();
            else myTalkCommands = _targetObject.GetComponents<MyTalkCommands>();

            foreach (MyTalkCommands myTalkCommand in myTalkCommands)
            {
                // The first match in the found order starts the chain; later matches are ignored.
                if (myTalkCommand.message == _message)
                {
                    debugString = _message;
                    if (_messageAction)
                    {
                        // If the object has no controller, the events stay cleared and the chain
                        // runs without start or end events.
                        MyCommandController myCommandController = myTalkCommand.gameObject.GetComponent<MyCommandController>();
                        if (myCommandController != null)
                        {
                            startAction = myCommandController.startEvent;
                            endAction = myCommandController.endEvent;
                            startGameEvents = myCommandController.startGameEvents;
                            endGameEvents = myCommandController.endGameEvents;

                        }

                        Debug.Log("Exe:" + startAction  + "/" + endAction  );
                    }
                    nextCommand = myTalkCommand;

                    // The returned coroutine lets callers yield until the whole chain, including
                    // its end events, has finished.
                    coroutine = StartCoroutine(Execute(gameObject));
                    return coroutine;
                }
            }
            Debug.LogWarning("TalkExecuter:not found TalkCommand:" + _message);

            return null;
        }


        /// <summary>
        /// Action clears runtime itself before it starts a queued chain, so unlike the base this
        /// leaves runtime to Action.
        /// </summary>
        public override IEnumerator Execute(GameObject target)
        {
            runtime = true;
            yield return StartCoroutine(Action(target));
        }

        List<string> waitMessageList = new List<string>();
        List<GameObject> waitGameObjectList=new List<GameObject>();
        protected override IEnumerator Action(GameObject target)
        {
            if (startAction != null) startAction.Invoke();
            GameEvent.GameEventsRaiser(startGameEvents);
            MyCommandBase nextCommandBase = nextCommand;
            while (nextCommandBase != null)
            {
                yield return StartCoroutine(nextCommandBase.Execute(target));
                // The link is read only after the command finishes, so a command that sets its own
                // nextCommand while running, such as a selection, decides which branch follows.
                nextCommandBase = nextCommandBase.nextCommand;
            }
            Debug.Log("!!end commands!!");


            if (endAction != null) endAction.Invoke();
            GameEvent.GameEventsRaiser(endGameEvents);
            // runtime is cleared before checkWaitList runs, because ExecuteTalkCommand would queue
            // the message again while runtime is still set.
            runtime = false;

            checkWaitList();

            yield return true;
        }

        /// <summary>
        /// FIFO, one started chain per finished chain. Both lists are added to and removed from
        /// together, so their indexes stay aligned.
        /// </summary>
        protected void checkWaitList()
        {
            while (waitMessageList.Count > 0)
            {
                // Each queued message is replayed with its stored target and messageAction true;
                // children are not searched.
                Coroutine _started = ExecuteTalkCommand(waitMessageList[0], true, waitGameObjectList[0]);
                waitMessageList.RemoveAt(0);
                waitGameObjectList.RemoveAt(0);
                // A message with no talk command is skipped for the next one.
                if (_started != null) break;
            }
        }


        private void Update()
        {
            if (runtime)
            {

            }
        }

        protected virtual bool dontDestroy { get { return false; } }

    }

}
