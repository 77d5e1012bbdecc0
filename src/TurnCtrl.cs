/*
 * Shows whose turn it is, with a marker chosen by that side's hit count. After one second it hides
 * itself and sends Msg_Player1Shoot. It shows again each time it is made active.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;
public class TurnCtrl : MonoBehaviour {
    public GameObject Player1Turn;
    public GameObject YouTurn;
    public GameObject[] turns = new GameObject[5];
	// Use this for initialization
	void Start () {
        ShowTurn();
	}

    void OnEnable()
    {
        if (YouTurn != null)
        {
            ShowTurn();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowTurn()
    {
        if (GameConfig.GetInstance().turn == 1)
        {
            YouTurn.SetActive(true);
            Player1Turn.SetActive(false);
            // The marker is 5 minus the hits, so 3 hits show turns[2]; 0 hits gives 5, which is
            // past the loop, so no marker shows.
            int index = 5 - GameConfig.GetInstance().HitNum;
            for (int i = 0; i < 5; i++)
            {
                if (i == index)
                {
                    turns[i].SetActive(true);
                }
                else
                {
                    turns[i].SetActive(false);
                }
            }
        }
        else
        {
            YouTurn.SetActive(false);
            Player1Turn.SetActive(true);
            // Same rule as above, using the other side's hit count.
            int index = 5 - GameConfig.GetInstance().HitNumPlayer1;
            for (int i = 0; i < 5; i++)
            {
                if (i == index)
                {
                    turns[i].SetActive(true);
                }
                else
                {
                    turns[i].SetActive(false);
                }
            }
        }
        StartCoroutine(DelayHide());
    }

    public IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(1);
        // Hiding the object is why OnEnable shows the turn again on the next activation.
        gameObject.SetActive(false);
        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_Player1Shoot", null);
    }
}
