/*
 * A shop panel that cycles through five items numbered 1 to 5 and shows the price, buy state or
 * equip state of the current one. Item 1 is a quiver upgrade with levels up to 5, item 2 is a
 * one-time purchase, and items 3 to 5 are effects that are bought once and then equipped. Left and
 * right clicks move the shared index and call RefreshUI, which rebuilds the whole view from
 * UserData and GameData. OnEquipClick spends coins, changes UserData for the current item and then
 * calls RefreshUI so the view matches the new state.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ComPanel : MonoBehaviour {
    public Text comName;
    public Text Price;
    public Text Equip;
    public GameObject PriceRoot;
    public Button coin;
    public GameObject quiver;
    public GameObject miaozhun;
    public GameObject eff1;
    public GameObject eff2;
    public GameObject eff3;
    public QuiverPanel quiverpanel;
    public Text desc;
    public GameObject desc1;
    public ShopToggleGroup tgroup;
    /// <summary>
    /// The current item, kept in the range 1 to 5; it is the key into comData and picks which
    /// branch RefreshUI takes.
    /// </summary>
    int index = 1;

    public void Awake()
    {

    }

    public void OnDestroy()
    {

    }

	// Use this for initialization
	void Start () 
    {
        // Builds the first view, which shows item 1.
        RefreshUI();
    }

    // Update is called once per frame
    void Update () 
    {
        
    }
 
    public void OnClickLeft()
    {
        index--;
        // Wraps backwards, so from item 1 the index goes to 0 and then to 5.
        if(index==0)
        {
            index = 5;
        }
        RefreshUI();
    }

    public void OnClickRight()
    {
        index++;
        // Wraps forwards, so from item 5 the index goes to 6 and then to 1.
        if (index==6)
        {
            index = 1;
        }
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Every preview object is hidden first, so after the branches below only the current
        // item's preview is active.
        quiver.SetActive(false);
        miaozhun.SetActive(false);
        eff1.SetActive(false);
        eff2.SetActive(false);
        eff3.SetActive(false);
        comName.text = GameData.GetInstance().comData[index].Name;
        if(index==1)
        {
            // Level 5 is the top level, so no next-level quiverData entry is read here.
            if(UserData.GetInstance().GetJiandaiLevel()==5)
            {
               
                desc.text = "The Initial arrow +" + UserData.GetInstance().GetJiandaiLevel();
                PriceRoot.SetActive(false);
                Price.text = "Max";
                coin.interactable = false;
                Equip.gameObject.SetActive(true);
                Equip.text = "Max";
            }
            else
            {
                // The text shows the next level; at level 2, for example, it reads "+3" and the
                // price comes from quiverData[3].
                desc.text = "The Initial arrow +" + (UserData.GetInstance().GetJiandaiLevel()+1);
                int price = 0;
                QuiverConfig data = GameData.GetInstance().quiverData[UserData.GetInstance().GetJiandaiLevel() + 1];
                price = data.Price;
                // The buy button is enabled when the balance equals or exceeds the price.
                if(UserData.GetInstance().GetCoin()>= price)
                {
                    coin.interactable = true;
                }
                else
                {
                    coin.interactable = false;
                }
                PriceRoot.SetActive(true);
                Equip.gameObject.SetActive(false);
                Price.text = GameData.GetInstance().quiverData[UserData.GetInstance().GetJiandaiLevel() + 1].Price.ToString();
            }
            quiver.SetActive(true);
            quiverpanel.RefreshUI();
        }
        else if(index == 2)
        {
            desc.text = "The score = 10" ;
            // Once owned, this item shows only "Equiped" and its button is disabled.
            if (UserData.GetInstance().HaveMiaozhun())
            {
                PriceRoot.SetActive(false);
                coin.interactable = false;
                Equip.gameObject.SetActive(true);
                Equip.text = "Equiped";
            }
            else
            {
                int price = 0;
                ComConfig data = GameData.GetInstance().comData[index];
                price = data.Price;
                if (UserData.GetInstance().GetCoin() >= price)
                {
                    coin.interactable = true;
                }
                else
                {
                    coin.interactable = false;
                }
                PriceRoot.SetActive(true);
                Equip.gameObject.SetActive(false);
                Price.text = GameData.GetInstance().comData[index].Price.ToString();
            }
            miaozhun.SetActive(true);
        }else
        {
            desc.text = string.Empty;
            if (index == 3)
            {
                eff1.SetActive(true);
            }else if(index == 4)
            {
                eff2.SetActive(true);
            }else
            {
                eff3.SetActive(true);
            }

            // An owned effect hides its price; if it is not yet equipped, the button stays enabled
            // so a click equips it.
            if(UserData.GetInstance().HaveOwnEffect(index))
            {
                if(UserData.GetInstance().HaveEquipEffect(index))
                {
                    PriceRoot.SetActive(false);
                    coin.interactable = false;
                    Equip.gameObject.SetActive(true);
                    Equip.text = "Equiped";
                }
                else
                {
                    PriceRoot.SetActive(false);
                    coin.interactable = true;
                    Equip.gameObject.SetActive(true);
                    Equip.text = "Equip";
                }
            }else
            {
                int price = 0;
                ComConfig data = GameData.GetInstance().comData[index];
                price = data.Price;
                if (UserData.GetInstance().GetCoin() >= price)
                {
                    coin.interactable = true;
                }
                else
                {
                    coin.interactable = false;
                }
                PriceRoot.SetActive(true);
                Equip.gameObject.SetActive(false);
                Price.text = GameData.GetInstance().comData[index].Price.ToString();
            }
        }

        // The extra description is shown only for item 2.
        if(index == 2)
        {
            desc1.SetActive(true);
        }else
        {
            desc1.SetActive(false);
        }

        // Keeps the toggle group's highlight on the same item as this panel.
        tgroup.RefreshToggle(index);
    }

    public void OnDisable()
    {

    }

    public void OnEnable()
    {

    }

    public void OnEquipClick()
    {
        if(index == 1)
        {
            // The price is read before UpgradeJiandai, so the charge is for the level that
            // RefreshUI displayed.
            UserData.GetInstance().AddCoin(-GameData.GetInstance().quiverData[UserData.GetInstance().GetJiandaiLevel()+1].Price);
            UserData.GetInstance().UpgradeJiandai();
            RefreshUI();
        }else if(index == 2)
        {
            UserData.GetInstance().AddCoin(-GameData.GetInstance().comData[index].Price);
            UserData.GetInstance().AddMiaozhun();
            RefreshUI();
        }
        else
        {
            // Coins are deducted only when the effect is not owned, so equipping an effect the
            // user already owns costs nothing.
            if (!UserData.GetInstance().HaveOwnEffect(index))
            {
                UserData.GetInstance().AddCoin(-GameData.GetInstance().comData[index].Price);
                UserData.GetInstance().UnlockEffect(index);
            }
            UserData.GetInstance().EquipEffect(index);
            RefreshUI();
        }
    }
}
