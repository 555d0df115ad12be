/*
 * Menu command: it fills the shared MenuUIScript with one button per item, shows it, waits each
 * frame until a button calls setNext, hides it, and lets the chain continue with the chosen item's
 * nextCommand. With no items it completes at once and shows nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MyCommands
{
    public class MyMenu : MyCommandBase
    {
        public override Color color
        {
            get { return Color.green; }
        }

        /// <summary>
        /// Reset at the start of each run, set by the button callback, and polled by Action.
        /// </summary>
        protected bool select;
        [SerializeField]
        public MenuItem[] menuItems;


        [System.Serializable]
        public class MenuItem
        {
            public string menuName;
            public string description;
            public MyCommandBase nextCommand;
        }

        protected override IEnumerator Action(GameObject target)
        {
            select = false;
            if (menuItems.Length == 0)
            {
                yield return true;
                yield break;
            }
            SingletonMonoBehaviour<MenuUIScript>.Instance.resetButton();

            for (int i = 0; i < menuItems.Length; i++)
            {
                // Copying i gives each callback its own index; capturing i directly would pass
                // menuItems.Length to every button once the loop has ended.
                int j = i;
                SingletonMonoBehaviour<MenuUIScript>.Instance.setMenu(() => setNext(j), j, menuItems[j].menuName);
            }


            yield return SingletonMonoBehaviour<MenuUIScript>.Instance.showUI();

            while (!select)
            {
                yield return null;
            }
            yield return SingletonMonoBehaviour<MenuUIScript>.Instance.hideUI();

            yield return true;

        }

        public virtual void setNext(int _num)
        {
            Debug.Log("menu:" + _num);
            select = true;
            // Overwrites this command's successor, so the chain resumes with the chosen item's
            // command; an item with no target ends the chain.
            nextCommand = menuItems[_num].nextCommand;
        }

        public virtual void setMenuItemNext(int _num, MyCommandBase mcb)
        {
            Debug.Log("MenuItemNext:" + _num);
            // The wiring helpers change only the item's link; the successor itself is chosen when
            // a button is selected.
            menuItems[_num].nextCommand = mcb;
        }
        public virtual void clearMenuItemNext(int _num)
        {
            menuItems[_num].nextCommand = null;
        }


        public override string customDescription()
        {
            string num = "0";
            if (menuItems != null)
            {
                num = menuItems.Length.ToString();
            }
            return ("Num:" + num);
        }

        protected override string title()
        {
            return ("Menu");
        }
    }
}
