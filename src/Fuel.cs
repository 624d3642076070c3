/*
 * Turns the fuel-gauge needle each frame to minus the local car's fuel in degrees about the z
 * axis, so fuel 60 gives −60°. Until FindLocalCar holds a local car, the lookup returns early and
 * Update leaves the needle alone.
 */
using UnityEngine;
using UnityEngine.UI;
public class Fuel : MonoBehaviour {
	private Image img;
	private FuelSystem car;
	private GameObject controlCenter;
	// Use this for initialization
	void Start () {
		img = GameObject.FindGameObjectWithTag ("niddlefuel").GetComponent<Image> ();
		getDataFromLocalPlayer ();
	}

	// Update is called once per frame
	void Update () {

		getDataFromLocalPlayer ();
		if (controlCenter == null) {
			return;
		}
		//cardata updates
		img.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, -car.getFuel()));
	}


	private void getDataFromLocalPlayer()
	{
		
		if (controlCenter == null)
		{

			controlCenter = GameObject.FindGameObjectWithTag ("controlcenter").GetComponent<FindLocalCar>().localPlayer;
			if (controlCenter == null) {
				return;
			}
			car = controlCenter.GetComponent<FuelSystem>();
		}
	}

}
