/*
 * Sub-command that sets a Cinemachine virtual camera's Priority when run, so that the
 * highest-priority active camera becomes live; with no camera assigned it does nothing. Its editor
 * name is VirtualCamera, and its description is the camera's name.
 */
using UnityEngine;
using System.Collections;
using Cinemachine;

namespace MyCommands
{
    [System.Serializable]
    public class SubVirtualCamera : SubCommand
    {
        [Header("[VirtualCamera]")]
        [SerializeField] private CinemachineVirtualCamera virtualCamera;
        [SerializeField] private int priority;

        public override Color color { get { return Color.blue; } }

        public override IEnumerator Action(GameObject target)
        {
            if (virtualCamera != null)
                virtualCamera.Priority = priority;
            yield return true;
        }

        protected override string getName()
        {
            nameString = nameof(SubVirtualCamera).Replace("Sub", "");
            return base.getName();
        }

        public override string getDescription()
        {
            descriptionString =virtualCamera!=null ? virtualCamera.name : "";

            return base.getDescription();
        }
    }



}
