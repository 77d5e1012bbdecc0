/*
 * Main menu view. It syncs the sound and music toggles with SoundManager and shows the banner.
 * Menu clicks are sent to other views through the Msg_GoTo broadcast, after which this view
 * destroys itself. The daily sign-in panel opens on its own when arriving from loading with no
 * sign-in today.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ViewStart : MonoBehaviour, LayerOderInterface
{
    public Toggle Sound;
    public Toggle Music;
    GameObject dailyPanel;
    public Button daily;
    public Button mission;
    /// <summary>
    /// These stay true only when Start finds the matching setting off; the next OnSoundClick or
    /// OnMusicClick call is then ignored once and clears the flag.
    /// </summary>
    private bool initSound = true;
    private bool initMusic = true;

    void Start()
    {
        SDKManager.HideNative();
        LayerOderManager.GetInstance().Push(this);

        if (SoundManager.GetInstance().isBGMOpen())
        {
            Music.isOn = true;
            initMusic = false;
        }
        else
        {
            Music.isOn = false;
        }

        if (SoundManager.GetInstance().isEffectOpen())
        {
            Sound.isOn = true;
            initSound = false;
        }
        else
        {
            Sound.isOn = false;
        }

        SDKManager.ShowBanner();
        


        // Opens the daily panel on its own only when the previous view was loading and today's
        // sign-in hasn't happened.
        if(BaseAllSceneSingleton<LoadingManager>.GetInstance().lastView=="loading"
            && !UserData.GetInstance().IsSignToday()){
            OnClickDaily();
        }
    }

    void OnDestroy()
    {
        LayerOderManager.GetInstance().Remove(this);
    }

    void Update()
    {

    }

    public void OnClickStart()
    {
        daily.interactable = false;
        mission.interactable = false;
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "map");

        Destroy(this.gameObject);
    }


    public void OnClickShop()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "shop");

        Destroy(this.gameObject);
    }

    public void OnSoundClick(bool b)
    {
        if(initSound){
            initSound = false;
            return;
        }
   
            // Each accepted call flips the saved effect state and ignores the toggle's new value
            // b.
            if (SoundManager.GetInstance().isEffectOpen())
            {
                SoundManager.GetInstance().CloseEffect();
            }
            else
            {
                SoundManager.GetInstance().OpenEffect();
            }
           
    }
    public void OnMusicClick(bool b)
    {
        if(initMusic){
            initMusic = false;
            return;
        }

        if( SoundManager.GetInstance().isBGMOpen()){
            SoundManager.GetInstance().CloseBGM();
        }else{
            SoundManager.GetInstance().OpenBGM();
            // Turning music on also starts background playback again.
            SoundManager.GetInstance().PlayBGM(true);
        }
    }
    public void OnBack()
    {
        SDKManager.Exit();
    }
    public void OnClickPvp(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "pvp");
        Destroy(this.gameObject);
    }

    public void OnClickDaily(){
        dailyPanel = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/dailyPanel")) as GameObject;
        dailyPanel.transform.SetParent(this.transform.parent, false);
        // Sibling index 2 sets where the daily panel sits among the parent's children, which
        // decides its draw order relative to them.
        dailyPanel.transform.SetSiblingIndex(2);
    }

}
