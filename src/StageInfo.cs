/*
 * Shows a stage summary panel filled from GameConfig and GameData, with the stage, score targets,
 * best record and one check mark per completed task. Start fills the texts, lifts the panel off
 * screen, slides it in after a short delay and registers the panel with LayerOderManager.
 * OnDestroy unregisters it. OnClickOK slides the panel out, sends "Msg_StartAnim" and destroys it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StageInfo : MonoBehaviour, LayerOderInterface
{
    public Text level;
    public Text task1;
    public Text task2;
    public Text task3;
    public GameObject gou1;
    public GameObject gou2;
    public GameObject gou3;
    public Text MetalScore;
    public Text BestScore;
    public RectTransform bg;
    // Use this for initialization
    void Start()
    {
        Init();
        // Lifts the panel 1700 units above its layout position; IntoAct then tweens to the
        // absolute point (0,100), not back by an offset.
        bg.anchoredPosition = bg.anchoredPosition + new Vector2(0,1700f);
        StartCoroutine(IntoAct());
        LayerOderManager.GetInstance().Push(this);
    }
    void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }
    public void OnBack()
    {
        
    }
    // Update is called once per frame
    void Update()
    {

    }
    void Init()
    {
        level.text = "STAGE " + GameConfig.GetInstance().config.Level;
        MetalScore.text = "MetalScore:" + GameConfig.GetInstance().config.MetalScore;
        BestScore.text = "Record:" + GameConfig.GetInstance().data.Score;
        // Each check mark mirrors one completion flag in the saved data: shown when true, hidden
        // otherwise.
        if (GameConfig.GetInstance().data.OneComplete)
        {
            gou1.SetActive(true);
        }
        else
        {
            gou1.SetActive(false);
        }
        if (GameConfig.GetInstance().data.TwoComplete)
        {
            gou2.SetActive(true);
        }
        else
        {
            gou2.SetActive(false);
        }
        if (GameConfig.GetInstance().data.ThreeComplete)
        {
            gou3.SetActive(true);
        }
        else
        {
            gou3.SetActive(false);
        }
        // Task one always uses description type 1 plus a score target, while tasks two and three
        // read their type from the config and append a count.
        task1.text = GameData.GetInstance().GetTaskDesc(1)+GameConfig.GetInstance().config.TaskOneScore;
        task2.text = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskTwoType) + GameConfig.GetInstance().config.TaskTwoNum;
        task3.text = GameData.GetInstance().GetTaskDesc(GameConfig.GetInstance().config.TaskThreeType) + GameConfig.GetInstance().config.TaskThreeNum;
    }
    public void OnClickOK()
    {
        OutToAct();
    }
    public IEnumerator IntoAct()
    {
        yield return new WaitForSeconds(0.3f);
        bg.DOAnchorPos(new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
    }
    public void OutToAct()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(bg.DOAnchorPos(new Vector2(0, 1800), 0.3f).SetEase(Ease.OutSine));
        // The start message waits until the slide-out ends, and destroying here triggers
        // OnDestroy, which unregisters the panel.
        seq.AppendCallback(delegate ()
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_StartAnim", null);
            Destroy(this.gameObject);
        });
        seq.SetAutoKill(true);
        seq.Play();
    }
}
