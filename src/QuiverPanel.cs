/*
 * Shows one of five images for the player's quiver level, read from UserData each time RefreshUI
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuiverPanel : MonoBehaviour
{

    public GameObject[] imgs = new GameObject[5];

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshUI()
    {
        int jiandaiLv = UserData.GetInstance().GetJiandaiLevel();
        // Levels 4 and 5 both show only imgs[4]. Levels 0 to 3 show imgs[level] alone, so level 2
        // leaves only imgs[2] active. Any other level hides all five.
        for (int i = 0; i < 5; i++)
        {
            if (jiandaiLv == 5 || jiandaiLv == 4)
            {
                imgs[4].SetActive(true);
                imgs[1].SetActive(false);
                imgs[2].SetActive(false);
                imgs[3].SetActive(false);
                imgs[0].SetActive(false);
            }
            else
            {
                imgs[4].SetActive(false);
                if (i == jiandaiLv)
                {
                    imgs[i].SetActive(true);
                }
                else
                {
                    imgs[i].SetActive(false);
                }
            }
        }
    }
}
