/*
 * Shop root that switches among the bow, arrow and third panels when Msg_ShopChangeTab arrives
 * (ChildPanel toggles send their name), and returns to the previous view on back. It stays
 * registered with LayerOderManager from Start until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class shopPanel : MonoBehaviour, LayerOderInterface
{

    public GameObject BowPanel;
    public GameObject ArrowPanel;
    public GameObject ComPanel;
    // Use this for initialization

    public void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_ShopChangeTab", OnTabChange);
    }

    public void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_ShopChangeTab", OnTabChange);
        LayerOderManager.GetInstance().Remove(this);
    }

    void Start()
    {
        // Each opening starts on the bow tab, whatever tab was shown before.
        this.BowPanel.SetActive(true);
        this.ArrowPanel.SetActive(false);
        this.ComPanel.SetActive(false);
        LayerOderManager.GetInstance().Push(this);
    }

    public void OnBack()
    {
        OnClickBack();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTabChange(object data)
    {
        string s = (string)data;

        // Only "bow" and "arrow" are matched; any other name, including null, shows ComPanel.
        if(s == "bow")
        {
            BowPanel.SetActive(true);
            ArrowPanel.SetActive(false);
            ComPanel.SetActive(false);            
        }
        else if(s == "arrow")
        {
            BowPanel.SetActive(false);
            ArrowPanel.SetActive(true);
            ComPanel.SetActive(false);
        }
        else
        {
            BowPanel.SetActive(false);
            ArrowPanel.SetActive(false);
            ComPanel.SetActive(true);
        }
    }

    public void OnClickBack()
    {
        // Unity applies Destroy at the end of the frame, so the navigation message below still
        // runs.
        Destroy(this.gameObject);

        var lastView = BaseAllSceneSingleton<LoadingManager>.GetInstance().lastView;
        // Backing out of the shop when it was opened from "game" goes to "map" instead.
        if (lastView == "game")
        {
            lastView = "map";
        }
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", lastView);
    }
}
