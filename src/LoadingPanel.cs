/*
 * Switches between the native and normal loading UI according to SDKManager.IsNativeAble,
 * requesting the loading ad only from Start.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    public GameObject NativeUI;
    public GameObject NormalUI;

    // Start is called before the first frame update
    void Start()
    {
        if (SDKManager.IsNativeAble())
        {
            NativeUI.SetActive(true);
            NormalUI.SetActive(false);
            SDKManager.ShowLoadingAD();
        }
        else
        {
            NativeUI.SetActive(false);
            NormalUI.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity runs OnEnable before Start, and again on every re-enable, so the choice of panel is
    /// refreshed without repeating the ad call.
    /// </summary>
    void OnEnable()
    {
        // Skips the switch while either panel reference is unassigned or destroyed.
        if (NativeUI && NormalUI)
        {
            if (SDKManager.IsNativeAble())
            {
                NativeUI.SetActive(true);
                NormalUI.SetActive(false);
            }
            else
            {
                NativeUI.SetActive(false);
                NormalUI.SetActive(true);
            }
        }
    }
}
