using UnityEngine;
using System;

public class CameraMotion : MonoBehaviour
{
	[Tooltip("The default distance for the camera.")]
    public float CameraDistance = 10;

	public GameObject Player;


	ICameraModifier[] _camModifiers;
	Quaternion _initialRotation;
	
	void Awake ()
	{
        // Initialize position
		Vector3 eyePos = Player.transform.position - CameraDistance * transform.forward;
        Quaternion rotation = _initialRotation = transform.rotation;

		_camModifiers = GetComponents<ICameraModifier>();

		// Modifiers run in ascending Order, and each one receives the previous one's output.
		System.Array.Sort(_camModifiers, (ICameraModifier a, ICameraModifier b) => { return a.Order - b.Order; });
		foreach (var mod in _camModifiers) {
			mod.InitCamera (ref eyePos, ref rotation);
		}

		transform.position = eyePos;
		transform.rotation = rotation;
	}
	
	void Update ()
	{
		// The pose is rebuilt from the player every frame, so modifiers only carry state they keep
		// themselves. Rotation, and the direction the eye is set back along, restart from the
		// initial one.
		Vector3 eyePos = Player.transform.position - CameraDistance * (_initialRotation * Vector3.forward);
		Quaternion rotation = _initialRotation;
		foreach (var mod in _camModifiers) {
			mod.ModifyCamera (ref eyePos, ref rotation);
		}

		transform.position = eyePos;
		transform.rotation = rotation;
	}
}
