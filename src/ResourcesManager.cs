/*
 * An empty MonoBehaviour; its constructor, Start and Update all do nothing.
 */
using UnityEngine;

public class ResourcesManager:MonoBehaviour{
	public ResourcesManager(){
	}
	void Start () {
	}
	void Update () {
	}
}
