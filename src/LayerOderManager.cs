/*
 * Treats registered panels as a stack: on Msg_KeyBack the last pushed panel gets OnBack, and when
 * none are left SDKManager.Exit runs. The handler is registered once, when GetInstance first
 * builds the instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerOderManager
{
	static LayerOderManager _instance;

	public LayerOderManager(){

	}

	public static LayerOderManager GetInstance(){
		if (_instance == null) {
			_instance = new LayerOderManager ();
			_instance.Init ();
		}
		return _instance;
	}

	void Init(){
		MSGCenter.GetInstance().Register("Msg_KeyBack", OnKeyBack);

	}

	List<LayerOderInterface> panels = new List<LayerOderInterface>();

	public void Push(LayerOderInterface panel){
		panels.Add (panel);
	}

	public void Remove(LayerOderInterface panel){
		// List.Remove drops only the first matching entry.
		panels.Remove (panel);
	}

	public void OnKeyBack(object data){
		int count = panels.Count;
		if (count > 0)
			panels [count-1].OnBack ();
		else {
			SDKManager.Exit ();
		}
	}



}
