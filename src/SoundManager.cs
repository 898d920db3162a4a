using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake wins.
	/// </summary>
	public static SoundManager Instance;

	public AudioClip[] clips;

	Dictionary<string, AudioSource> loopedSounds = new Dictionary<string, AudioSource>();

	void Awake () {
		Instance = this;
	}

	AudioClip GetClip(string name)
	{
		foreach(AudioClip clip in clips)
		{
			if(clip.name == name)
				return clip;
		}
		// An unknown name gives null, which is handed on as the clip.
		return null;
	}

	public void PlaySound(string name)
	{
		PlaySound(name, gameObject);
	}

	public void PlaySound(string name, GameObject at)
	{
		AudioSource.PlayClipAtPoint(GetClip(name), at.transform.position);
	}

	/// <summary>
	/// One looping source per name; playing it again while it plays only sets the volume.
	/// </summary>
	public void PlayLoopedSound(string name, float volume = 1)
	{
		AudioSource source;
		if(!loopedSounds.TryGetValue(name, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = GetClip(name);
			source.loop = true;
			loopedSounds[name] = source;
		}
		source.volume = volume;
		if(!source.isPlaying)
			source.Play();
	}

	/// <summary>
	/// Does nothing for a name never played looped.
	/// </summary>
	public void StopLoopedSound(string name)
	{
		AudioSource source;
		if(loopedSounds.TryGetValue(name, out source))
			source.Stop();
	}
}
