using UnityEngine;

namespace Cinemachine.Utility
{
public static class UnityQuaternionExtensions
{
    /// <summary>Partially reorients quatA towards quatB, restricted by the reference up.
    /// Use this to reduce the jerkiness of rotation when the direction vector is near vertical</summary>
    /// <param name="up">Unit vector in the direction of the local up (e.g. Vector3.up)</param>
    public static Quaternion SlerpWithReferenceUp(Quaternion qA, Quaternion qB, float t, Vector3 up)
    {
        // Flattening both forward vectors onto the up plane gives headings free of pitch.
        Vector3 dirA = (qA * Vector3.forward).ProjectOntoPlane(up);
        Vector3 dirB = (qB * Vector3.forward).ProjectOntoPlane(up);
        if (dirA.AlmostZero() || dirB.AlmostZero())
            return Quaternion.Slerp(qA, qB, t); // The vectors are parallel - just fall back
        // In a frame facing dirA, the euler lerp turns about up and the horizon stays level.
        Quaternion qBase = Quaternion.LookRotation(dirA, up);
        Quaternion lookA = Quaternion.Inverse(qBase) * qA;
        Quaternion lookB = Quaternion.Inverse(qBase) * qB;
        Vector3 eA = lookA.eulerAngles;
        Vector3 eB = lookB.eulerAngles;
        return qBase
            * Quaternion.Euler(
                Mathf.LerpAngle(eA.x, eB.x, t), Mathf.LerpAngle(eA.y, eB.y, t), Mathf.LerpAngle(eA.z, eB.z, t));
    }
    
	/// <summary>Get the normalized version of this quaternion.</summary>
	public static Quaternion Normalized(this Quaternion q)
    {
	    // Normalizes all four components together as one 4D vector.
	    Vector4 v = new Vector4(q.x, q.y, q.z, q.w).normalized;
	    return new Quaternion(v.x, v.y, v.z, v.w);
    }

    /// <summary>Get the 2D orientation on a camera plane that will
    /// make it face the direction of lookAtDir.  Nothing can make it
    /// roll, so Z is ignored.
    /// Initial orient is the world-space orientation of a camera
    /// pointing in the Z direction.
    /// Applying the returned signed angles in order (x first, then y) to a
    /// camera located at the world origin, will give it the same rotation
    /// as applying lookAtDir as a LookRotation to initialOrient quaternion.</summary>
    /// <returns>A 2D vector whose components are signed H and V angles relative
    /// to initialOrient that will align the camera Z axis with lookAtDir</returns>
    public static Vector2 GetCameraRotationToTarget(
        this Quaternion orient, Vector3 lookAtDir, Vector3 worldUp)
    {
        // A zero direction has no heading, so no rotation is returned.
        if (lookAtDir.AlmostZero())
            return Vector2.zero;

        // Work in local space
        Quaternion toLocal = Quaternion.Inverse(orient);
        worldUp = toLocal * worldUp;
        lookAtDir = toLocal * lookAtDir;

        float hAngle = 0; // horizontal pan - around the local up
        Vector3 localFlat = lookAtDir.ProjectOntoPlane(worldUp);
        if (!localFlat.AlmostZero())
        {
            Vector3 forwardFlat = Vector3.forward.ProjectOntoPlane(worldUp);
            if (forwardFlat.AlmostZero())
            {
                // We are looking up or down, which means that the 
                // previous pitch was maxed out. Preserve it.
                if (Vector3.Dot(forwardFlat, worldUp) > 0)
                    forwardFlat = Vector3.down.ProjectOntoPlane(worldUp);
                else
                    forwardFlat = Vector3.up.ProjectOntoPlane(worldUp);
            }
            // The sign comes from worldUp, giving a left or right pan.
            hAngle = forwardFlat.SignedAngle(localFlat, worldUp);
        }
        Quaternion rot = Quaternion.AngleAxis(hAngle, worldUp);

        // Calculate local vertical pitch
        float vAngle = (rot * Vector3.forward).SignedAngle(lookAtDir, rot * Vector3.right);
        // x holds the pitch and y the yaw, the order ApplyCameraRotation expects.
        return new Vector2(vAngle, hAngle);
    }

    /// <summary>Get the orientation of a camera that points local -Z, and
    /// whose up vector is partially constrained.</summary>
    /// <param name="orient">The original orientation of the camera</param>
    /// <param name="rot">The 2D rotation to apply about the camera local axes, applied in the order: x, then y </param>
    /// <param name="worldUp">The world up that will define the frame of reference for applying the 2D rot</param>
    /// <returns>The new world-space orientation of the camera.</returns>
    public static Quaternion ApplyCameraRotation(
        this Quaternion orient, Vector2 rot, Vector3 worldUp)
    {
        Quaternion rotX = Quaternion.AngleAxis(rot.x, Vector3.right);
        // Pitch is multiplied on the right so it turns about the camera's own right axis. Yaw is
        // multiplied on the left so it turns about worldUp and adds no roll.
        return Quaternion.AngleAxis(rot.y, worldUp) * orient * rotX;
    }
}
}
