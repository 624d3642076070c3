/*
 * Refuels the local car after a paid ten-second wait. Pressing pay hides the menu and shows a
 * seconds counter that LateUpdate advances. When the coroutine ends it charges the fee, adds the
 * reward fuel, syncs fuel and money to Database and triggers the ad timer. RewardPlayer adds the
 * same fuel without charging.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FuelRecovery : MonoBehaviour
{
    public Image pay;
    public Canvas fuelRecovery;
    public Text time;

    //varaibles
    float intime;
    int money;
    float fuel;
    /// <summary>
    /// Fuel added per recovery, on top of the value stored in Database.
    /// </summary>
    float rewardFuel = 30;
    int moneyfee = 100;
    Database userData;
    AdManager admanager;
    bool ontime = true, twotime = true, threetime = true;
    private GameObject localCar;
    bool requested;

    void Awake()
    {
        fuelRecovery.enabled = false;
        time.enabled = false;
    }

    void Start()
    {
        getLocalCar();
    }

    void LateUpdate()
    {
        getLocalCar();
        if (time.enabled)
        {
            intime += Time.deltaTime;
            // Rounds the elapsed time to whole seconds, so 4.6 shows "5 seconds".
            time.text = Mathf.RoundToInt(intime).ToString() + " seconds";
        }
    }

    void getLocalCar()
    {
        if (localCar == null)
        {
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            userData = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
            admanager = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
        }
    }

    public void RewardPlayer()
    {
        fuel = userData.getFuel();
        // The new amount is based on the fuel stored in Database, not the FuelSystem's current
        // value.
        localCar.GetComponent<FuelSystem>().fuel = fuel + rewardFuel;
    }
    public void showMenu()
    {
        fuelRecovery.enabled = true;
    }

    public void hideMenu()
    {
        fuelRecovery.enabled = false;
    }

    public void upPay()
    {
        pay.color = Color.white;
        StartCoroutine(waitToFuel());
    }

    void paymentMethod()
    {
        money = userData.getMoney();
        fuel = userData.getFuel();
        // Example: money 250 leaves 150 after the fee. Money 60 takes the else branch and drops to
        // 0. In both cases fuel rises by 30.
        if (money >= moneyfee)
        {
            localCar.GetComponent<FuelSystem>().fuel = fuel + rewardFuel;
            money -= moneyfee;
            localCar.GetComponent<FuelSystem>().money = money;
            localCar.GetComponent<FuelSystem>().moneytext.text = "$ " + money;
            userData.syncDataToUser(localCar.GetComponent<FuelSystem>().fuel, money);
        }
        else if (money < moneyfee)
        {
            localCar.GetComponent<FuelSystem>().fuel = fuel + rewardFuel;
            money -= money;
            localCar.GetComponent<FuelSystem>().money = money;
            localCar.GetComponent<FuelSystem>().moneytext.text = "$ " + money;
            userData.syncDataToUser(localCar.GetComponent<FuelSystem>().fuel, money);
        }
    }

    public void downPay()
    {
        pay.color = Color.grey;
    }

    IEnumerator waitToFuel()
    {
        hideMenu();
        time.enabled = true;
        yield return new WaitForSeconds(10f);
        time.enabled = false;
        // Reset so the next wait counts from zero.
        intime = 0;
        paymentMethod();
        admanager.ShowTimeLeftToShowAD();
    }
}
