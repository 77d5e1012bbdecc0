/*
 * Drives the menu's mission button, which shows one of three states from the player's saved
 * mission: none taken (pick one), taken and finished (collect), or running (countdown and progress
 * bar). InitUI reads the saved mission type and start time and sets the state. It runs at start
 * and whenever Msg_GetMission or Msg_CompleteMission is broadcast. While a mission runs, Update
 * refreshes the countdown once a second and falls back to InitUI when time is up. A click opens a
 * MissionPanel for choosing or collecting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MissionButton : MonoBehaviour
{

    public GameObject CangetMission;
    public GameObject CangetReward;
    public GameObject Doing;
    public Text time;

    public GameObject progressObj;
    public Image progressImage;

    public Button self;

    private bool complete = false;
    /// <summary>
    /// 0 means no mission is taken; any other value is a key into GameData's MissionData.
    /// </summary>
    private int missionType = 0;
    private int timeOffset = 0;
    private DateTime lastTime;
    /// <summary>
    /// Sums unscaled frame time, so the once-a-second refresh keeps running even when the game's
    /// time scale is slowed or stopped.
    /// </summary>
    private float counter = 0;

    void Awake()
    {
        // Registered here and removed in OnDestroy, so a destroyed button is not left subscribed
        // to either message.
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_GetMission", this.OnGetMission);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_CompleteMission", this.OnComplete);
    }

    void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_GetMission", this.OnGetMission);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_CompleteMission", this.OnComplete);
    }

    // Use this for initialization
    void Start()
    {
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.unscaledDeltaTime;
        if (counter >= 1.0f)
        {
            counter = 0;
            if (missionType != 0 && !complete)
            {
                // Remaining time is the mission duration minus the time elapsed since its start: a
                // duration of 600 with 450 elapsed leaves 150. At 0 or below, InitUI re-reads the
                // saved state, which shows the collect view once the mission is complete.
                timeOffset = GameData.GetInstance().MissionData[UserData.GetInstance().GetLastMissionType()].time - UserData.GetTimeOffset(DateTime.Now, lastTime);
                if (timeOffset <= 0)
                {
                    InitUI();
                }
                else
                {
                    time.text = UtilFunction.ConvertToTimeStr(timeOffset);
                    // Fill is elapsed over duration, so 450 of 600 gives 0.75.
                    progressImage.fillAmount = (float)UserData.GetTimeOffset(DateTime.Now, lastTime) / (float)GameData.GetInstance().MissionData[missionType].time;
                }
            }
        }

    }

    public void InitUI()
    {
        missionType = UserData.GetInstance().GetLastMissionType();
        lastTime = UserData.GetInstance().GetLastMissionTime();
        if (missionType == 0)
        {
            CangetMission.SetActive(true);
            CangetReward.SetActive(false);
            Doing.SetActive(false);
            complete = false;
            self.interactable = true;
            time.gameObject.SetActive(false);
            progressObj.SetActive(true);
            progressImage.fillAmount = 1.0f;
        }
        else if (UserData.GetInstance().IsLastMissionComplete())
        {
            CangetMission.SetActive(false);
            CangetReward.SetActive(true);
            Doing.SetActive(false);
            time.text = "COMPLETE";
            complete = true;
            self.interactable = true;
            time.gameObject.SetActive(true);
            progressObj.SetActive(true);
            progressImage.fillAmount = 1.0f;
        }
        else
        {
            CangetMission.SetActive(false);
            CangetReward.SetActive(false);
            Doing.SetActive(true);
            progressObj.SetActive(true);
            timeOffset = GameData.GetInstance().MissionData[missionType].time - UserData.GetTimeOffset(DateTime.Now, lastTime);
            time.text = UtilFunction.ConvertToTimeStr(timeOffset);
            complete = false;
            // Clicks are blocked while the mission runs; only the none and complete states accept
            // them.
            self.interactable = false;
            time.gameObject.SetActive(true);
            progressImage.fillAmount = (float)UserData.GetTimeOffset(DateTime.Now, lastTime) / (float)GameData.GetInstance().MissionData[missionType].time;
        }
    }

    public void OnClickMission()
    {
        if (missionType == 0)
        {
            // Mode 1 offers a randomly picked mission to start; mode 2 shows the taken mission for
            // collecting. Both panels are attached under the button's grandparent.
            int index = UserData.GetInstance().RandMission();
            int mode = 1;
            GameObject missionPanel = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/missionPanel")) as GameObject;
            missionPanel.transform.SetParent(this.transform.parent.parent, false);
            missionPanel.GetComponent<MissionPanel>().mode = mode;
            missionPanel.GetComponent<MissionPanel>().curIndex = index;
        }
        else
        {
            int index = missionType;
            int mode = 2;
            GameObject missionPanel = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/missionPanel")) as GameObject;
            missionPanel.transform.SetParent(this.transform.parent.parent, false);
            missionPanel.GetComponent<MissionPanel>().mode = mode;
            missionPanel.GetComponent<MissionPanel>().curIndex = index;
        }

    }


    public void OnComplete(object data)
    {
        InitUI();
    }

    public void OnGetMission(object data)
    {
        InitUI();
    }
}
