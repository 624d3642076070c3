/*
 * Shows a busted menu whose pay button charges a fixed fine of 100, or all remaining money if
 * there is less. It then updates the money text, Database and the car's FuelSystem, and starts the
 * ad timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoliceBusted : MonoBehaviour
{
    public Image pay;
    public Canvas menu;
    //var
    private FuelSystem data;
    private Database userdata;
    private AdManager ads;
    private bool requested;
    int money;
    bool onetime = true;
    bool twotime = true;
    bool threetime = true;
    int moneyfee = 100;

    // Use this for initialization
    void Awake ()
    {
        hideMenu();
	}

    void Start()
    {
        getLocalCar();
    }

    void LateUpdate()
    {
        getLocalCar();
    }

    public void hideMenu()
    {
        menu.enabled = false;
    }

    public void showMenu()
    {
        menu.enabled = true;
    }

    private void getLocalCar()
    {
        if (data == null)
        {
            // LateUpdate retries this until the local car exists.
            data = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<FuelSystem>();
            userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
            ads = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
        }
    }
    public void upPay()
    {
        pay.color = Color.white;
        money = userdata.getMoney();

        if (money >= moneyfee)
        {
            // Example: 250 becomes 150. 70 goes to the second branch and becomes 0. Exactly 100
            // takes this first branch and also ends at 0.
            money -= moneyfee;
            data.moneytext.text = "$ " + money;
            userdata.setMoney(money);
            hideMenu();
        }
        else if(money <= moneyfee)
        {
            money -= money;
            data.moneytext.text = "$ " + money;
            userdata.setMoney(money);
            hideMenu();
        }
        data.money = money;
        ads.ShowTimeLeftToShowAD();
    }

    public void downPay()
    {
        pay.color = Color.grey;
    }
}
