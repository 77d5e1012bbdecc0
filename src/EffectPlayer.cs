/*
 * Follows the same lazy pattern as BGMPlayer but with its own statics, so sound effects get a
 * separate hidden, scene-persistent AudioSource that can play alongside the background music.
 */
using UnityEngine;

/// <summary>
/// Sound effect player.
/// </summary>
public class EffectPlayer:MonoBehaviour{

	
	static EffectPlayer _instance;
	static UnityEngine.AudioSource _source;

	public EffectPlayer(){

	}

	public virtual  void Awake(){
		
	}

	public virtual  void Start (){
		
	}

	public virtual  void Update(){
		
	}

	void OnDestroy(){
	}

	void OnEnable(){
		
	}

	void OnDisable(){
		
	}

	public static EffectPlayer GetInstance(){

		
		if (_instance == null) {
			GameObject player = new GameObject ();

			DontDestroyOnLoad (player);

			// The component and the AudioSource share one GameObject, which is named after the
			// class.
			_instance = player.AddComponent<EffectPlayer> ();
			_source = player.AddComponent<AudioSource> ();
			player.name = _instance.GetType ().Name;
			player.hideFlags = HideFlags.HideInHierarchy;
		}
		return _instance;
	}
	public static AudioSource GetAudioSource() {
		if (_instance == null) {
			GetInstance();
		}
		return _source;
	}

}
