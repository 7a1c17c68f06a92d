/*
 * Plays Sound each time this object has travelled Distance. The count restarts at zero, so with
 * Distance 2, steps of 0.9, 0.9 and 0.5 play once and drop the extra 0.3.
 */
using UnityEngine;

public class SoundOnDisplacement : MonoBehaviour {


	
	public float Distance;

	public RandomSFX Sound;

	[Range(0,1)]
	public float VolumeFactor = 1;
	Vector3 _prevPos;
	float _displacement;
	// Use this for initialization
	void Start () {
		_prevPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		var target = transform.position;

		_displacement += (target - _prevPos).magnitude;

		_prevPos = target;

		if(_displacement >= Distance)
		{
			_displacement = 0;

			Sound.PlaySFX(VolumeFactor);
			
		}
	}
}
