/*
 * A DynamicBone collider that treats the component as an infinite plane through the transformed
 * centre, with its normal along the chosen local axis. Particles that end up on the wrong side are
 * pushed back onto the plane.
 */
using UnityEngine;

//--------------------------------------------
//DynamicBoneColliderBase継承クラスの PlaneColliderの拡張
//--------------------------------------------
[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase {
	private void OnValidate()
	{
	}

    public override bool Collide(ref Vector3 particlePosition, float particleRadius)
	{
        Vector3 dir = Vector3.up;
        switch (m_Direction)
        {
            case Direction.X: dir = transform.right; break;
            case Direction.Y: dir = transform.up; break;
            case Direction.Z: dir = transform.forward; break;
        }
        Vector3 c = transform.TransformPoint(m_Center);
        Plane plane = new Plane(dir, c);
        // Signed distance along the normal. With the normal up, the centre at height 0 and a
        // particle at -0.3, d is -0.3, and Outside moves the particle up 0.3 onto the plane.
        float d = plane.GetDistanceToPoint(particlePosition);
        if (m_Bound == Bound.Outside)
        {
            if (d < 0f)
            {
                particlePosition -= dir * d;
                return true;
            }
        }
        else
        {
            // Inside keeps particles on the negative side of the plane, so any positive distance
            // is removed.
            if (d > 0f)
            {
                particlePosition -= dir * d;
                return true;
            }
        }
		return false;
	}

	private void OnDrawGizmosSelected()
	{
		if (!enabled)
			return;

		if (m_Bound == Bound.Outside)
			Gizmos.color = Color.yellow;
		else
			Gizmos.color = Color.magenta;

        Vector3 dir = Vector3.up;
        switch (m_Direction)
        {
            case Direction.X: dir = transform.right; break;
            case Direction.Y: dir = transform.up; break;
            case Direction.Z: dir = transform.forward; break;
        }
        Vector3 c = transform.TransformPoint(m_Center);
        // Draws the normal from the centre, one unit long because the axis vectors are unit
        // length.
        Gizmos.DrawLine(c, c + dir);
	}
}
