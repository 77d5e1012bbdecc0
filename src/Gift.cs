/*
 * Gift box that hides itself through ShowBoom and reappears whenever Msg_GiftBoxRefresh is
 * broadcast, with isDie recording which of the two states it is in.
 */
using UnityEngine;

public class Gift : MonoBehaviour
{

    public int score;

    public bool isDie = false;


    private MeshRenderer mesh;

    public void Awake()
    {
        MSGCenter.GetInstance().Register("Msg_GiftBoxRefresh", OnRefreshBox);
    }

    public void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_GiftBoxRefresh", OnRefreshBox);
    }

    public void OnRefreshBox(object data)
    {
        // Restores the renderer, the flag and the active state together.
        mesh.enabled = true;
        isDie = false;
        gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowBoom()
    {
        isDie = true;
        gameObject.SetActive(false);
    }
}
