/*
 * Makes one toggle in a list show as on, chosen by a 1-based index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopToggleGroup : MonoBehaviour {

    public List<Toggle> toggles = new List<Toggle>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void RefreshToggle(int index)
    {
        int count = toggles.Count;
        for (int i = 0; i < count; i++)
        {
            // Index 1 selects toggles[0]. An index of 0 or past the end leaves every toggle off.
            if (index - 1 == i)
            {
                toggles[i].isOn = true;
            }
            else
            {
                toggles[i].isOn = false;
            }
        }
    }
}
