/*
 * Keeps IsInGarage and parentName current from contacts with garage-tagged triggers, which
 * ControllTouchScreen reads to show its garage button and to enter a garage.
 */
using UnityEngine;
public class GarageEnter : MonoBehaviour {

	public bool IsInGarage;
	private GameObject localCar;

	public string parentName = string.Empty;
	// Use this for initialization
	void Start () {
		getLocalCar ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		getLocalCar ();
	}

	private void getLocalCar()
	{
		if (localCar == null) {
			localCar = GameObject.FindGameObjectWithTag ("controlcenter").GetComponent<FindLocalCar>().localPlayer;
		}
	}
    void OnTriggerStay(Collider col)
    {
        // Inside a garage trigger, the flag is true only while the local car is in none of the
        // InfectedPlayer game, a drag race or a race. Otherwise it is cleared on each stay call,
        // so starting a race inside hides the button.
        if (col.gameObject.tag == "garage" && !localCar.GetComponent<InfectedPlayer>().getIsInGame() && !localCar.GetComponent<CarCollidersCheck>().InDragRace && !localCar.GetComponent<CarCollidersCheck>().inRace)
        {
            parentName = col.transform.parent.gameObject.name;
            IsInGarage = true;
        }
        else if (col.gameObject.tag == "garage")
        {
            IsInGarage = false;
        }

    }
    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "garage")
        {
            IsInGarage = false;
        }
    }
}
