/*
 * Drives the chapter carousel: the page index is kept in the static ViewBigMap.MapId (0-based),
 * while chapter data and user progress are looked up with MapId + 1. Awake subscribes to
 * Msg_MapClick and OnDestroy unsubscribes, so the handler lives only as long as this object. Start
 * wires the page view callback, announces the current chapter, refreshes the labels, then scrolls
 * to the stored page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapSelect : MonoBehaviour
{
    public PageView pageView;
    /// <summary>
    /// Indexed by MapId, so it needs an entry per page; the arrow logic below treats 3 as the last
    /// page.
    /// </summary>
    public Image[] imgs = new Image[4];
    public Text StarTxt;
    public Text PrizeText;
    public Text LevelText;
    public Text UnlockText;
    public Text MapNameText;
    public GameObject Lock;
    public Button left;
    public Button right;
    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_MapClick", OnMapClick);
    }

    public void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_MapClick", OnMapClick);
    }
    // Start is called before the first frame update
    void Start()
    {
        pageView.OnPageChanged = this.OnMapChange;
        MSGCenter.GetInstance().RunListener("Msg_ChangeMap", ViewBigMap.MapId + 1);
        RefreshUI();
        // The scroll is deferred through a coroutine that yields once before calling ScrollToPage.
        StartCoroutine(ScrollTo(ViewBigMap.MapId));
    }

    // Update is called once per frame
    void Update()
    {

    }

    //滑动结束的时候自动调用该函数
    public void OnMapChange(int index)
    {
        // Only a real page change updates MapId and rebroadcasts, so reporting the same page again
        // does nothing.
        if (index != ViewBigMap.MapId)//发生变化再广播事件
        {
            ViewBigMap.MapId = index;
            MSGCenter.GetInstance().RunListener("Msg_ChangeMap", ViewBigMap.MapId + 1);
            RefreshUI();
        }
    }

    public void OnMapClick(object data)
    {
        // GameData.test opens locked chapters too; note the stage-select message carries the
        // 0-based MapId, unlike Msg_ChangeMap.
        if (UserData.GetInstance().IsChapterUnlock(ViewBigMap.MapId + 1) || GameData.test)
        {
            MSGCenter.GetInstance().RunListener("Msg_ShowStageSelect", ViewBigMap.MapId);
        }
    }
    void RefreshUI()
    {
        if (UserData.GetInstance().IsChapterUnlock(ViewBigMap.MapId + 1))
        {
            Lock.SetActive(false);
            imgs[ViewBigMap.MapId].color = Color.white;
        }
        else
        {
            // Equal channels of 0x87/255 (about 0.53) give the locked map a gray tint.
            imgs[ViewBigMap.MapId].color = new Color(0x87 / 255f, 0x87 / 255f, 0x87 / 255f);
            Lock.SetActive(true);
            UnlockText.text = GameData.GetInstance().chapterData[ViewBigMap.MapId + 1].UnlockStarNum + " stars to unlock";
        }
        string show = GameData.GetInstance().chapterData[ViewBigMap.MapId + 1].Name;
        MapNameText.text = show;
        int starNum = UserData.GetInstance().GetChapterStar(ViewBigMap.MapId + 1);
        // Each chapter counts LevelNum - 5 scored levels at three stars each; with LevelNum 20
        // this shows "x/45" stars and "x/15" medals.
        show = starNum + "/" + (GameConfig.LevelNum - 5) * 3;
        StarTxt.text = show;
        var prizeNum = UserData.GetInstance().GetChapterMetal(ViewBigMap.MapId + 1);
        show = prizeNum + "/" + (GameConfig.LevelNum - 5);
        PrizeText.text = show;
        show = UserData.GetInstance().GetUnlockLevelNum(ViewBigMap.MapId + 1) + "/" + GameConfig.LevelNum;
        LevelText.text = show;
        // Page 0 disables the left arrow and page 3 the right one; every other page enables both.
        if (ViewBigMap.MapId == 0)
        {
            left.interactable = false;
            right.interactable = true;
        }
        else if (ViewBigMap.MapId == 3)
        {
            left.interactable = true;
            right.interactable = false;
        }
        else
        {
            left.interactable = true;
            right.interactable = true;
        }
    }

    public void OnClickNext()
    {
        pageView.ScrollToNext();
    }

    public void OnClickPrevious()
    {
        pageView.ScrollToPre();
    }


    public IEnumerator ScrollTo(int page)
    {
        yield return 0.04f;
        pageView.ScrollToPage(page);
    }
}
