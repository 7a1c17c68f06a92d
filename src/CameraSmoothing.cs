/*
 * Makes the camera pose lag behind the pose produced by the modifiers with a lower Order;
 * modifiers with a higher Order run after it and are not smoothed.
 */
using UnityEngine;

public class CameraSmoothing : MonoBehaviour, ICameraModifier {

    [SerializeField]
    private int _order;

    Vector3 _prevPos;
	Quaternion _prevRot;

	[Tooltip("The factor of time with which to ease towards the new camera position, lower values smooth more, higher values preserve finer motions.")]
	public int EasingFactor = 5;

    public int Order
    {
        get
        {
            return _order;
        }
    }

	public void InitCamera(ref Vector3 position, ref Quaternion rotation)
	{
		_prevPos = position;
		_prevRot = rotation;
	}

    public void ModifyCamera(ref Vector3 position, ref Quaternion rotation)
	{
		// Covers deltaTime times EasingFactor of the gap, e.g. 0.02 times 5 is 10%, and keeps the
		// result as the next start.
		position = _prevPos = Vector3.Lerp (_prevPos, position, Time.deltaTime * EasingFactor);
		rotation = _prevRot = Quaternion.Lerp (_prevRot, rotation, Time.deltaTime * EasingFactor);
	}
}
