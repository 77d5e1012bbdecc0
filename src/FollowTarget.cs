/*
 * Camera controller with two modes chosen by Mode, which Start sets to 1. In Mode 1 the camera
 * follows Target, clamped to a box that ends just before JianBaCenter, and brings Time.timeScale
 * back to 1 once it has moved far enough. Otherwise, Look starts a slow-motion shot: Update lowers
 * the time scale and then raises it, LateUpdate aims the camera at LookTarget, and at 0.9 the
 * camera switches to following LookTarget. StopAndMove runs a DOTween timeline that frames
 * JianBaCenter, sends the hit, jianba-down and ready messages, and moves the camera back.
 */
using System;
using UnityEngine;
using DG.Tweening;
public class FollowTarget : MonoBehaviour
{
    public Transform Target
    {
        get;
        set;
    }

    public int Mode
    {
        get;
        set;
    }

    public Transform LookTarget
    {
        get;
        set;
    }

    public float smoothing = 5f;

    private Transform myTransform;

    public Vector3 offset;

    public Vector3 min;

    public Vector3 max;

    /// <summary>
    /// Sign of the time-scale ramp in Update: -1 lowers Time.timeScale and +1 raises it. Look
    /// resets it to -1.
    /// </summary>
    private float timeScaleDirection = -1f;

    /// <summary>
    /// Position captured in Start. ResetPos and ResetPosPVP restore it.
    /// </summary>
    private Vector3 originPos;

    private bool follow;

    private bool look;

    public void Awake()
    {
    }

    public void OnDestroy()
    {
    }

    private void Start()
    {
        Mode = 1;
        myTransform = transform;
        originPos = myTransform.position;
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
        // The ramp runs only while time is slowed. Time.deltaTime is itself scaled by
        // Time.timeScale, so each step gets smaller as time slows: at scale 0.4 and a 1/60 s
        // frame, a step is about 0.4/60*3 = 0.02.
        if (Mode == 2 && look && Time.timeScale < 1f)
        {
            Time.timeScale += timeScaleDirection * Time.deltaTime * 3f;
            // At the floor of 0.005 the direction flips, so time starts speeding back up.
            if (Time.timeScale <= 0.005f)
            {
                Time.timeScale = 0.005f;
                timeScaleDirection = 1f;
            }
            // At 0.9 the slow-motion shot ends and following takes over. The offset's Y becomes a
            // fifth of the camera's height above LookTarget: a camera at y 2 and a target at y 1
            // give 0.2.
            if (Time.timeScale >= 0.9f)
            {
                Time.timeScale = 0.9f;
                GetComponent<Camera>().fieldOfView = 60f;
                follow = true;
                look = false;
                offset = new Vector3(0.18f, (myTransform.position.y - LookTarget.position.y) * 0.2f, -0.34f);
            }
        }
    }

    private void LateUpdate()
    {
        if (Mode == 1)
        {
            if (follow && Target)
            {
                Vector3 desiredPos = Target.position + offset;
                // Keeps the camera within y 0.5 to 4, x -2.9 to 2.9, and z from -40 to one unit
                // short of JianBaCenter.
                desiredPos.y = Mathf.Clamp(desiredPos.y, 0.5f, 4f);
                desiredPos.x = Mathf.Clamp(desiredPos.x, -2.9f, 2.9f);
                desiredPos.z = Mathf.Clamp(desiredPos.z, -40f, GameConfig.GetInstance().JianBaCenter.position.z - 1f);
                myTransform.position = Vector3.Lerp(myTransform.position, desiredPos, smoothing * Time.deltaTime);
                if (Time.timeScale < 1f)
                {
                    // Normal speed returns only when the camera has passed z = -GameConfig.PreLen
                    // + 8 and BowRangeEnough is true. If BowRangeEnough is false, this block never
                    // restores the scale.
                    if (myTransform.position.z >= -GameConfig.PreLen + 8f && GameConfig.GetInstance().BowRangeEnough)
                    {
                        Time.timeScale = 1f;
                        GetComponent<Camera>().DOFieldOfView(60f, 1.3f);
                    }
                }
            }
        }
        else if (look && LookTarget != null)
        {
            // The extra 0.6 on Z aims the camera at a point just past the target along +Z.
            Vector3 lookDir = LookTarget.position - myTransform.position + new Vector3(0f, 0f, 0.6f);
            lookDir.Normalize();
            myTransform.forward = lookDir;
        }
        else if (follow && LookTarget)
        {
            // Uses the same clamping as Mode 1, but the target is LookTarget. Update enables this
            // branch when it ends the slow-motion shot.
            Vector3 desiredPos = LookTarget.position + offset;
            desiredPos.y = Mathf.Clamp(desiredPos.y, 0.5f, 4f);
            desiredPos.x = Mathf.Clamp(desiredPos.x, -2.9f, 2.9f);
            desiredPos.z = Mathf.Clamp(desiredPos.z, -40f, GameConfig.GetInstance().JianBaCenter.position.z - 1f);
            myTransform.position = Vector3.Lerp(myTransform.position, desiredPos, smoothing * Time.deltaTime);
        }
    }

    public void StopFollow()
    {
        follow = false;
    }

    /// <summary>
    /// Starts following in slow motion: 0.1 when BowRangeEnough is false, 0.6 otherwise. LateUpdate
    /// in Mode 1 brings the scale back to 1.
    /// </summary>
    public void StartFollow()
    {
        follow = true;
        if (!GameConfig.GetInstance().BowRangeEnough)
        {
            Time.timeScale = 0.1f;
        }
        else
        {
            Time.timeScale = 0.6f;
        }
    }

    public void ResetPos()
    {
        myTransform.position = originPos;
        myTransform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// The -40 yaw matches the yaw StopAndMove uses for player 1's turn in GameMode 2.
    /// </summary>
    public void ResetPosPVP()
    {
        myTransform.position = originPos;
        myTransform.localEulerAngles = new Vector3(0f, -40f, 0f);
    }

    /// <summary>
    /// Update ramps the time scale down from 0.4 only when Mode is 2. The narrowed 44 field of view
    /// is reset to 60 when the ramp reaches 0.9.
    /// </summary>
    public void Look(Transform t)
    {
        LookTarget = t;
        look = true;
        timeScaleDirection = -1f;
        Time.timeScale = 0.4f;
        GetComponent<Camera>().fieldOfView = 44f;
    }

    public void StopLook()
    {
        LookTarget = null;
        look = false;
        follow = false;
    }

    /// <summary>
    /// Stops following, then moves the camera over 1.5 s to a view point offset from JianBaCenter.
    /// IsSpLevel uses a larger, higher and farther-back offset.
    /// </summary>
    public void StopAndMove()
    {
        StopFollow();
        float offsetY = 0f;
        float offsetZ = -2.5f;
        float offsetX = 0.4f;
        if (GameConfig.GetInstance().IsSpLevel())
        {
            offsetY = 1.5f;
            offsetZ = -5.5f;
            offsetX = 0.8f;
        }
        Vector3 viewPos = GameConfig.GetInstance().JianBaCenter.position + new Vector3(offsetX, offsetY, offsetZ);
        myTransform.DOMove(viewPos, 1.5f).SetEase(Ease.OutSine);
        myTransform.DORotate(new Vector3(-1.5f, -8f, 2f), 1.6f);
        // These tweens start at the same time as the move above. Msg_HitResult fires at 1.8 s. At
        // 2.5 s the camera turns to the current player's yaw, the matching hand is shown, Hero is
        // hidden and Msg_JianbaDown is sent. A 0.4 s move to the start position follows, and then
        // Msg_Ready is sent.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.8f);
        sequence.AppendCallback(delegate
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", 0);
        });
        sequence.AppendInterval(0.7f);
        sequence.AppendCallback(delegate
        {
            float yaw;
            if (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 1)
            {
                yaw = -40f;
                BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().handPlayer1.gameObject.SetActive(true);
            }
            else
            {
                yaw = 0f;
                BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.gameObject.SetActive(true);
            }
            myTransform.DORotate(new Vector3(0f, yaw, 0f), 0.4f);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaDown", null);
            BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().Hero.SetActive(false);
        });
        sequence.Append(myTransform.DOMove(new Vector3(0f, 0.761f, -35.85f), 0.4f).SetEase(Ease.OutSine));
        sequence.AppendCallback(delegate
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Ready", null);
        });
        sequence.SetAutoKill();
        sequence.Play();
    }
}
