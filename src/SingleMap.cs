using UnityEngine;

public class SingleMap : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sends no payload; MapSelect opens whichever chapter is currently shown.
    /// </summary>
    public void OnMapClick()
    {
        MSGCenter.GetInstance().RunListener("Msg_MapClick", null);
    }
}
