using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Drives the fuel warning light and sounds, and shows the emergency fuel menu at the 45 floor.
/// </summary>
public class FuelStatus : MonoBehaviour {

	private FuelSystem cardata;
	private Image fuelOk;
	public Sprite[] fuelLight;
	private GameObject controlCenter;
	private AudioSource[] fuelstatus;
	private FuelRecovery emergencyFuel;
	private PlayersUInames stations;
	private bool emergencycar;
	private bool fuelreserve;
	private bool onetime;
	// Use this for initialization
	void Start () {
		getDataFromLocalPlayer ();
	}

	// Update is called once per frame
	void Update () {
		getDataFromLocalPlayer ();
		if (controlCenter == null) {
			return;
		}

		lightFuelMesaure ();
		checkEmergency ();
	}

	//this method checks if you are in an emagency fuel situation so it calls the service to ask for fuel in that spot.
	//if the posibility is true it shows a resume of the price of the fuel.
	private void checkEmergency()
	{
		// 45 is the same floor where FuelSystem stops the engine, so the menu shows exactly when
		// the car can no longer run.
		if (cardata.getFuel()<= 45f && !emergencycar) {
			emergencyFuel.showMenu ();

			emergencycar = true;
		}
		else if (cardata.getFuel()>45f && emergencycar) {
			emergencyFuel.hideMenu ();
			emergencycar = false;

		}
	}

	//this method updates a fuel ui button in the right side of the screen.
	//green means the fuel lvl is normal
	//yellow means the fuel is low and makes the status sound for that situation
	//red means the minimun fuel pressassary to start the car so the car is going to stop turning.
	private void lightFuelMesaure()
	{
		// Between 45 and 70 the light is yellow; the reserve sound plays once per entry into that
		// band.
		if (cardata.getFuel () < 70f && cardata.getFuel () > 45f) {
			fuelOk.sprite = fuelLight [1];

			if (!fuelreserve) {
				fuelstatus [1].Play ();
				fuelreserve = true;
				onetime = true;
			}
		} 
		else if (cardata.getFuel () <= 45f) {
			fuelOk.sprite = fuelLight [2];
			// The empty sound and save happen only when coming down from reserve, so reaching 45
			// from above triggers them once.
			if (fuelreserve) {
				fuelstatus [2].Play ();
				cardata.saveToDatabaseFuelMoney();
				fuelreserve = false;
			}
		} 
		else
		{
			// Back above 70 clears the latch so the reserve warning can sound again.
			fuelreserve = false;
			fuelOk.sprite = fuelLight[0];
			if(onetime)
			{
				onetime = false;
			}
		}
		
	}

	private void getDataFromLocalPlayer()
	{

		if (controlCenter == null)
		{
			controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
			if (controlCenter == null) {
				return;
			}
			cardata = controlCenter.GetComponent<FuelSystem>();
			fuelOk = GameObject.FindGameObjectWithTag("fuelstatus").GetComponent<Image>();
			emergencyFuel = GameObject.FindGameObjectWithTag("fuelrecovery").GetComponent<FuelRecovery>();
			fuelstatus = controlCenter.transform.Find("CenterOffMass").Find("FuelSound").GetComponents<AudioSource>();
			stations = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PlayersUInames>();


		}
	}
}
