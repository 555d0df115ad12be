/*
 * getPoint returns this object's own transform, and setAddObject switches a list of extra objects
 * together; AppearPointsController turns them all off before turning on those of the chosen point.
 */
using UnityEngine;

/**
 * NPCの位置を定義する
 * NPC側でコントロールする
 */
public class AppearPointsScript : MonoBehaviour
{
    public string pointName;
    [SerializeField]
    private GameObject[] addObjedts;

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        Gizmos.DrawSphere(transform.position, 0.3f);
    }

    public virtual Transform getPoint()
    {
        return transform;
    }

    public virtual void setAddObject(bool _b)
    {
        foreach (GameObject g in addObjedts)
        {
            g.SetActive(_b);
        }
    }
}
