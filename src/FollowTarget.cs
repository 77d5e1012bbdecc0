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

    private float flag = -1f;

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
        myTransform = base.transform;
        originPos = myTransform.position;
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
        // Mode 2 slow-motion: time scale falls at 3 per second, bounces at 0.005, then rises.
        // Time.deltaTime is scaled, so both the fall and the rise slow as time slows.
        if (Mode == 2 && look && Time.timeScale < 1f)
        {
            Time.timeScale += flag * Time.deltaTime * 3f;
            if (Time.timeScale <= 0.005f)
            {
                Time.timeScale = 0.005f;
                flag = 1f;
            }
            // At 0.9 the look phase ends and the camera switches to following LookTarget. Clearing
            // look stops this block, so 0.9 stays until something else sets the scale.
            if (Time.timeScale >= 0.9f)
            {
                Time.timeScale = 0.9f;
                base.GetComponent<Camera>().fieldOfView = 60f;
                follow = true;
                look = false;
                // Height offset is 20% of the camera's height above the look target at this
                // moment.
                offset = new Vector3(0.18f, (myTransform.position.y - LookTarget.position.y) * 0.2f, -0.34f);
            }
        }
    }

    private void LateUpdate()
    {
        if (Mode == 1)
        {
            if (follow && (bool)Target)
            {
                Vector3 vector = Target.position + offset;
                vector.y = Mathf.Clamp(vector.y, 0.5f, 4f);
                vector.x = Mathf.Clamp(vector.x, -2.9f, 2.9f);
                vector.z = Mathf.Clamp(vector.z, -40f, GameConfig.GetInstance().JianBaCenter.position.z - 1f);
                // Lerp factor uses scaled deltaTime, so the camera lags more while time is slowed.
                myTransform.position = Vector3.Lerp(myTransform.position, vector, smoothing * Time.deltaTime);
                if (Time.timeScale < 1f)
                {
                    Vector3 position = myTransform.position;
                    // Full speed returns only once the camera is within 8 units of -PreLen and
                    // range is enough. Without enough range, the 0.1 set by StartFollow is not
                    // restored in this class.
                    if (position.z >= -GameConfig.PreLen + 8f && GameConfig.GetInstance().BowRangeEnough)
                    {
                        Time.timeScale = 1f;
                        base.GetComponent<Camera>().DOFieldOfView(60f, 1.3f);
                    }
                }
            }
        }
        else if (look && LookTarget != null)
        {
            // Aims slightly beyond the target along +z rather than at its exact position.
            Vector3 vector2 = LookTarget.position - myTransform.position + new Vector3(0f, 0f, 0.6f);
            vector2.Normalize();
            myTransform.forward = vector2;
        }
        else if (follow && (bool)LookTarget)
        {
            Vector3 vector3 = LookTarget.position + offset;
            vector3.y = Mathf.Clamp(vector3.y, 0.5f, 4f);
            vector3.x = Mathf.Clamp(vector3.x, -2.9f, 2.9f);
            vector3.z = Mathf.Clamp(vector3.z, -40f, GameConfig.GetInstance().JianBaCenter.position.z - 1f);
            myTransform.position = Vector3.Lerp(myTransform.position, vector3, smoothing * Time.deltaTime);
        }
    }

    public void StopFollow()
    {
        follow = false;
    }

    public void StartFollow()
    {
        follow = true;
        if (!GameConfig.GetInstance().BowRangeEnough)
        {
            // Low range slows time much more. Mode 1 never restores it, as noted in LateUpdate.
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

    public void ResetPosPVP()
    {
        myTransform.position = originPos;
        myTransform.localEulerAngles = new Vector3(0f, -40f, 0f);
    }

    public void Look(Transform t)
    {
        LookTarget = t;
        look = true;
        // Resets the direction so Update slows time first, then speeds it up.
        flag = -1f;
        Time.timeScale = 0.4f;
        // Narrow view for the slow-motion look. Update widens it back to 60.
        base.GetComponent<Camera>().fieldOfView = 44f;
    }

    public void StopLook()
    {
        LookTarget = null;
        look = false;
        follow = false;
    }

    /// <summary>
    /// Flies to the target, reports the hit, then returns to the start. Sequence intervals run on
    /// scaled time.
    /// </summary>
    public void StopAndMove()
    {
        StopFollow();
        float num = 0f;
        float num2 = -2.5f;
        float num3 = 0.4f;
        // Special levels put the camera higher, further back and further right of the target
        // centre.
        if (GameConfig.GetInstance().IsSpLevel())
        {
            num = 1.5f;
            num2 = -5.5f;
            num3 = 0.8f;
        }
        Vector3 vector = GameConfig.GetInstance().JianBaCenter.position + new Vector3(num3, num, num2);
        myTransform.DOMove(vector, 1.5f).SetEase(Ease.OutSine);
        // Runs alongside the move; the sequence below does not wait on either tween.
        myTransform.DORotate(new Vector3(-1.5f, -8f, 2f), 1.6f);
        Sequence sequence = DOTween.Sequence();
        // Starts 0.3 s after the 1.5 s move ends.
        sequence.AppendInterval(1.8f);
        sequence.AppendCallback(delegate
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_HitResult", 0);
        });
        sequence.AppendInterval(0.7f);
        sequence.AppendCallback(delegate
        {
            float num5 = 0f;
            if (GameConfig.GetInstance().GameMode == 2 && GameConfig.GetInstance().turn == 1)
            {
                num5 = -40f;
                BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().handPlayer1.gameObject.SetActive(true);
            }
            else
            {
                num5 = 0f;
                BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().hand.gameObject.SetActive(true);
            }
            myTransform.DORotate(new Vector3(0f, num5, 0f), 0.4f);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_JianbaDown", null);
            BaseAllSceneSingleton<ManagerScene>.GetInstance().CurScene.GetComponent<SceneGame>().Hero.SetActive(false);
        });
        // Fixed start position; Msg_Ready fires after this 0.4 s move.
        sequence.Append(myTransform.DOMove(new Vector3(0f, 0.761f, -35.85f), 0.4f).SetEase(Ease.OutSine));
        sequence.AppendCallback(delegate
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Ready", null);
        });
        sequence.SetAutoKill();
        sequence.Play();
    }
}
