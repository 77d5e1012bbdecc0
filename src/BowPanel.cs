/*
 * Shop page for four bow models, browsed in a loop and bought or equipped through one button, with
 * a bar for the selected bow's power. Start loads a shared effect and bow_1 to bow_4, all hidden.
 * The one-based index chooses which bow RefreshBow shows and which GameData.bowData entry and
 * UserData state RefreshUI displays. OnEquipClick updates UserData and refreshes. Enable and
 * disable toggle the effect and models, and destroy frees them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BowPanel : MonoBehaviour
{
    public Text bowName;
   
    public Text Price;
    public Text Equip;
    public GameObject PriceRoot;
    /// <summary>
    /// Holds the instances for bow_1 to bow_4 in order, so index k shows bows[k-1].
    /// </summary>
    List<GameObject> bows = new List<GameObject>();
    public Image progress;
    /// <summary>
    /// One-based selection in 1..4, used unchanged as the bowData and UserData key.
    /// </summary>
    int index = 1;
    public Button coin;

    public GameObject effect;
    public ShopToggleGroup tgroup;

    public void Awake()
    {
      
    }
    public void OnDestroy()
    {
        // Bows and effect were instantiated at the scene root, so they are freed here rather than
        // with the panel.
        Clear();
        if (effect)
        {
            GameObject.Destroy(effect);
        }
    }

    void Start()
    {

         effect= Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/shopeffect")) as GameObject;
        for (int i = 0; i < 4; i++)
        {
            // The number in the path is i+1, which matches the one-based index used everywhere
            // else.
            var path = "prefab/bow/bow_" + (i + 1);
            GameObject bow = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject(path)) as GameObject;
            bow.SetActive(false);
            bows.Add(bow);
        }

        RefreshBow();
        RefreshUI();
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickLeft()
    {
        // Wraps backward: from 1, decrementing gives 0, which becomes 4.
        index--;
        if (index == 0)
        {
            index = 4;
        }
        RefreshBow();
        RefreshUI();
    }

    public void OnClickRight()
    {
        index++;
        // Wraps forward: from 4, incrementing gives 5, which becomes 1.
        if (index == 5)
        {
            index = 1;
        }
        RefreshBow();
        RefreshUI();
    }

    public void RefreshBow()
    {

        for (int i = 0; i < 4; i++)
        {
            // Only the selected bow stays active; with index 3 that is bows[2].
            if (i + 1 == index)
            {
                bows[i].SetActive(true);
            }
            else
            {
                bows[i].SetActive(false);
            }
        }
    }

    public void RefreshUI()
    {
        bowName.text = GameData.GetInstance().bowData[index].Name;
        var info = GameData.GetInstance().bowData[index];
        Price.text = info.Price.ToString();
        // The button is enabled to equip an owned bow and disabled once that bow is equipped. For
        // an unowned bow it is enabled only when coins reach the price.
        if(UserData.GetInstance().HaveOwnBow(index))
        {
            coin.interactable = true;
            PriceRoot.SetActive(false);
            Equip.gameObject.SetActive(true);
            if (UserData.GetInstance().HaveEquipBow(index))
            {
                Equip.text = "Equiped";
                coin.interactable = false;
            }
            else
            {
                Equip.text = "Equip";
            }
        }
        else
        {
            PriceRoot.SetActive(true);
            Equip.gameObject.SetActive(false);
            if (UserData.GetInstance().GetCoin() < GameData.GetInstance().bowData[index].Price)
            {
                coin.interactable = false;
            } 
            else
            {
                coin.interactable = true;
            }
        }
        // Power is scaled by 50, so a power of 20 fills 0.4 of the bar.
        progress.fillAmount = GameData.GetInstance().bowData[index].Power / 50f;


        tgroup.RefreshToggle(index);
    }

    public void Clear()
    {
        for (int i = 0; i < 4; i++)
        {
            Destroy(bows[i]);
        }
        bows.Clear();
    }

    public void HideBows()
    {
        for(int i =0;i<4;i++)
        {
            if (bows[i])
                bows[i].SetActive(false);
        }
    }

    public void OnDisable()
    {
        // Skipped while the list is still empty, as on the first OnEnable, which runs before
        // Start.
        if (bows != null && bows.Count != 0)
        {
            HideBows();
        }
        if (effect)
        {
            effect.SetActive(false);
        }
    }

    public void OnEnable()
    {
        if (bows != null && bows.Count != 0)
        {
            RefreshBow();
        }

        if (effect)
        {
            effect.SetActive(true);
        }
    }
    

    //点击装备按钮
    public void OnEquipClick()
    {

        // This mirrors the hero page, but both the equip path and the unlock-pay-equip path play
        // the "equip" effect through PLAY_EFFECT instead of announcing a change.
        if (UserData.GetInstance().HaveOwnBow(index))
        {
            if (!UserData.GetInstance().HaveEquipBow(index))
            {
                UserData.GetInstance().EquipBow(index);
                RefreshUI();

                MicData data = new MicData("equip", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data);
            }
        }
        else
        {
            if(UserData.GetInstance().GetCoin() >= GameData.GetInstance().bowData[index].Price)
            {
                UserData.GetInstance().UnlockBow(index);
                UserData.GetInstance().AddCoin(-GameData.GetInstance().bowData[index].Price);
                UserData.GetInstance().EquipBow(index);
                RefreshUI();

                MicData data = new MicData("equip", false);
                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", data);


            }
        }
    }


}
