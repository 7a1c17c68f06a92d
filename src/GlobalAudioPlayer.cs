/*
 * Provides one shared GameObject, created on the first access to GlobalSource. It holds one
 * AudioSource per mixer group. GetAudioSource returns the cached source for a group, or adds and
 * caches a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class GlobalAudioPlayer : MonoBehaviour
{
	static GlobalAudioPlayer _source;

	Dictionary<AudioMixerGroup, AudioSource> _sources = new Dictionary<AudioMixerGroup, AudioSource> ();

	public static GlobalAudioPlayer GlobalSource {
		get { return _source == null ? CreateGlobalSource () : _source; }
	}

	static GlobalAudioPlayer CreateGlobalSource ()
	{
		GameObject go = new GameObject ();
		go.name = "GlobalAudioPlayer";
		return _source = go.AddComponent<GlobalAudioPlayer> ();
	}

	public AudioSource GetAudioSource (AudioMixerGroup group)
	{
		AudioSource source;
		if (_sources.TryGetValue (group, out source)) {
			return source;
		}

		source = gameObject.AddComponent<AudioSource> ();
		source.outputAudioMixerGroup = group;
		_sources.Add (group, source);
		return source;
	}
}
