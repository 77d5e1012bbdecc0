/*
 * Lazily builds one hidden GameObject that survives scene loads and carries a BGMPlayer plus an
 * AudioSource for background music; GetInstance sets both statics together on first use.
 */
using UnityEngine;

/// <summary>
/// Background music player.
/// </summary>
public class BGMPlayer:MonoBehaviour{

	
	static BGMPlayer _instance;
	static UnityEngine.AudioSource _source;
	string bgmName=string.Empty;

	public string BgmName{
		get{ return bgmName;}
		set{ bgmName = value;}
	}


	public BGMPlayer(){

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

	public static BGMPlayer GetInstance(){

		
		if (_instance == null) {
			GameObject player = new GameObject ();

			DontDestroyOnLoad (player);

			_instance = player.AddComponent<BGMPlayer> ();
			_source = player.AddComponent<AudioSource> ();
			player.name = _instance.GetType ().Name;
			player.hideFlags = HideFlags.HideInHierarchy;
		}
		return _instance;
	}
	public static AudioSource GetAudioSource() {
		// Tests _instance rather than _source because GetInstance assigns both in the same step,
		// so the source is created here if it is missing.
		if (_instance == null) {
			GetInstance();
		}
		return _source;
	}

}
