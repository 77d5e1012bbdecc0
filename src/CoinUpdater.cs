using UnityEngine;

public class CoinUpdater : MonoBehaviour {

    private UnityEngine.UI.Text coin;

    public void Awake()
    {
        // Found here, as a coin update may come before Start.
        coin = GetComponent<UnityEngine.UI.Text>();
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("Msg_CoinUpdate", OnCoinChange);
    }

    public void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("Msg_CoinUpdate", OnCoinChange);
    }

	// Use this for initialization
	void Start () {
        // A first refresh is needed because no Msg_CoinUpdate may arrive before display.
        OnCoinChange(null);
	}
	
	public void OnCoinChange(object data)
    {
        // N0 groups thousands with no decimals, so 12345 shows as "12,345" in an en-US culture.
        coin.text = string.Format("{0:N0}", UserData.GetInstance().GetCoin());
    }
}
