using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays PLAY_BGM music on BGMPlayer's source and PLAY_EFFECT sounds on EffectPlayer's source;
/// the music and effect switches are kept in PlayerPrefs ("bgm", "effect"; 1 = on, the default).
/// </summary>
public class SoundManager
{
	static SoundManager _instance;

	/// <summary>
	/// Clips are loaded from Resources/sound/ once and kept.
	/// </summary>
	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public SoundManager(){

	}

	public static SoundManager GetInstance(){
		if (_instance == null) {
			_instance = new SoundManager ();
			_instance.Init ();
		}
		return _instance;
	}

	void Init(){
		MSGCenter.GetInstance().Register("PLAY_BGM", OnPlayBGM);
		MSGCenter.GetInstance().Register("PLAY_EFFECT", OnPlayEffect);
	}

	/// <summary>
	/// The name is kept even while music is off, so turning it on plays the current view's music.
	/// The same music already playing goes on without restarting.
	/// </summary>
	void OnPlayBGM(object data){
		MicData mic = (MicData)data;
		AudioSource source = BGMPlayer.GetAudioSource ();
		if (BGMPlayer.GetInstance ().BgmName == mic.path && source.isPlaying)
			return;
		BGMPlayer.GetInstance ().BgmName = mic.path;
		PlayBGM (mic.loop);
	}

	void OnPlayEffect(object data){
		if (isEffectOpen ()) {
			EffectPlayer.GetAudioSource ().PlayOneShot (GetAudioClip (((MicData)data).path));
		}
	}

	public bool isBGMOpen(){
		return PlayerPrefs.GetInt ("bgm", 1) == 1;
	}

	public bool isEffectOpen(){
		return PlayerPrefs.GetInt ("effect", 1) == 1;
	}

	public void OpenBGM(){
		PlayerPrefs.SetInt ("bgm", 1);
	}

	public void CloseBGM(){
		PlayerPrefs.SetInt ("bgm", 0);
		BGMPlayer.GetAudioSource ().Stop ();
	}

	public void OpenEffect(){
		PlayerPrefs.SetInt ("effect", 1);
	}

	public void CloseEffect(){
		PlayerPrefs.SetInt ("effect", 0);
	}

	/// <summary>
	/// Plays the kept music from the start; nothing while music is off or none was asked for yet.
	/// </summary>
	public void PlayBGM(bool loop){
		string name = BGMPlayer.GetInstance ().BgmName;
		if (isBGMOpen () && name != string.Empty) {
			AudioSource source = BGMPlayer.GetAudioSource ();
			source.clip = GetAudioClip (name);
			source.loop = loop;
			source.Play ();
		}
	}

	public void PauseBGM(){
		BGMPlayer.GetAudioSource ().Pause ();
	}

	public void ResumeBGM(){
		BGMPlayer.GetAudioSource ().UnPause ();
	}

	public void SetBGMVolume(float volume){
		BGMPlayer.GetAudioSource ().volume = volume;
	}

	public void StopEffect(){
		EffectPlayer.GetAudioSource ().Stop ();
	}

	public AudioClip GetAudioClip(string name){
		AudioClip clip;
		if (!clips.TryGetValue (name, out clip)) {
			clip = Resources.Load<AudioClip> ("sound/" + name);
			clips [name] = clip;
		}
		return clip;
	}
}
