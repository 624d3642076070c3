/*
 * Tracks fuel and money for the local car. While the engine runs, fuel drains over time down to a
 * floor of 45, where the engine is switched off. While fueling is on, fuel rises and money falls
 * at equal rates. Update acts only when this object's netId equals the local car's, and then works
 * on the local car's FuelSystem through onlineData. Fuel and balance go to Database through
 * saveToDatabaseFuelMoney, and fuel alone on focus and quit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class FuelSystem : MonoBehaviour {

	public float fuel;
	public float money;
	private float maxfuel;
	private bool isfueling;
	public float SpeedOfConsumingFuel = 0.2f;
	private float fuelCost = 25f;
	private bool fueling=true;
	public bool moneyChecked;
	public Text moneytext;
	private	InputCar data;
	private GameObject controlCenter;
	private Database userdata;
	private AudioSource[] soundFuel;
	private FuelSystem onlineData;
	private ControllTouchScreen control;
	// Use this for initialization
	void Start () {
		getLocalPlayerData ();
	}

	// Update is called once per frame
	void Update () {
		getLocalPlayerData ();


		if (gameObject.GetComponent<PlayerInfoOnline> ().netId == controlCenter.GetComponent<PlayerInfoOnline> ().netId) {
			// Drain is SpeedOfConsumingFuel units per second, which the lookup sets to 0.1, so 100
			// seconds of running burn 10 units.
			if (data.onOffengine && onlineData.fuel > 45) {
                onlineData.fuel = onlineData.fuel - Time.smoothDeltaTime * onlineData.SpeedOfConsumingFuel;
			} 
			else if(onlineData.fuel<=45)
			{
				// At 45 or below, the engine is forced off and fuel is clamped back to exactly 45.
				control.turnOffEngineOnStart ();
                onlineData.fuel = 45;
			}
			// Loads the stored balance once per fueling session; saveToDatabaseFuelMoney clears
			// moneyChecked for the next one.
			if (onlineData.getFuelStart () && !onlineData.moneyChecked) {
                onlineData.money = userdata.getMoney();

                onlineData.moneyChecked = true;
			}
            fillUpCar(onlineData.getFuelStart(), onlineData.money, onlineData.fuel, onlineData.maxfuel);
		}
	}
	private void getLocalPlayerData()
	{
		if (controlCenter == null) {
            controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
            moneytext = GameObject.FindGameObjectWithTag("ingamemoney").GetComponent<Text>();
            control = GameObject.FindGameObjectWithTag("uiEngine").GetComponent<ControllTouchScreen>();
            soundFuel = controlCenter.transform.Find("CenterOffMass").Find("FuelSound").GetComponents<AudioSource>();
            onlineData = controlCenter.GetComponent<FuelSystem>();
            data = controlCenter.GetComponent<InputCar>();
            // Starting fuel, money and capacity come from Database on the first lookup.
            fuel = userdata.getFuel();
            money = userdata.getMoney();
            maxfuel = userdata.fuelCapacity;
            onlineData.SpeedOfConsumingFuel = 0.1f;
	
		}


	}
    /// <summary>
    /// Fuel rises by 25 and money falls by fuelCost (25) per second, but only while fueling is on,
    /// money is positive and fuel has not passed capacity. Two seconds adds 50 fuel and costs 50.
    /// Any other case stops the fueling sound.
    /// </summary>
    public void fillUpCar(bool check, float thismoney, float oldfuel, float maxfuelcapacity)
    {

        if (check && thismoney > 0 && oldfuel <= maxfuelcapacity)
        {
            onlineData.fuel += Time.deltaTime * 25f;

            onlineData.money -= Time.deltaTime * fuelCost;
            moneytext.text = "$ " + Mathf.RoundToInt(onlineData.money).ToString();
            if (!fueling)
            {
                onlineData.soundFuel[0].Play();
                onlineData.fueling = true;
            }
        }
        else
        {
            onlineData.fueling = false;
            onlineData.soundFuel[0].Stop();
            return;
        }
    }
	public float getMoney()
	{
		return money;
	}
	public float getLimitCapacity()
	{
		return maxfuel;
	}
	public float getFuel()
	{
		return fuel;
	}

	public bool getFuelStart()
	{
		return isfueling;
	}

	public void setFuelStart(bool f)
	{
		isfueling = f;
	}
    public void depositMoney(float m)
{
    StartCoroutine(depositMoneyProccess(m));

}
    public void saveToDatabaseFuelMoney()
    {
        // Money is cast to int when saved, so 12.9 is stored as 12.
        userdata.syncDataToUser(onlineData.fuel, (int)onlineData.money);

        onlineData.moneyChecked = false;
    }
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            userdata.setFuel(onlineData.fuel);
        }
    }

    void OnApplicationQuit()
    {
        userdata.setFuel(onlineData.fuel);
    }



    /// <summary>
    /// The money is added at once, while the display shows the balance plus the pending amount for
    /// 2.2 seconds, then the new total, before saving.
    /// </summary>
    IEnumerator depositMoneyProccess(float value)
    {
        moneytext.text = "$ " + onlineData.money + " +" + value;
        onlineData.money = onlineData.money + value;
        yield return new WaitForSeconds(2.2f);

            moneytext.text = "$ " + onlineData.money;
            saveToDatabaseFuelMoney();
    }


}
