/*
 * Shop page for two hero models, browsed one at a time with left and right buttons and bought or
 * equipped through one button. Start loads a shared effect and both hero prefabs into heros,
 * hidden. The one-based index then picks which model RefreshArrow shows and which
 * GameData.HeroData entry and UserData ownership state RefreshUI displays. OnEquipClick changes
 * UserData and calls RefreshUI again. Enable, disable and destroy show, hide or free the models
 * and the effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowPanel : MonoBehaviour
{

    /// <summary>
    /// Filled by Start in path order; for index k, slot k-1 holds the hero that is shown.
    /// </summary>
    List<GameObject> heros = new List<GameObject>();
    public Text arrowName;
    public Text Price;
    public Text Equip;
    public GameObject PriceRoot;
    public Text desc;
    /// <summary>
    /// One-based selection, kept in 1..2 and passed unchanged as the key into HeroData, UserData
    /// and the toggle group.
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
        // The heroes and the effect were instantiated without a parent, so they do not go away
        // with this panel and are destroyed here.
        Clear();
        if (effect)
        {
            GameObject.Destroy(effect);
        }
    }

    void Start()
    {
        effect = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject("prefab/ui/shopeffect")) as GameObject;
        var path = "prefab/hero/nan";
        GameObject maleHero = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject(path)) as GameObject;
        maleHero.SetActive(false);
        heros.Add(maleHero);

        path = "prefab/hero/nv";
        GameObject femaleHero = Instantiate(BaseAllSceneSingleton<LoadingManager>.GetInstance().GetObject(path)) as GameObject;
        femaleHero.SetActive(false);
        heros.Add(femaleHero);
        // OnEnable runs before Start on first activation and skips RefreshArrow while the list is
        // empty, so this first refresh is the one that shows a model.
        RefreshArrow();
        RefreshUI();
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickLeft()
    {
        // Wraps backward: from 1, decrementing gives 0, which becomes 2.
        index--;
        if (index == 0)
        {
            index = 2;
        }
        RefreshArrow();
        RefreshUI();
    }

    public void OnClickRight()
    {
        // Wraps forward: from 2, incrementing gives 3, which becomes 1.
        index++;
        if (index == 3)
        {
            index = 1;
        }
        RefreshArrow();
        RefreshUI();
    }

    public void RefreshArrow()
    {

        for (int i = 0; i < 2; i++)
        {
            // With index 2, only heros[1] is active and heros[0] is hidden.
            if (i + 1 == index)
            {
                heros[i].SetActive(true);
            }
            else
            {
                heros[i].SetActive(false);
            }
        }
    }

    public void RefreshUI()
    {
        arrowName.text = GameData.GetInstance().HeroData[index].name;
        var info = GameData.GetInstance().HeroData[index];
        Price.text = info.price.ToString();
        // The coin button is enabled to equip an owned hero and disabled once that hero is
        // equipped. For an unowned hero it is enabled only if coins reach the price, so 80 coins
        // against a price of 100 leaves it disabled.
        if (UserData.GetInstance().HavaOwnHero(index))
        {
            coin.interactable = true;
            PriceRoot.SetActive(false);
            Equip.gameObject.SetActive(true);
            if (UserData.GetInstance().HavaEquipHero(index))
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
            if(UserData.GetInstance().GetCoin() < GameData.GetInstance().HeroData[index].price)
            {
                coin.interactable = false;
            }
            else
            {
                coin.interactable = true;
            }
        }

        // The same one-based index drives the toggle highlight, so it follows the model shown.
        tgroup.RefreshToggle(index);
    }

    public void Clear()
    {
        for (int i = 0; i < 2; i++)
        {
            Destroy(heros[i]);
        }
        heros.Clear();
    }

    public void HideArrows()
    {
        for (int i = 0; i < 2; i++)
        {
            if (heros[i])
            {
                heros[i].SetActive(false);
            }
        }
    }

    public void OnDisable()
    {
        // Before Start fills the list there is nothing to hide.
        if (heros != null && heros.Count != 0)
        {
            HideArrows();
        }
        if (effect)
        {
            effect.SetActive(false);
        }
    }

    public void OnEnable()
    {
        if (heros != null && heros.Count != 0)
        {
            RefreshArrow();
        }
        if (effect)
        {
            effect.SetActive(true);
        }
    }

    //点击装备按钮
    public void OnEquipClick()
    {

        // An owned, unequipped hero is only equipped. An unowned hero that coins cover is
        // unlocked, paid for and equipped, then refreshed so the label reads "Equiped". Both paths
        // broadcast Msg_ChangeHero with no payload. An equipped or unaffordable hero does nothing.
        if (UserData.GetInstance().HavaOwnHero(index))
        {
            if (!UserData.GetInstance().HavaEquipHero(index))
            {
                UserData.GetInstance().EquipHero(index);
                RefreshUI();

                BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeHero", null);
            }
        }
        else
        {
            if(UserData.GetInstance().GetCoin() >= GameData.GetInstance().HeroData[index].price)
            {
                UserData.GetInstance().UnlockHero(index);
                UserData.GetInstance().AddCoin(-GameData.GetInstance().HeroData[index].price);
                UserData.GetInstance().EquipHero(index);
                RefreshUI();
               BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("Msg_ChangeHero", null);
            }
        }
    }
}
