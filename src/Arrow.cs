/*
 * Drives one arrow from aim to landing. A "Msg_HitPos" message must arrive before "Msg_Shoot":
 * GetHitPos computes the start point, flight direction and camera mode, then hides the arrow.
 * Shoot shows it, attaches the effect and sets up the follow camera, and LateUpdate moves it along
 * dir. The flight ends in one of three ways: a trigger hit on the "jianba" or "gift" collider,
 * dropping to the floor, or passing far beyond JianBaCenter. The end sets stay, which blocks any
 * further message, and a DOTween sequence flies the camera back and sends "Msg_Ready".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Arrow : MonoBehaviour
{
    Transform myTransform;
    Transform followCamera;
    FollowTarget followCameraScript;

    float speed = 13f;
    Vector3 hitPos;
    Vector3 originPos;

    float downAcer = 1.0f;
    float downSpeed;

    Vector3 dir;

    /// <summary>
    /// shoot is true only while in flight; stay becomes true once the arrow has stopped for good,
    /// and Update, LateUpdate, the trigger, Shoot and GetHitPos all check it.
    /// </summary>
    bool shoot;
    bool stay;

    int result;
    float bowRange;
    Transform bazi;

    // tuowei
    GameObject eff;
    /// <summary>
    /// 1 makes Shoot use a close chase camera behind the arrow; 2 makes it use a fixed side camera
    /// that looks at the arrow. Set in GetHitPos.
    /// </summary>
    int mode = 1;

    /// <summary>
    /// Handlers are registered in Awake and removed in OnDestroy as matching pairs, so a destroyed
    /// arrow is never called by MSGCenter.
    /// </summary>
    void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_HitPos", GetHitPos);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_Shoot", Shoot);
    }
    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_HitPos", GetHitPos);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_Shoot", Shoot);
    }
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        followCamera = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().ShootCamera;
        followCameraScript = followCamera.GetComponent<FollowTarget>();
        followCameraScript.Target = myTransform;
        // Indexed by the equipped bow's id in bowData.
        bowRange = GameData.GetInstance().bowData[UserData.GetInstance().GetEquipBow()].Power;

        // bazi is the transform the arrow is parented to when it sticks. GameMode 1 reads config
        // and skips special levels; other modes read pvpConfig. JianbaMode 4 picks
        // AnimalJianba.center.parent, below 4 picks Jianba.move, and above 4 picks
        // SpecialJianba.move. If the chosen one is null, it falls back to the JianBa transform.
        // With no JianBa, bazi stays null.
        if (GameConfig.GetInstance().GameMode == 1)
        {
            if (!GameConfig.GetInstance().IsSpLevel())
            {
                if (BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa)
                {
                    if (GameConfig.GetInstance().config.JianbaMode == 4)
                    {
                        bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.GetComponent<AnimalJianba>().center.parent;
                    }
                    else if (GameConfig.GetInstance().config.JianbaMode < 4)
                    {
                        bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.GetComponent<Jianba>().move;
                    }
                    else
                    {
                        bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.GetComponent<SpecialJianba>().move;
                    }
                    if (bazi == null)
                    {
                        bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.transform;
                    }
                }

            }
        }
        else
        {
            if (BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa)
            {
                if (GameConfig.GetInstance().pvpConfig.JianbaMode == 4)
                {
                    bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.GetComponent<AnimalJianba>().center.parent;
                }
                else if (GameConfig.GetInstance().pvpConfig.JianbaMode < 4)
                {
                    bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.GetComponent<Jianba>().move;
                }
                else
                {
                    bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.GetComponent<SpecialJianba>().move;
                }
                if (bazi == null)
                {
                    bazi = BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().JianBa.transform;
                }
            }


        }
    }

    // Update is called once per frame
    void Update()
    {
        if (shoot && !stay)
        {
            // Spins about the local Y axis at 1200 degrees per second, in scaled time.
            myTransform.Rotate(new Vector3(0, 1200 * Time.deltaTime, 0));
        }
        }
    void LateUpdate()
    {
        if (shoot && !stay)
        {

            // Short-range shot: GetHitPos aimed it at a point below the floor, so it always
            // descends. Reaching y 0.2 counts as a miss, reported as 0.
            if (!GameConfig.GetInstance().BowRangeEnough)
            {
                myTransform.position += dir * speed * Time.deltaTime;

                if (myTransform.position.y <= 0.2f)
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", 0);
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", true);
                    StopFly();
                    StartCoroutine(StopAndMove());
                }
            }
            else
            {
                // Fires at most once: setting speed to 20 ends the speed < 20 test. Once the arrow
                // is 2 units past the centre, it speeds up and the camera is released.
                if (GameConfig.GetInstance().JianBaCenter != null && speed < 20)
                {
                    if (myTransform.position.z > GameConfig.GetInstance().JianBaCenter.position.z + 2f)
                    {
                        speed = 20;
                        followCameraScript.StopAndMove();
                        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", true);

                    }

                }
                myTransform.position += dir * speed * Time.deltaTime;

                if (GameConfig.GetInstance().JianBaCenter != null)
                {
                    // Nothing stops an in-range arrow that missed every collider, so it is halted
                    // 20 units past the centre.
                    if (myTransform.position.z > GameConfig.GetInstance().JianBaCenter.position.z + 20)
                    {
                        StopFly();
                    }

                }

            }



        }
    }
    public void Shoot(object data)
    {
        if (stay) return;

        // The local player's shot (GameMode 1, or turn 1) uses the UserData effect. Effect 0 maps
        // to "tuowei0"; any other value n maps to "tuowei" + (n - 2), so 3 gives "tuowei1". The
        // opponent uses PlayerData.EquipEffect unchanged.
        if (GameConfig.GetInstance().GameMode == 1 || (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 1))
        {
            if (UserData.GetInstance().GetEquipEffect() != 0)
            {
                string id = "prefab/arrow/tuowei" + (UserData.GetInstance().GetEquipEffect() - 2);

                eff = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject(id) as GameObject);
                eff.transform.SetParent(myTransform);
                eff.transform.localPosition = Vector3.zero;
                eff.transform.localRotation = Quaternion.identity;
            }
            else
            {
                string id = "prefab/arrow/tuowei0";
                eff = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject(id) as GameObject);
                eff.transform.SetParent(myTransform);
                eff.transform.localPosition = Vector3.zero;
                eff.transform.localRotation = Quaternion.identity;
            }
        }
        else
        {
            int effectIndex = GameConfig.GetInstance().PlayerData.EquipEffect;
            string id = "prefab/arrow/tuowei" + effectIndex;

            eff = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject(id) as GameObject);
            eff.transform.SetParent(myTransform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localRotation = Quaternion.identity;
        }
        gameObject.SetActive(true);
        shoot = true;

        if (mode == 1)
        {

            followCameraScript.Mode = 1;
            // Camera height is the arrow height plus 0.1, clamped between JianBaCenter.y - 0.8 and
            // 4. An arrow at y 5 gives 4.
            float vy = myTransform.position.y + 0.1f;

            vy = Mathf.Clamp(vy, GameConfig.GetInstance().JianBaCenter.position.y - 0.8f, 4);
            followCamera.position = new Vector3(myTransform.position.x, vy, myTransform.position.z + 1f);
            followCamera.localEulerAngles = new Vector3(10, 0, 0);
            followCameraScript.StartFollow();

            followCameraScript.offset = new Vector3(0, 0.1f, -0.34f);
            followCameraScript.smoothing = 14;

            if (!GameConfig.GetInstance().BowRangeEnough)
            {
                followCameraScript.offset = new Vector3(0, 0.21f, -0.34f);

                // Restores Time.timeScale to 1 after 0.2 seconds of scaled time.
                StartCoroutine(DelayToResume(0.2f));

            }
        }
        else
        {
            // Side view: 0.18 to the right of the hit point, 2.5 ahead of the arrow, at the
            // arrow's height.
            followCamera.position = new Vector3(hitPos.x + 0.18f, myTransform.position.y, myTransform.position.z + 2.5f);
            followCameraScript.Mode = 2;
            followCameraScript.Look(myTransform);
            followCameraScript.smoothing = 6;
        }


    }
    public IEnumerator DelayToResume(float t)
    {
        yield return new WaitForSeconds(t);
        Time.timeScale = 1;
    }
    public void StayOnJianBa()
    {
        shoot = false;
        stay = true;
        if (GameConfig.GetInstance().GameMode == 1)
        {
            // With Miaozhun available (GameMode 1 outside special levels), the arrow snaps 0.7 in
            // front of the exact centre, pointing straight, and one Miaozhun is consumed.
            if (UserData.GetInstance().HaveMiaozhun() && !GameConfig.GetInstance().IsSpLevel())
            {
                myTransform.position = new Vector3(GameConfig.GetInstance().JianBaCenter.position.x, GameConfig.GetInstance().JianBaCenter.position.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.7f);
                UserData.GetInstance().UseMiaozhun();
                myTransform.eulerAngles = new Vector3(-90, 0, 0);
            }
            else
            {
                // Otherwise it sits 0.6 in front of the aimed point and DelayPos shifts it along
                // its tilt.
                myTransform.position = new Vector3(hitPos.x, hitPos.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.6f);
                StartCoroutine(DelayPos());
            }
        }
        else
        {
            if (GameConfig.GetInstance().turn == 1 && UserData.GetInstance().HaveMiaozhun())
            {
                myTransform.position = new Vector3(GameConfig.GetInstance().JianBaCenter.position.x, GameConfig.GetInstance().JianBaCenter.position.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.7f);
                UserData.GetInstance().UseMiaozhun();
                myTransform.eulerAngles = new Vector3(-90, 0, 0);
            }
            else
            {
                myTransform.position = new Vector3(hitPos.x, hitPos.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.6f);
                StartCoroutine(DelayPos());
            }
        }



        // worldPositionStays keeps the placed pose while making the arrow move with bazi. A null
        // bazi leaves it at scene root.
        myTransform.SetParent(bazi, true);

        MicData data1 = new MicData("shoot", false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data1);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", true);


        if (eff)
        {
            Destroy(eff);
        }

    }

    /// <summary>
    /// Runs 0.04 real seconds later, so it is unaffected by timeScale. It reads local angles after
    /// the SetParent in StayOnJianBa. Each offset is 0.6 times the sine of the tilt, negated when
    /// the hit lies above or right of the start. A local z of 150 gives (180 - 150) = 30 degrees,
    /// so offy = 0.6 * 0.5 = 0.3.
    /// </summary>
    public IEnumerator DelayPos()
    {
        yield return new WaitForSecondsRealtime(0.04f);

        float angle = (180 - myTransform.localEulerAngles.z) * Mathf.Deg2Rad;
        float offy = Mathf.Sin(Mathf.Abs(angle)) * (0.6f);
        if (hitPos.y > originPos.y)
        {
            offy = -offy;
        }
        angle = -myTransform.localEulerAngles.x * Mathf.Deg2Rad;
        float offx = Mathf.Sin(Mathf.Abs(angle)) * (0.6f);
        if (hitPos.x > originPos.x)
        {
            offx = -offx;
        }
        myTransform.position += new Vector3(offx, offy, 0);
    }
    /// <summary>
    /// Places the arrow like a plain hit, then hides its mesh and asks for the box effect at that
    /// point.
    /// </summary>
    public void StayOnLiwu()
    {
        shoot = false;
        stay = true;

        myTransform.position = new Vector3(hitPos.x, hitPos.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.6f);
        myTransform.eulerAngles = new Vector3(-90, 0, 0);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ShowBoxEff", myTransform.position);
        GetComponent<MeshRenderer>().enabled = false;
        if (eff)
        {
            Destroy(eff);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        // A ring score of 0 is still reported, but the arrow keeps flying; LateUpdate then stops
        // it beyond the centre.
        if (other.tag.CompareTo("jianba") == 0 && shoot && !stay)
        {
            int hitnum = CalResult();
            if (GameConfig.GetInstance().GameMode == 1)
            {
                GameConfig.GetInstance().OneShootResult(hitnum);
            }
            else
            {
                if (GameConfig.GetInstance().turn == 1)
                {
                    GameConfig.GetInstance().OneShootResultPlayer0(hitnum);
                }
                else
                {
                    GameConfig.GetInstance().OneShootResultPlayer1(hitnum);
                }

            }
            if (hitnum > 0)
            {
                shoot = false;
                StayOnJianBa();
                StartCoroutine(StopAndMove());
                // Score 11 is passed to GameConfig but not sent on "Msg_HitResult".
                if (hitnum < 11)
                {
                    BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", hitnum);
                }


            }
        }
        else if (other.tag.CompareTo("gift") == 0 && shoot && !stay)
        {
            Gift g = other.GetComponent<Gift>();

            // isDie keeps a gift that is already finished from scoring a second time.
            if (g.isDie) return;

            int hitnum = 2;
            if (g.score == 3)
                GameConfig.GetInstance().blue++;
            if (g.score == 2)
                GameConfig.GetInstance().yellow++;
            if (g.score == 1)
                GameConfig.GetInstance().red++;

            // Matching the current ColorSwitch colour scores 5, otherwise 2.
            if (g.score == ColorSwitch.curColor)
            {

                hitnum = 5;
                MicData data1 = new MicData("bonus", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data1);

            }
            else
            {

                hitnum = 2;
                MicData data1 = new MicData("boom", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data1);
            }

            // The score is multiplied by ten when data.id is -1, lastTime is empty, or lastTime's
            // DayOfYear differs from today's. A match then gives 50. The comparison uses DayOfYear
            // alone.
            if (GameConfig.GetInstance().data.id == -1 || string.IsNullOrEmpty(GameConfig.GetInstance().data.lastTime))
            {
                hitnum *= 10;
            }
            else
            {
                System.DateTime dt = UserData.GetTime(GameConfig.GetInstance().data.lastTime);
                if (dt.DayOfYear != System.DateTime.Now.DayOfYear)
                {
                    hitnum *= 10;
                }
            }

            // Gift scores are sent negated, so listeners can tell them apart from ring scores.
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", -hitnum);

            GameConfig.GetInstance().OneShootResultSp(hitnum);

            shoot = false;
            StayOnLiwu();
            StartCoroutine(StopAndMoveSp());
            other.GetComponent<Gift>().ShowBoom();

        }
    }
    /// <summary>
    /// Returns the ring score from the 2D distance between the aimed point and JianBaCenter. The
    /// aimed point is the centre itself when the local player has Miaozhun outside special levels.
    /// Thresholds are checked from the inside out. A distance of 0.05 fails the 0.043 test and
    /// passes 0.07, giving 10. Anything beyond 0.6005 gives 0.
    /// </summary>
    int CalResult()
    {
        Vector2 pos1 = new Vector2(hitPos.x, hitPos.y);
        if (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 1 || GameConfig.GetInstance().GameMode == 1)
        {
            if (UserData.GetInstance().HaveMiaozhun() && !GameConfig.GetInstance().IsSpLevel())
                pos1 = new Vector2(GameConfig.GetInstance().JianBaCenter.position.x, GameConfig.GetInstance().JianBaCenter.position.y);

        }

        Vector2 pos0 = (Vector2)GameConfig.GetInstance().JianBaCenter.position;
        float dis = Vector2.Distance(pos1, pos0);
        if (dis <= 0.043f)
        {
            return 11;
        }
        if (dis <= 0.0700f)
        {
            return 10;
        }
        if (dis <= 0.1176f)
        {
            return 9;
        }
        if (dis <= 0.1715f)
        {
            return 8;
        }
        if (dis <= 0.235f)
        {
            return 7;
        }
        if (dis <= 0.2951f)
        {
            return 6;
        }
        if (dis <= 0.3614f)
        {
            return 5;
        }
        if (dis <= 0.4171f)
        {
            return 4;
        }
        if (dis <= 0.4797f)
        {
            return 3;
        }
        if (dis <= 0.5403f)
        {
            return 2;
        }
        if (dis <= 0.6005f)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// After 0.5 s the camera frees itself and glides over 2.5 s to a view 2.5 in front of the
    /// centre. The sequence's 3.4 s interval starts at the same time, leaving a 0.9 s hold. It then
    /// shows the right hand (handPlayer1 with a -40 degree turn in GameMode 2 turn 1), hides Hero,
    /// returns to the fixed start position and sends "Msg_Ready".
    /// </summary>
    IEnumerator StopAndMove()
    {
        yield return new WaitForSeconds(0.5f);
        followCameraScript.StopFollow();
        followCameraScript.StopLook();

        Vector3 des = GameConfig.GetInstance().JianBaCenter.position + new Vector3(0.4f, 0, -2.5f);
        followCamera.DOMove(des, 2.5f).SetEase(Ease.OutSine);
        followCamera.DORotate(new Vector3(-1.5f, -8, 2), 2.5f);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(3.4f);
        seq.AppendCallback(() =>
        {
            float ry = 0;
            if (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 1)
            {
                ry = -40;
                BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().handPlayer1.gameObject.SetActive(true);
            }
            else
            {
                ry = 0;
                BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.gameObject.SetActive(true);
            }
            followCamera.DORotate(new Vector3(0, ry, 0), 0.5f);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaDown", null);

            BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().Hero.SetActive(false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", true);
        });


        seq.Append(followCamera.DOMove(new Vector3(0, 0.761f, -35.85f), 0.5f).SetEase(Ease.OutSine));
        seq.AppendCallback(() =>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Ready", null);
        });
        // Auto-kill frees the sequence after it completes.
        seq.SetAutoKill();
        seq.Play();

    }
    /// <summary>
    /// Same timing as StopAndMove, but from a higher, farther view offset (0.8, 1.5, -5.5). It
    /// always uses hand, with no turn and no "Msg_JianbaDown".
    /// </summary>
    IEnumerator StopAndMoveSp()
    {
        yield return new WaitForSeconds(0.5f);
        followCameraScript.StopFollow();
        followCameraScript.StopLook();

        float y = 1.5f;
        float z = -5.5f;
        float x = 0.8f;

        Vector3 des = GameConfig.GetInstance().JianBaCenter.position + new Vector3(x, y, z);
        followCamera.DOMove(des, 2.5f).SetEase(Ease.OutSine);
        followCamera.DORotate(new Vector3(-1.5f, -8, 2), 2.5f);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(3.4f);
        seq.AppendCallback(() =>
        {
            followCamera.DORotate(new Vector3(0, 0, 0), 0.5f);
            BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.gameObject.SetActive(true);
            BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().Hero.SetActive(false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_EnableJianbaMove", true);
        });

        seq.Append(followCamera.DOMove(new Vector3(0, 0.761f, -35.85f), 0.5f).SetEase(Ease.OutSine));
        seq.AppendCallback(() =>
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Ready", null);
        });
        seq.SetAutoKill();
        seq.Play();
    }
    public void GetHitPos(object data)
    {
        // data must be a boxed Vector3 in the first branch; the cast throws otherwise.
        if (stay) return;

        // The first branch covers GameMode 1 and any turn 1. Only GameMode 2 turn 2 reaches the
        // second, computer-aimed branch.
        if (GameConfig.GetInstance().GameMode == 1 || GameConfig.GetInstance().turn == 1)
        {
            bool isSpLevel = GameConfig.GetInstance().IsSpLevel();

            hitPos = (Vector3)data;

            if (UserData.GetInstance().HaveMiaozhun() && !isSpLevel)
            {
                hitPos = GameConfig.GetInstance().JianBaCenter.position;
            }
            float tempx = hitPos.x;
            float tempy;
            float len = GameConfig.ArrowStartLen;
            if (!isSpLevel)
            {
                // Near bullseyes may switch to the side camera. Score 11 always does. For scores 8
                // to 10, r is 0 to 9, and r < hitnum - 5 gives odds of 30%, 40% and 50%. Lower
                // scores use mode 1. When range is short, mode keeps its previous value.
                if (GameConfig.GetInstance().BowRangeEnough)
                {
                    int hitnum = CalResult();
                    if (hitnum >= 11)
                        mode = 2;
                    else
                    {
                        if (hitnum >= 8)
                        {
                            int r = UnityEngine.Random.Range(0, 10);
                            if (r < hitnum - 5)
                                mode = 2;
                            else
                                mode = 1;

                        }
                        else
                            mode = 1;
                    }
                }
            }
            else
            {
                mode = 1;
            }

            // Only the YZ-plane angle between hand-to-target and +Z is used. The start height is
            // len * tan(angle), so 45 degrees gives exactly len before clamping to 0.8 through 10.
            Vector3 temp = hitPos - BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.GetHandArrowPos();
            temp.x = 0;
            float angle = Vector3.Angle(temp, new Vector3(0, 0, 1));
            tempy = Mathf.Abs(len * Mathf.Tan(Mathf.Deg2Rad * angle));
            tempx = Mathf.Clamp(tempx, -3, 3);
            tempy = Mathf.Clamp(tempy, 0.8f, 10);

            originPos = new Vector3(tempx, tempy + 0.6f, -GameConfig.PreLen + len);
            myTransform.position = originPos;

            if (!isSpLevel)
            {
                if (!GameConfig.GetInstance().BowRangeEnough)
                {
                    // Short range: the start is raised 1.4, and the target is moved below the
                    // floor, 2.5 past the centre. The path therefore crosses y 0.2, where
                    // LateUpdate ends it.
                    myTransform.position = originPos + new Vector3(0, 1.4f, 0);
                    hitPos = new Vector3(tempx, -2.5f, GameConfig.GetInstance().JianBaCenter.position.z + 2.5f);
                    dir = hitPos - originPos;
                    dir.Normalize();
                    // The arrow's local -Y axis points along the flight direction. It stays hidden
                    // until Shoot.
                    myTransform.up = -dir;
                    gameObject.SetActive(false);
                }
                else
                {
                    dir = hitPos - originPos;
                    dir.Normalize();
                    myTransform.up = -dir;
                    gameObject.SetActive(false);
                }
            }
            else
            {
                dir = hitPos - originPos;
                dir.Normalize();
                myTransform.up = -dir;
                gameObject.SetActive(false);
            }
        }
        else if (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 2)
        {
            // Index 4 - HitNumPlayer1 picks a preset ring score from bulls, so HitNumPlayer1 0
            // reads bulls[4]. The hit lands at a random angle and a distance within that ring's
            // band.
            int huan = 5 - GameConfig.GetInstance().HitNumPlayer1 - 1;
            int bull = GameConfig.GetInstance().bulls[huan];
            float dis = GetDisByHuan(bull);
            float c = Random.Range(0f, 359f) * Mathf.Deg2Rad;
            float xo = Mathf.Cos(c) * dis;
            float yo = Mathf.Sin(c) * dis;
            hitPos = new Vector3(GameConfig.GetInstance().JianBaCenter.position.x + xo, GameConfig.GetInstance().JianBaCenter.position.y + yo, GameConfig.GetInstance().JianBaCenter.position.z);
            // Here tempx is the offset from the centre, not the world x.
            float tempx = xo;
            float tempy;
            float len = GameConfig.ArrowStartLen;

            Vector3 temp = hitPos - BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().handPlayer1.GetHandArrowPos();
            temp.x = 0;
            float angle = Vector3.Angle(temp, new Vector3(0, 0, 1));
            tempy = Mathf.Abs(len * Mathf.Tan(Mathf.Deg2Rad * angle));

            tempx = Mathf.Clamp(tempx, -3, 3);
            tempy = Mathf.Clamp(tempy, 0.8f, 10);
            originPos = new Vector3(tempx, tempy + 0.6f, -GameConfig.PreLen + len);
            myTransform.position = originPos;

            dir = hitPos - originPos;
            dir.Normalize();
            myTransform.up = -dir;
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Bands match CalResult's thresholds, so a random distance for ring 9 (0.070 to 0.1176) scores
    /// 9 again. Values below 1 give 0.6005 to 1, which scores 0.
    /// </summary>
    public float GetDisByHuan(int huan)
    {
        if (huan >= 11)
        {
            return Random.Range(0, 0.043f);
        }
        if (huan >= 10)
        {
            return Random.Range(0.043f, 0.070f);
        }
        if (huan >= 9)
        {
            return Random.Range(0.070f, 0.1176f);
        }
        if (huan >= 8)
        {
            return Random.Range(0.1176f, 0.1715f);
        }
        if (huan >= 7)
        {
            return Random.Range(0.1715f, 0.235f);
        }
        if (huan >= 6)
        {
            return Random.Range(0.235f, 0.2951f);
        }
        if (huan >= 5)
        {
            return Random.Range(0.2951f, 0.3614f);
        }
        if (huan >= 4)
        {
            return Random.Range(0.3614f, 0.4171f);
        }
        if (huan >= 3)
        {
            return Random.Range(0.4171f, 0.4797f);
        }
        if (huan >= 2)
        {
            return Random.Range(0.4797f, 0.5403f);
        }
        if (huan >= 1)
        {
            return Random.Range(0.5403f, 0.6005f);
        }
        return Random.Range(0.6005f, 1);
    }
    /// <summary>
    /// Ends the flight without parenting or camera moves; the callers start those themselves.
    /// </summary>
    public void StopFly()
    {
        stay = true;
        shoot = false;


        if (eff)
        {
            Destroy(eff);
        }
    }



}
