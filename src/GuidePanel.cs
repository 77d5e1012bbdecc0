/*
 * Shows a guide overlay that turns on one of two children, chosen by mode. The overlay stays until
 * "Msg_RemoveGuide" arrives, then destroys itself 0.1 s later. It registers with LayerOderManager,
 * but OnBack is empty, so back does nothing while it is shown.
 */
using UnityEngine;
using System.Collections;

public class GuidePanel : MonoBehaviour,LayerOderInterface {

    /// <summary>
    /// Must be set before Start runs. A value of 1 shows bowsight; any other value, including the
    /// default 0, shows wind.
    /// </summary>
    public int mode
    {
        get;set;
    }

    public GameObject bowsight;

    public GameObject wind;

    public void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_RemoveGuide", OnRemoveGuide);
    }

    public void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_RemoveGuide", OnRemoveGuide);
        // Both the message listener and the layer entry are removed here, so neither outlives the
        // panel.
        LayerOderManager.GetInstance().Remove(this);
    }

    public void OnBack()
    {
    }

    // Use this for initialization
    void Start()
    {
        if(mode == 1)
        {
            bowsight.SetActive(true);
            wind.SetActive(false);
        }else
        {
            bowsight.SetActive(false);
            wind.SetActive(true);
        }

        LayerOderManager.GetInstance().Push(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnRemoveGuide(object data)
    {
        StartCoroutine(DelayDestroy());
    }

    public IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(this.gameObject);
    }

}
