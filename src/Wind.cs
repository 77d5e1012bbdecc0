/*
 * Shows the current wind from GameConfig. WindDir 0 turns the arrow 180 degrees, and any other
 * value leaves it unrotated. The strength is printed with one decimal, so 3 shows as "3.0".
 */
using UnityEngine;
using UnityEngine.UI;

public class Wind : MonoBehaviour 
{
    public GameObject wind;
    public Text num;
	void Start () {
        FreshWind();
	}
	
	void Update () {
	
}

    void OnEnable()
    {

    }

    public void FreshWind()
    {
        if (null != num)
        {
            if (GameConfig.GetInstance().WindDir==0)
            {
                wind.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else
            {
                wind.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            num.text = string.Format("{0:N1}", GameConfig.GetInstance().Wind);
        }
    }
}
