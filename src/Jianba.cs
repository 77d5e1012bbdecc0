/*
 * Target that is placed at the configured range, plays hit sounds, flashes a numbered marker and,
 * in mode 2, slides left and right. Start sets the speed, positions the target and a wall at the
 * same depth, publishes center through GameConfig, and enables movement. Msg_EnableJianbaMove can
 * then pause or resume the slide in Update.
 */
using System.Collections;
using UnityEngine;

public class Jianba : MonoBehaviour
{
    public Transform center;
    public Transform shan;

    public int JianBaMode = 0;

    private float speed = 0.25f;
    private int dir = -1;

    public Transform move;

    private AudioSource source;

    private bool yidong = false;
    private GameObject wall;
    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Register("Msg_EnableJianbaMove", OnJianbaMoveEnable);
        MSGCenter.GetInstance().Register("Msg_JianbaGreate", OnJianbaGreate);
        MSGCenter.GetInstance().Register("Msg_JianbaBlink", OnJianbaBlink);
    }

    public void OnDestroy()
    {
        // Removes the wall created in Start together with the target.
        GameObject.Destroy(wall);
        MSGCenter.GetInstance().Remove("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Remove("Msg_EnableJianbaMove", OnJianbaMoveEnable);
        MSGCenter.GetInstance().Remove("Msg_JianbaGreate", OnJianbaGreate);
        MSGCenter.GetInstance().Remove("Msg_JianbaBlink", OnJianbaBlink);
    }

    // Use this for initialization
    void Start()
    {

        // JianbaSpeed is scaled by 0.01, so 50 gives 0.5 units per second.
        speed = GameConfig.GetInstance().JianbaSpeed * 0.01f;

        source = GetComponent<AudioSource>();
        source.loop = false;
        float z;
        float x;
        if (GameConfig.GetInstance().GameMode == 2)
        {
            z = GameConfig.GetInstance().pvpConfig.JianBaDistance;
            x = 0;
        }
        else
        {
            z = GameConfig.GetInstance().config.JianBaDistance;
            x = GameConfig.GetInstance().config.JianBaX;
        }
    
        // Depth is the configured distance minus PreLen; 30 and 10 give z 20. Mode 1 is lifted
        // slightly higher than the other modes.
        float targetZ = z - GameConfig.PreLen;
        if (JianBaMode == 1)
        {
            transform.position = new Vector3(x, 0.019f, targetZ);
        }
        else
        {
            transform.position = new Vector3(x, 0.01f, targetZ);
        }
    
        wall = GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/wall/wall")) as GameObject;
        wall.transform.position = new Vector3(0, 0, targetZ);
        GameConfig.GetInstance().JianBaCenter = center;

        yidong = true;

    }

    // Update is called once per frame
    void Update()
    {
        // Only mode 2 moves; in other modes move stays where it is.
        if (JianBaMode == 2)
        {
            if (yidong)
            {
                // Direction flips once move passes ±2.17 in local x, so it ping-pongs across about
                // 4.34 units and can overshoot by at most one frame's step.
                if (dir == -1)
                {
                    if (move.localPosition.x <= -2.17f)
                    {
                        dir = 1;
                    }
                }
                else
                {
                    if (dir == 1)
                    {
                        if (move.localPosition.x >= 2.17f)
                        {
                            dir = -1;
                        }
                    }
                }
                move.localPosition = move.localPosition + new Vector3(speed * Time.deltaTime * dir, 0, 0);
            }
        }

    }

    public void OnJianbaPerfect(object data)
    {
        if (source)
        {
            if (SoundManager.GetInstance().isEffectOpen())
            {
                source.Play();
            }
        }
    }

    public void OnJianbaGreate(object data)
    {
        if (source)
        {
            if (SoundManager.GetInstance().isEffectOpen())
            {
                source.PlayOneShot(SoundManager.GetInstance().GetAudioClip("great"));
            }
        }
    }

    public void OnJianbaMoveEnable(object data)
    {
        // Expects a boxed bool; false freezes move in place until true arrives.
        yidong = (bool)data;
    }

    public void OnJianbaBlink(object data)
    {
        // A boxed int; 0 does nothing, and N shows child shan_N of shan for 0.9 real seconds.
        int index = (int)data;
        if (index == 0)
        {
            return;
        }
        string shanName = "shan_" + index.ToString();
        GameObject shanGo = shan.FindChild(shanName).gameObject;
        shanGo.SetActive(true);
        StartCoroutine(DelayHide(shanGo));
    }

    public IEnumerator DelayHide(GameObject go)
    {
        yield return new WaitForSecondsRealtime(0.9f);
        if (go)
        {
            go.SetActive(false);
        }
    }
}
