/*
 * Scene-wide singleton whose CurScene holds the transform of the active scene object.
 */
using UnityEngine;
public class ManagerScene : BaseAllSceneSingleton<ManagerScene>
{
	public Transform CurScene
	{
		get;
		set;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
