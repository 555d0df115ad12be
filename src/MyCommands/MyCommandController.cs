/*
 * Entry point of a command chain, started from its own nextCommand on Start, OnEnable or OnDisable
 * as executeType selects, on a key press, or through ExecuteCommand. A run raises the start
 * UnityEvent and GameEvents, executes each linked command in turn and waits for it, then raises
 * the end events. ExecuteCoroutine makes the same walk for callers that run this chain inline, and
 * stopCommands cuts a run short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MyCommands
{
    public class MyCommandController : MyCommandBase
    {
        [SerializeField]
        private KeyCode keyCode;

        [SerializeField]
        MyCommandController.OnExecuteType executeType;

        public enum OnExecuteType
        {
            None,
            OnStart,
            OnEnable,
            OnDisable
        }

        [Header("Start")]
        [SerializeField]
        public GameEvent[] startGameEvents;
        [SerializeField]
        public UnityEvent startEvent;

        [Header("END")]
        [SerializeField]
        public GameEvent[] endGameEvents;
        [SerializeField]
        public UnityEvent endEvent;


        void Start()
        {
            if (executeType == OnExecuteType.OnStart)
            {
                ExecuteCommand();
            }

        }

        void OnEnable()
        {
            if (executeType == OnExecuteType.OnEnable)
            {
                ExecuteCommand();
            }
        }

        void OnDisable()
        {
            if (executeType == OnExecuteType.OnDisable)
            {
                ExecuteCommand();
            }
        }

        public void ExecuteCommand()
        {

            // The runtime flag, set by Execute for the whole run, keeps a second key press or call
            // from starting an overlapping run.
            if (runtime == false)
            {
                StartCoroutine(Execute(gameObject));
            }
        }
        void Update()
        {
            if ((Input.GetKeyDown(keyCode)) && runtime == false)
            {
                Debug.Log("Key Execute");
                ExecuteCommand();

            }

        }

        protected override IEnumerator Action(GameObject target)
        {
            startProcess();

            // Walking a local copy leaves this controller's own nextCommand, the chain head,
            // unchanged; each step's successor is read only after that step finishes, so If and
            // Menu commands can redirect the walk.
            MyCommandBase _nextCommand = nextCommand;
            while (_nextCommand != null)
            {
                yield return StartCoroutine(_nextCommand.Execute(target));
                _nextCommand = _nextCommand.nextCommand;

            }
            Debug.Log("!! end commands !! / " + gameObject.name);
            endProcess();


            yield return true;
        }

        /// <summary>
        /// Unlike Execute this does not set runtime, so the key and ExecuteCommand guards do not
        /// see a run started this way.
        /// </summary>
        public IEnumerator ExecuteCoroutine(GameObject target)
        {
            startProcess();
            MyCommandBase _nextCommand = nextCommand;
            while (_nextCommand != null)
            {
                yield return StartCoroutine(_nextCommand.Execute(target));
                _nextCommand = _nextCommand.nextCommand;
                Debug.Log("!commands!" + (_nextCommand != null ? _nextCommand.name : "null"));


            }
            Debug.Log("!end commands!");

            endProcess();

            yield return true;
        }

        /// <summary>
        /// End events fire before the coroutines are stopped, so their listeners still run when the
        /// chain is cut short; StopAllCoroutines halts only coroutines started on this component.
        /// </summary>
        public void stopCommands()
        {
            endProcess();
            runtime = false;
            StopAllCoroutines();

        }



        protected void startProcess()
        {
            // Start listeners fire before the first chained command runs; null GameEvent slots are
            // skipped.
            startEvent.Invoke();
            foreach (var gameEvent in startGameEvents)
            {
                if (gameEvent != null)
                {
                    gameEvent.Raise();
                }
            }
        }

        protected void endProcess()
        {
            endEvent.Invoke();
            foreach (var gameEvent in endGameEvents)
            {
                if (gameEvent != null)
                {
                    gameEvent.Raise();
                }
            }
        }

    }
}
