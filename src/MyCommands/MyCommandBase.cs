/*
 * Base for every chain command: Execute brackets the overridable Action coroutine with the runtime
 * flag, and nextCommand links a command to its successor. Subclasses override Action for behaviour
 * and title, customDescription and color for display; the base Action just finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace MyCommands
{
    public class MyCommandBase : MonoBehaviour
    {
        [HideInInspector]
        public virtual Color color
        {
            get
            {
                return Color.gray;
            }
        }

        public string description;
        public string popUpDescription;
        /// <summary>
        /// Successor in the chain; callers read it after Execute completes, so an Action that
        /// rewrites it chooses the next step.
        /// </summary>
        public MyCommandBase nextCommand;

        [HideInInspector]
        public Rect rect = new Rect(100, 100, 100, 100);

        /// <summary>
        /// True only while Execute is waiting on Action; MyCommandController checks it to refuse a
        /// second start.
        /// </summary>
        public bool runtime;

        /// <summary>
        /// Display cache that some subclasses fill in customDescription; it stays null until one of
        /// them sets it.
        /// </summary>
        protected string customDescriptonString;



        public string titleDescription
        {
            get
            {
                return title();
            }

        }

        public virtual IEnumerator Execute(GameObject target)
        {
            runtime = true;
            yield return StartCoroutine(Action(target));
            runtime = false;

        }
        protected virtual IEnumerator Action(GameObject target)
        {
            yield return true;

        }

        protected virtual string title()
        {
            return ("BASE");

        }

        public virtual string customDescription()
        {
            return (customDescriptonString);
        }

        public virtual string getPopUpDescription()
        {
            return (popUpDescription);
        }

        public virtual void setNext(MyCommandBase myCommandBase)
        {
            this.nextCommand = myCommandBase;
        }

        public virtual void clearNext()
        {
            this.nextCommand = null;
        }
    }
}
