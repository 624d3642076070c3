/*
 * Simulates gears for the local car. Each frame it picks a gear from Car.speed in bands of ten and
 * writes that gear's power into Car.finalGas and horsePower. It also sets gearMoment, which
 * ControllTouchScreen uses for engine pitch, and for the first three gears the Rigidbody mass. The
 * six power values come from a table chosen by the car object's name on the first lookup, each
 * raised by 50. Repair requests raised through fix are carried out here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GearBox : MonoBehaviour {

	/// <summary>
	/// Power per gear, index 0 for gear 1; every table gives higher gears less.
	/// </summary>
	private float[] power = new float[6];

  
	private GameObject controlCenter;

	private Car carData;
	private Rigidbody carDataPhysic;

	public int gearMoment;
	public float horsePower;
    /// <summary>
    /// Set by ControllTouchScreen.fixCar and consumed on the next Update, so each request repairs
    /// once.
    /// </summary>
    public bool fix;
	// Use this for initialization
	void Start () {
		getLocalPlayerData ();
     

	}

	// Update is called once per frame
	void Update () {
		getLocalPlayerData ();
        

       gear (carData.speed);

        if (fix)
        {
            carData.fixCar();
            fix = false;
        }
	}

	public void gear(float speed)
		{

        
		// Speed 25 selects gear 3, sets mass 1200 and sets finalGas to power[2]; for the first
		// table that is 300 + 50 = 350.
		if (speed < 10) {
			carDataPhysic.mass = 600;
			carData.finalGas = power [0];
			gearMoment = 1;
			horsePower = power [0];
		} 
		else if (speed < 20 && speed > 10) {
			carDataPhysic.mass = 800;
			carData.finalGas = power [1];
			gearMoment = 2;
			horsePower = power [1];
		} 
		else if (speed < 30 && speed > 20) {
			carDataPhysic.mass = 1200;
			carData.finalGas = power [2];
			gearMoment = 3;
			horsePower = power [2];
		} 
		else if (speed < 40 && speed > 30) {
			// Gears 4 to 6 leave mass at whatever the lower gears last set.
			carData.finalGas = power [3];
			gearMoment = 4;
			horsePower = power [3];
		} 
		else if (speed < 50 && speed > 40) {
			carData.finalGas = power [4];
			gearMoment = 5;
			horsePower = power [4];
		}
		else if(speed < 60 && speed >50)
		{
			carData.finalGas = power [5];
			gearMoment = 6;
			horsePower = power [5];
		}

	}
	private void getLocalPlayerData()
	{
		
		if(controlCenter == null)
		{
			// Runs once the local car is known; the power table is built only inside this block.
			controlCenter = GameObject.FindGameObjectWithTag ("controlcenter").GetComponent<FindLocalCar>().localPlayer;
			carData = controlCenter.GetComponent<Car> ();
			carDataPhysic =  controlCenter.GetComponent<Rigidbody> ();


            setSpeedByType(controlCenter.name);
            // Adds 50 to every entry after the table is chosen. A name matching no table leaves
            // all zeros, so every gear gets 50.
            for (int i = 0; i < power.Length; i++)
            {
                power[i] += 50f;
            }
        }

    }
    /// <summary>
    /// Matches the instantiated object's name, which Unity suffixes with (Clone); the values are
    /// per-gear power before the +50 step.
    /// </summary>
    private void setSpeedByType(string car)
    {
        if (car == "AudiA4(Clone)")
        {
            power[0] = 450f;
            power[1] = 400f;
            power[2] = 300f;
            power[3] = 200f;
            power[4] = 100f;
            power[5] = 50f;

        }
        else if (car == "AudiA42016(Clone)")
        {
            power[0] = 510f;
            power[1] = 460f;
            power[2] = 360f;
            power[3] = 260f;
            power[4] = 160f;
            power[5] = 110f;

        }
        else if (car == "BMWM5(Clone)")
        {
            power[0] = 520f;
            power[1] = 470f;
            power[2] = 370f;
            power[3] = 270f;
            power[4] = 170f;
            power[5] = 120f;
        }
        else if (car == "BugattiVeyron(Clone)")
        {
            power[0] = 630f;
            power[1] = 580f;
            power[2] = 480f;
            power[3] = 380f;
            power[4] = 320f;
            power[5] = 280f;
        }
        else if (car == "Golf6(Clone)")
        {
            power[0] = 440f;
            power[1] = 390f;
            power[2] = 290f;
            power[3] = 190f;
            power[4] = 90f;
            power[5] = 40f;
        }
        else if (car == "MercedesGT(Clone)")
        {
            power[0] = 560f;
            power[1] = 510f;
            power[2] = 410f;
            power[3] = 310f;
            power[4] = 260f;
            power[5] = 210f;
        }
        else if (car == "Jaguar F Type(Clone)")
        {
            power[0] = 540f;
            power[1] = 490f;
            power[2] = 390f;
            power[3] = 290f;
            power[4] = 240f;
            power[5] = 190f;
        }
        else if (car == "Mercedes Coupe E Class(Clone)")
        {
            power[0] = 520f;
            power[1] = 470f;
            power[2] = 370f;
            power[3] = 270f;
            power[4] = 170f;
            power[5] = 120f;
        }
        else if (car == "Ferrari 458(Clone)")
        {
            power[0] = 570f;
            power[1] = 520f;
            power[2] = 420f;
            power[3] = 320f;
            power[4] = 270f;
            power[5] = 220f;
        }
        else if (car == "BMW X5(Clone)")
        {
            power[0] = 470f;
            power[1] = 410f;
            power[2] = 310f;
            power[3] = 210f;
            power[4] = 110f;
            power[5] = 80f;
        }
        else if (car == "VWPolo(Clone)")
        {
            power[0] = 400f;
            power[1] = 350f;
            power[2] = 250f;
            power[3] = 140f;
            power[4] = 50f;
            power[5] = 20f;
        }
        else if (car == "F1(Clone)")
        {
            power[0] = 800f;
            power[1] = 700f;
            power[2] = 600f;
            power[3] = 500f;
            power[4] = 400f;
            power[5] = 300f;
        }
        else if (car == "PeganiZonda(Clone)")
        {
            power[0] = 600f;
            power[1] = 550f;
            power[2] = 450f;
            power[3] = 350f;
            power[4] = 300f;
            power[5] = 250f;
        }
        else if (car == "MiniCooper(Clone)")
        {
            power[0] = 350f;
            power[1] = 310f;
            power[2] = 210f;
            power[3] = 100f;
            power[4] = 10f;
            // Tables ending in 0 give sixth gear a power of 50 once the +50 step is applied.
            power[5] = 0f;
        }
        else if (car == "GolfMk2(Clone)")
        {
            power[0] = 380f;
            power[1] = 330f;
            power[2] = 230f;
            power[3] = 120f;
            power[4] = 30f;
            power[5] = 0f;
        }
        else if (car == "TaxiCar(Clone)")
        {
            power[0] = 390f;
            power[1] = 340f;
            power[2] = 240f;
            power[3] = 130f;
            power[4] = 40f;
            power[5] = 10f;
        }
    }
}
