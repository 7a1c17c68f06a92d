/*
 * Gives other code one place to trigger camera effects: Awake looks up CameraShake and CameraKick
 * on the main camera, and Shake and Kick forward to them scaled by this component's inspector
 * values.
 */
using UnityEngine;

public class CameraEffects : MonoBehaviour {

	[Header("Camera Shake")]
	public float ShakeIntensity = 2;
	public float ShakeDuration = 1;

    [Header("Camera Kick")]
    public float KickIntensity = 1;

	CameraShake _shake;
    CameraKick _kick;

	void Awake()
	{
		var cam = Camera.main;
		_shake = cam.GetComponent<CameraShake> ();
        _kick = cam.GetComponent<CameraKick>();
	}

	public void Shake()
	{
		_shake.Shake (ShakeIntensity, ShakeDuration);
	}

    public void Kick(Vector2 displacement)
    {
        _kick.Kick(displacement * KickIntensity);
    }
}
