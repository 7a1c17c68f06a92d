/*
 * Ordered hook that sets up or adjusts a camera's position and rotation by reference.
 */
using UnityEngine;

public interface ICameraModifier
{
    int Order { get; }

    void InitCamera(ref Vector3 position, ref Quaternion rotation);
    void ModifyCamera(ref Vector3 position, ref Quaternion rotation);
}
