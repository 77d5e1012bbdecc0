/*
 * Places the hero and the start camera at depth -PreLen, once at Start and again each time
 * Msg_HeroPos is received.
 */
using DG.Tweening;
using UnityEngine;

public class HeroPos : MonoBehaviour {

    private Transform StartCamera;

    public int sex = 1;
    void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_HeroPos", SetHeroAndStartPos);
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_HeroPos", SetHeroAndStartPos);
    }

    // Use this for initialization
    void Start()
    {
        // The camera comes from the current scene's SceneGame and must be cached before the first
        // placement below.
        StartCamera = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().StartCamera;
        SetHeroAndStartPos(null);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetHeroAndStartPos(object data)
    {
        //设置角色
        //设置开始镜头位置
        float z = (float)GameConfig.GetInstance().config.JianBaDistance;
        // Only PreLen sets the depth: PreLen 10 puts the hero at z -10 and the camera 2.08 further
        // back, at z -12.08.
        z = -GameConfig.PreLen;
        transform.position = new Vector3(0.66f, 0.1f, z);

        //机位
        StartCamera.position = new Vector3(4.48f, 1.75f, z - 2.08f);
    }




}
