/*
 * Target that stands at the configured range, plays hit sounds, flashes a numbered marker, and can
 * be knocked flat and removed. Start places it and a wall prefab at the same depth and publishes
 * center through GameConfig. Messages registered in Awake drive the sounds, blink and fall, while
 * Update animates the x rotation: down tips it toward 90 degrees and then destroys it, and up
 * raises it back to 0.
 */
using System.Collections;
using UnityEngine;

public class AnimalJianba : MonoBehaviour
{

    public Transform center;

    private Transform myTransform;
    public Transform shan;
    public int JianBaMode = 0;
    private AudioSource source;
    private GameObject wall;
    private bool down = false;
    private bool up = false;
    public void Awake()
    {
        // Handlers are registered here and removed in OnDestroy, so the message center stops
        // calling into this target once it is destroyed.
        MSGCenter.GetInstance().Register("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Register("Msg_JianbaDown", PullDown);
        MSGCenter.GetInstance().Register("Msg_JianbaGreate", OnJianbaGreate);
        MSGCenter.GetInstance().Register("Msg_JianbaBlink", OnJianbaBlink);
    }

    public void OnDestroy()
    {
        // The wall is created in Start and goes away together with the target.
        GameObject.Destroy(wall);
        MSGCenter.GetInstance().Remove("Msg_JianbaPerfect", OnJianbaPerfect);
        MSGCenter.GetInstance().Remove("Msg_JianbaDown", PullDown);
        MSGCenter.GetInstance().Remove("Msg_JianbaGreate", OnJianbaGreate);
        MSGCenter.GetInstance().Remove("Msg_JianbaBlink", OnJianbaBlink);
    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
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

        // Random horizontal offset of up to 1.5 units either side; with JianBaX 0 the target lands
        // anywhere in x from -1.5 to 1.5.
        float randomX = UnityEngine.Random.Range(-1.5f, 1.5f);

        // Depth is the configured distance minus PreLen; with distance 30 and PreLen 10, the
        // target and the wall both sit at z 20.
        float targetZ = z - GameConfig.PreLen;

        transform.position = new Vector3(x + randomX, 0.15f, targetZ);

        wall = GameObject.Instantiate(LoadingManager.GetInstance().GetObject("prefab/wall/wall")) as GameObject;
        wall.transform.position = new Vector3(0, 0, targetZ);

        GameConfig.GetInstance().JianBaCenter = center;

        // A target that begins tilted is set to rise back to upright in Update.
        if (myTransform.localEulerAngles.x > 0)
        {
            up = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (down)
        {
            // Rotates at 360 degrees per second, so falling from 0 to 90 takes about a quarter
            // second; reaching 90 destroys the object, which also removes the wall through
            // OnDestroy.
            if (myTransform.localEulerAngles.x <= 90)
            {
                Vector3 newV = myTransform.localEulerAngles + new Vector3(360 * Time.deltaTime, 0, 0);
                myTransform.localEulerAngles = newV;

                if (newV.x >= 90)
                {
                    down = false;
                    GameObject.Destroy(gameObject);
                }
                return;
            }
        }

        if (up)
        {
            if (myTransform.localEulerAngles.x > 0)
            {
                Vector3 newV = myTransform.localEulerAngles - new Vector3(360 * Time.deltaTime, 0, 0);
                myTransform.localEulerAngles = newV;
                if (newV.x <= 0)
                {
                    up = false;
                    // Snaps to exactly 0 so an overshoot in the last frame does not leave the
                    // target slightly tilted.
                    myTransform.localEulerAngles = new Vector3(0, 0, 0);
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

    public void PullDown(object data)
    {
        down = true;
    }

    public void GetUp()
    {
        up = true;
    }

    public void SetPullDown()
    {
        // Lays the target flat at once, with no animation and without destroying it.
        transform.localEulerAngles = new Vector3(90, 0, 0);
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
        // Expects a boxed int; 0 shows nothing, and N shows child shan_N of shan.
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
        // The realtime wait hides the marker after 0.9 seconds even if Time.timeScale changes; the
        // check covers the marker being destroyed meanwhile.
        yield return new WaitForSecondsRealtime(0.9f);
        if (go)
        {
            go.SetActive(false);
        }
    }
}
