/*
 * Sends Msg_KeyBack for Escape or Home at most once per 0.5 s of unscaled time, so a zero
 * Time.timeScale doesn't stop it.
 */
using UnityEngine;

public class KeyListener:BaseAllSceneSingleton<KeyListener>{
	float count;
	void Start () {
	}
	void Update () {

		count+=Time.unscaledDeltaTime;

		if(count>=0.5f){
			
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
			{   
				count=0;
				MSGCenter.GetInstance().RunListener("Msg_KeyBack",null);
			}

		}

		//限制大于10的多次触发
		if(count>=10f){
			count=0.5f;
		}
		
	}
}
