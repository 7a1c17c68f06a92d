/*
 * Shakes the camera pose with Perlin noise scaled by ActivationLevel, as one of the modifiers
 * CameraMotion applies in Order. Shake raises the level and sets a hold time. Each frame
 * ModifyCamera counts the hold down, then decays the level. It then offsets the position along a
 * direction in the camera's right-up plane and turns the rotation about an axis. Both the
 * direction and the axis start random in Awake, random-walk each frame and are renormalized to
 * unit length.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour, ICameraModifier {

    [SerializeField]
    private int _order;

	[Header("Activation")]
	[Range(0,1)]
	[Tooltip("The % of how active the screen shake is. (Can be kicked by using the Shake() function.)")]
	public float ActivationLevel = 0;
	
	[Header("Translational shake")]
    [Tooltip("The maximum displacement in world units.")]
    public float MaximumTranslation = 1.5f;
	
    [Tooltip("The speed with which the noise function is evaluated for the translation, higher speeds cause more spastic shakes.")]
    public float TranslationSpeed = 6;
	
    [Tooltip("The rate at which the direction of the translational shake changes.")]
    public float DirectionSpeed = 20;
	
	[Header("Rotational shake")]
	[Tooltip("The maximum amount of rotation to be applied in degrees in any angle.")]
	public float MaximumRotation = 2.5f;
	
	[Tooltip("The speed with which the noise function is evaluated for the rotation, higher speeds cause more spastic shakes.")]
	public float RotationSpeed = 3;
	
	[Tooltip("The rate at which the orientation of the rotational shake changes.")]
	public float OrientationSpeed = 16;
	
	[Tooltip("The amount of time it takes for ActivationLevel to reach 0%. 0 to indicate no deactivation.")]
	public float DeactivationTime = 1;
	
	float _progress;
	Vector2 _angle;
	Vector3 _orientation;
	float _shakeTimeLeft;

    void Awake()
	{
		float angle = UnityEngine.Random.Range (-Mathf.PI, Mathf.PI);
		_angle = new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle));

		_orientation = new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), Random.Range (-1f, 1f));
		_orientation.Normalize ();
	}

    public int Order
    {
        get
        {
            return _order;
        }
    }

    public void InitCamera(ref Vector3 position, ref Quaternion rotation)
    {
        //Nothing to do
    }

    public void ModifyCamera(ref Vector3 position, ref Quaternion rotation)
	{
		if (ActivationLevel <= 0)
			return;

		if (_shakeTimeLeft > 0) {
			_shakeTimeLeft -= Time.deltaTime;
		} else if (DeactivationTime > 0) {
			// Takes the larger of a linear step and an eased step. With DeactivationTime 1 and
			// deltaTime 0.1, level 0.5 drops to 0.4 rather than 0.45; above 1 the eased step is
			// larger.
			ActivationLevel = Mathf.Min (ActivationLevel - Time.deltaTime / DeactivationTime, Mathf.Lerp (ActivationLevel, 0, Time.deltaTime / DeactivationTime));
			if (ActivationLevel <= 0) {
				ActivationLevel = 0;
				return;
			}
		}

		Vector3 cameraRight = rotation * new Vector3 (1, 0, 0);
		Vector3 cameraUp = rotation * new Vector3 (0, 1, 0);

		float noise = Mathf.PerlinNoise (_progress * TranslationSpeed, 0);
		// Maps the noise from 0..1 to -1..1 so the offset swings both ways along the direction.
		noise = noise * 2 - 1;
		position += (cameraRight * _angle.x + cameraUp * _angle.y) * noise * MaximumTranslation * ActivationLevel;
		_angle.x += Random.Range (-1f, 1f) * DirectionSpeed * Time.deltaTime;
		_angle.y += Random.Range (-1f, 1f) * DirectionSpeed * Time.deltaTime;

		_angle.Normalize ();

		// Samples a different noise row from the translation, so the rotation does not move in
		// step with it.
		noise = Mathf.PerlinNoise (_progress * RotationSpeed, 128);

		rotation = rotation * Quaternion.AngleAxis ((noise * 2 - 1) * MaximumRotation * ActivationLevel, _orientation);

		_orientation.x += Random.Range (-1f, 1f) * OrientationSpeed * Time.deltaTime;
		_orientation.y += Random.Range (-1f, 1f) * OrientationSpeed * Time.deltaTime;
		_orientation.z += Random.Range (-1f, 1f) * OrientationSpeed * Time.deltaTime;

		_orientation.Normalize();
		
		// Advances only while the shake is active, since inactive calls return at the top.
		_progress += Time.deltaTime;
    }

	public void Shake(float intensity, float duration){
		//Non-linear wrapping of intensity beyond 100%
		if(ActivationLevel + intensity > 1)
		{
			if(ActivationLevel < 1)
			{
				intensity -= 1 - ActivationLevel; //Make sure we touch 100% while not exceeding 100%
				ActivationLevel = 1;
			}

			//Make sure we keep increasing the total shake as we keep increasing beyond 100%, but less than linearly
			intensity = Mathf.Sqrt (9 + intensity) - 3;
		}
		ActivationLevel += intensity;
		// Keeps the longer hold, so a short shake never cuts off a longer one.
		_shakeTimeLeft = Mathf.Max (duration, _shakeTimeLeft);
	}
}
