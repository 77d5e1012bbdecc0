using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop tab toggle that broadcasts its name when switched on.
/// </summary>
public class ChildPanel : MonoBehaviour
{

    public string name;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnValueChange(bool b)
    {
        // Only the toggle being turned on reports, so a tab change sends one message.
        if(b)
        {
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ShopChangeTab", name);

        }
    }
}
