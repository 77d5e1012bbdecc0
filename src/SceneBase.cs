/*
 * Registers its own transform as ManagerScene's current scene on Awake.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{
    public string SceneName;
    public virtual void Awake()
    {
        ManagerScene.GetInstance().CurScene = this.transform;
    }

}
