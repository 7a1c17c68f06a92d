/*
 * Plays one clip, chosen at random by weight, through the shared GlobalAudioPlayer source for
 * MixerGroup. Playback happens on Awake, on destroy when an enemy lies ahead, or when other code
 * calls PlaySFX.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Audio;

public class RandomSFX : MonoBehaviour
{
	[System.Serializable]
	public class RandomClip
	{
		public AudioClip Clip;
		public float Chance = 1;
		[Range (0, 1)]
		public float VolumeScale = 1;
	}

	public RandomClip[] RandomClips;

	public bool PlayOnAwake = true;
	public bool PlayOnDestroy;

	public AudioMixerGroup MixerGroup;

	LayerMask _enemy;
	Rigidbody _rb;

	void Awake ()
	{
		_rb = GetComponent<Rigidbody> ();
		_enemy = LayerMask.GetMask ("Enemy");

		if (PlayOnAwake) {
			PlaySFX (1);
		}
	}

	public void OnDestroy ()
	{
		//Only play when an enemy lies in the direction we are heading
		//With no Rigidbody there is no heading, so nothing plays

		bool result = _rb != null && Physics.Raycast (transform.position, _rb.velocity, float.PositiveInfinity, _enemy);

		if (!result)
			return;

		if (PlayOnDestroy) {
			PlaySFX (1);
		}
	}

	public void PlaySFX (float volumeScale)
	{
		float count = RandomClips.Sum (x => x.Chance);
		float result = Random.Range (0, count);

		// Chances 1 and 3 sum to 4. A roll of 2.5 leaves 1.5 after the first clip and -1.5 after
		// the second, so the second plays. The last clip is used if rounding leaves the roll above
		// zero.
		for (int i = 0; i < RandomClips.Length; i++) {
			result -= RandomClips [i].Chance;
			if (i == RandomClips.Length - 1 || result <= 0) {
				GlobalAudioPlayer.GlobalSource.GetAudioSource (MixerGroup).PlayOneShot (RandomClips [i].Clip, RandomClips [i].VolumeScale * volumeScale);
				break;
			}
		}
	}
}
