/*
 * Popup that either offers a mission to start or lets the player collect a finished one. Which it
 * does depends on mode and curIndex, which the opener sets before Start runs. Start registers the
 * panel with LayerOderManager, fills in the texts and picture, moves the background out of view
 * and slides it in. Starting a mission saves it, slides the panel out and destroys it. Collecting
 * completes the mission, slides out, then refills the panel with a new random mission and slides
 * back in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MissionPanel : MonoBehaviour, LayerOderInterface
{
    public Text ButtonTxt;
    public Text MissionTitle;
    public Text MissionDesc;
    public Text MissionReward;
    public RectTransform bg;

    public List<GameObject> pics = new List<GameObject>();

    //MissionPanel的mode，mode=1代表选择任务，mode=2代表完成任务
    public int curIndex { get; set; }
    public int mode { get; set; }
    void Start()
    {
        LayerOderManager.GetInstance().Push(this);
        InitUI();
        // Shifted 1700 units up so the entrance tween starts off-screen; IntoAct then moves it to
        // (0, 100) after a short delay.
        bg.anchoredPosition += new Vector2(0, 1700);
        StartCoroutine(IntoAct());
    }

    void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }
    public void OnBack()
    {
        OnClickClose();
    }

    void Update()
    {

    }
    //根据mode和curIndex确定UI上有什么
    private void InitUI(){
        if (mode == 1)
        {
            ButtonTxt.text = "START";
        }
        else
        {
            ButtonTxt.text = "COLLECT";
        }
        //根据curIndex切换图片
        for (int i=0, count=pics.Count; i<count;  i++)
        {
            // curIndex counts from 1, so picture i belongs to mission i + 1: mission 3 shows
            // pics[2] and hides the rest.
            if (i + 1 == curIndex)
            {
                pics[i].SetActive(true);
            }
            else
            {
                pics[i].SetActive(false);
            }
        }
        //设置文本
        MissionTitle.text = GameData.GetInstance().MissionData[curIndex].name;
        MissionDesc.text = GameData.GetInstance().MissionData[curIndex].desc;
        MissionReward.text = "+" + GameData.GetInstance().MissionData[curIndex].reward.ToString();

    }

    //界面进入动画
    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }
    //用于刷新后界面进入动画
    public IEnumerator IntoAct1()
    {
        yield return new WaitForSeconds(0.1f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }
    //界面出去动画
    public void OutToAct()
    {
        Sequence mSequence = DOTween.Sequence();
        mSequence.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // Destroying inside the callback lets the exit tween finish first; OnDestroy then removes
        // the panel from LayerOderManager.
        mSequence.AppendCallback(delegate()
        {
            Destroy(this.gameObject);
        });
        mSequence.SetAutoKill(true);
        mSequence.Play();
    }
    //用于刷新后界面消失动画
    public void OutToAndFreshIn()
    {
        Sequence mSequence = DOTween.Sequence();
        mSequence.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        mSequence.AppendCallback(delegate()
        {
            // The panel is not destroyed here; it is reused in mode 1 with a freshly picked
            // mission.
            curIndex = UserData.GetInstance().RandMission();
            mode = 1;
            InitUI();
            StartCoroutine(IntoAct1());
        });
        mSequence.SetAutoKill(true);
        mSequence.Play();
    }

    public void OnClickMid()
    {
        if (mode == 1)
        {
            OutToAct();
            UserData.GetInstance().GetMission(curIndex);

        }
        else
        {
            
            UserData.GetInstance().CompleteMission(curIndex);
            OutToAndFreshIn();
        }

    }
    public void OnClickClose()
    {
        OutToAct();
    }
}
