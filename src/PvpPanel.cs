/*
 * PvP screen that holds one child panel under root: first the ready panel, then the match panel.
 * It sets GameMode to 2 when it starts. Msg_ShowPvpMatch swaps the ready panel for the match panel
 * and Msg_HidePvpBack hides the back button. Back from the match panel returns to the ready panel,
 * and back from the ready panel leaves to the start screen. Its handlers are registered in Awake
 * and removed in OnDestroy, along with its layer-stack entry.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;
using UnityEngine.UI;
using DG.Tweening;
public class PvpPanel :MonoBehaviour,LayerOderInterface {
    public Transform root;
    private GameObject ready;
    private GameObject match;
    public GameObject BackBtn;
    public void Awake(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register ("Msg_ShowPvpMatch", ShowPvpMatch);
        BaseAllSceneSingleton<MSGCenter>.GetInstance ().Register ("Msg_HidePvpBack", HideBack);
    }
    public void OnDestroy(){
        BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove ("Msg_ShowPvpMatch", ShowPvpMatch);
        BaseAllSceneSingleton<MSGCenter>.GetInstance ().Remove ("Msg_HidePvpBack", HideBack);
        LayerOderManager.GetInstance ().Remove (this);
    }
	// Use this for initialization
	void Start () {
        GameConfig.GetInstance().GameMode = 2;
        AddReadyLayerDelay();
        LayerOderManager.GetInstance().Push(this);
	}

    public void OnBack()
    {
        OnClickBack();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AddReadyLayer()
    {
        if (root)
        {
            // Both panel builders do nothing when root is missing, so ready and match stay as they
            // were.
            ready = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/pvpReadyPanel")) as GameObject;
            ready.transform.SetParent(root, false);

        }
    }

    public void AddReadyLayerDelay()
    {
        if (root)
        {
            ready = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/pvpReadyPanel")) as GameObject;
            ready.transform.SetParent(root, false);
            // Kept hidden and shown by DelayMap 0.2 s later.
            ready.SetActive(false);
            StartCoroutine(DelayMap(ready));
        }
    }

    public void AddMatchLayer()
    {
        if (root)
        {
            match = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/pvpMatchPanel")) as GameObject;
            match.transform.SetParent(root, false);

        }
    }

    public void AddSelectStageDelay()
    {
        if (root)
        {
            match = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/pvpMatchPanel")) as GameObject;
            match.transform.SetParent(root, false);
            match.SetActive(false);
            StartCoroutine(DelayMap(match));
        }
    }

    public void OnClickBack()
    {
        // A match panel present means the player is matching, so back steps back to a fresh ready
        // panel instead of leaving.
        if (match)
        {
            Destroy(match);
            match = null;
            AddReadyLayer();
            // The back button may have been hidden when an opponent was found.
            BackBtn.SetActive(true);
        }
        else
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "start");
            Destroy(gameObject);
        }
        
    }

    public void OnClickShop()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_GoTo", "shop");
        Destroy(gameObject);
    }

    public IEnumerator DelayMap(GameObject ob)
    {
        yield return new WaitForSeconds(0.2f);
        // The object may be destroyed during the wait, so it is checked before being shown.
        if (ob)
        {
            ob.SetActive(true);
        }
    }

    public void ShowPvpMatch(object data)
    {
        if (ready)
        {
            // The ready panel is destroyed before the match panel is built, so only one is under
            // root.
            Destroy(ready);
        }
        AddMatchLayer();
    }

    public void HideBack(object data)
    {
        BackBtn.SetActive(false);
    }
}
