using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the daily panel: shows one of three states (signed, can sign today, locked) and the
/// day's coins.
/// </summary>
public class DailyButton : MonoBehaviour {

	public GameObject signed;
	public GameObject today;
	public GameObject locked;
	public Text coinText;

	public void SignedDay(){
		Show (true, false, false);
	}

	public void CanSignDay(){
		Show (false, true, false);
	}

	public void CannotSignDay(){
		Show (false, false, true);
	}

	void Show(bool s, bool t, bool l){
		signed.SetActive (s);
		today.SetActive (t);
		locked.SetActive (l);
	}

	public void InitCoin(int coin){
		coinText.text = coin.ToString ();
	}
}
