/*
 * getPoint returns one of several transforms, picked at random on each call, or null when the list
 * is empty; Random.Range with int bounds excludes the upper one, so every index can come up.
 */
using UnityEngine;

/**
 * 複数から選択する
 */
public class AppearPointsRandomScript : AppearPointsScript
{
    [SerializeField]
    private Transform[] transforms;

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        Gizmos.DrawSphere(transform.position, 0.3f);
    }

    public override Transform getPoint()
    {
        Transform pt = null;
        if (transforms.Length != 0)
        {
            pt = transforms[Random.Range(0, transforms.Length)];
        }
        return pt;
    }
}
