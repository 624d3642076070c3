/*
 * Shows the uiFuel image while the local car's ReFuel reports showFuelMenu, and hides it
 * otherwise. Only controlCenter is cached; the ReFuel component and the image are fetched again
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class FuelUIScreen : MonoBehaviour {
	private ReFuel fuelmenu;
	private Image ui;
	private GameObject controlCenter;
	// Use this for initialization
	void Start () {
		getLocalPlayerData ();
	}
	
	// Update is called once per frame
	void Update () {
		getLocalPlayerData ();

		if (fuelmenu.showFuelMenu) {
			ui.enabled = true;
		} 
		else {
			ui.enabled = false;
		}
	}

	private void getLocalPlayerData()
	{
		if (controlCenter == null) {
			controlCenter = GameObject.FindGameObjectWithTag ("controlcenter").GetComponent<FindLocalCar>().localPlayer;
		}
		fuelmenu = controlCenter.GetComponent<ReFuel> ();
		ui = GameObject.FindGameObjectWithTag ("uiFuel").GetComponent<Image>();

	}

}
