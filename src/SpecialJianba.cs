/*
 * Target like Jianba, except that in modes above 4 its move child travels a loop of waypoints
 * instead of sliding. Start collects ListSize children named way0 (0), way0 (1) and so on. Update
 * then steps move toward the next waypoint at a constant speed and, on arrival, aims at the one
 * after, wrapping to 0 after the last.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class SpecialJianba : MonoBehaviour
{
    public Transform center;
    public Transform shan;
    private Transform myTransform;
    public int JianBaMode = 0;

    private float speed = 0.25f;

    public Transform move;

    private AudioSource source;

    private bool yidong = false;
    private GameObject wall;
    private int curIndex;
    private int nextIndex;
    /// <summary>
    /// Number of waypoints; it must be at least 1 for modes above 4, because Update indexes
    /// posList.
    /// </summary>
    public int ListSize;
    List<Transform> posList = new List<Transform>();
    /// <summary>
    /// Starts true so the first Update picks a target at once; with nextIndex 0, that first target
    /// is waypoint 1, or waypoint 0 when ListSize is 1.
    /// </summary>
    private bool reachNext = true;
    private Vector3 dir = Vector3.zero;
    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Register("Msg_EnableJianbaMove", OnJianbaMoveEnable);
        MSGCenter.GetInstance().Register("Msg_JianbaGreate", OnJianbaGreate);
        MSGCenter.GetInstance().Register("Msg_JianbaBlink", OnJianbaBlink);
    }

    public void OnDestroy()
    {
        GameObject.Destroy(wall);
        MSGCenter.GetInstance().Remove("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Remove("Msg_EnableJianbaMove", OnJianbaMoveEnable);
        MSGCenter.GetInstance().Remove("Msg_JianbaGreate", OnJianbaGreate);
        MSGCenter.GetInstance().Remove("Msg_JianbaBlink", OnJianbaBlink);
    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;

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
        float targetZ = z - GameConfig.PreLen;
        // Placed at the same depth as its wall, the configured distance minus PreLen, and lifted
        // 0.15.
        transform.position = new Vector3(x, 0.15f, targetZ);
        wall = GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/wall/wall")) as GameObject;
        wall.transform.position = new Vector3(0, 0, targetZ);
        GameConfig.GetInstance().JianBaCenter = center;

        yidong = true;
        for (int i = 0; i < ListSize; i++)
        {
            // FindChild looks only at direct children of this target, so the waypoints must sit
            // one level below it.
            posList.Add(myTransform.FindChild(string.Format("way0 ({0})", i.ToString())));
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (JianBaMode > 4)
        {
            if (yidong)
            {
                if (!reachNext)
                {
                    // Each step is speed × deltaTime along a unit direction; with speed 0.5 at
                    // 0.02 s that is 0.01 units.
                    Vector3 newPos = move.localPosition + dir * speed * Time.deltaTime;
                    move.localPosition = newPos;
                    // Move counts as arrived once it is within one step of the waypoint; it is not
                    // snapped onto it, and the next direction is taken from where move actually
                    // is.
                    if (Vector3.Distance(newPos, posList[nextIndex].localPosition) <= speed * Time.deltaTime)
                    {
                        reachNext = true;
                    }
                }
                else
                {
                    curIndex = nextIndex;
                    nextIndex++;
                    // Wraps to the first waypoint after the last; with ListSize 4 the order is 1,
                    // 2, 3, 0, 1 and so on.
                    if (nextIndex == ListSize)
                    {
                        nextIndex = 0;
                    }
                    dir = posList[nextIndex].localPosition - move.localPosition;
                    dir.Normalize();
                    reachNext = false;
                }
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

    public void OnJianbaMoveEnable(object data)
    {
        // Expects a boxed bool; false holds move where it is.
        yidong = (bool)data;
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

    public void OnJianbaBlink(object data)
    {
        // 0 shows no marker; otherwise child shan_N of shan is shown for 0.9 real seconds.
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
