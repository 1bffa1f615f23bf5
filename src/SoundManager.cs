/*
 * Keeps music and sound clips in separate dictionaries, filled by JSONDefinitionManager from the
 * file named in mS_AudioDefinitions. It plays each kind on its own AudioSource on this object, so
 * a new sound does not replace the playing music. InitInstance must run before any play or volume
 * call, since it creates both sources and fills the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music and sounds named in the audio definitions file, on one source each.
/// </summary>
public class SoundManager : Singleton<SoundManager> {

	public string mS_AudioDefinitions = "AudioDefinitions";

	private Dictionary<string, AudioClip> mD_Music;
	private Dictionary<string, AudioClip> mD_Sound;
	private Dictionary<string, string> mD_Keys;

	private AudioSource mC_MusicSource;
	private AudioSource mC_SoundSource;

	protected SoundManager(){}

	public void InitInstance()
	{
		JSONDefinitionManager.LoadAudioClipsJSON(mS_AudioDefinitions, out mD_Music, out mD_Sound, out mD_Keys);

		mC_MusicSource = gameObject.AddComponent<AudioSource>();
		mC_SoundSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayMusic(string name, bool loop)
	{
		Play(mC_MusicSource, mD_Music, name, loop);
	}

	public void PlaySound(string name, bool loop)
	{
		Play(mC_SoundSource, mD_Sound, name, loop);
	}

	/// <summary>
	/// Volumes go from 0 to 100.
	/// </summary>
	public void SetMusicVolume(float volume)
	{
		// A volume of 50 gives 0.5.
		mC_MusicSource.volume = volume / 100f;
	}

	public void SetSoundVolume(float volume)
	{
		mC_SoundSource.volume = volume / 100f;
	}

	private void Play(AudioSource source, Dictionary<string, AudioClip> clips, string name, bool loop)
	{
		// An unknown name only logs a warning and leaves the source untouched.
		if(!clips.ContainsKey(name))
		{
			Debug.LogWarning("Sound " + name + " isnt in the audio definitions");
			return;
		}
		source.clip = clips[name];
		source.loop = loop;
		source.Play();
	}
}
