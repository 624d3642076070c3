/*
 * Shows the fuel menu while the trigger overlaps a "fuel" collider. On leaving, it hides the menu
 * and stops fuelling on the local car. If onetime is set, it also shows an interstitial ad and
 * clears the flag.
 */
using UnityEngine;

public class ReFuel : MonoBehaviour {
    public bool showFuelMenu;
    private FuelSystem fuel;
    private AdManager ad;
    public bool onetime;

    void LateUpdate () {
        if (fuel == null) {
            fuel = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<FuelSystem>(); 
            ad = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
        }
    }

    void OnTriggerStay (Collider col) {
        if (col.tag == "fuel") {
            showFuelMenu = true;
        }
    }
    void OnTriggerExit (Collider col) {
        if (col.tag == "fuel") {
            showFuelMenu = false;
            fuel.setFuelStart(false);
            if (onetime) {
                ad.showIntersitialAd();
                onetime = false;
            }
        }
    }
}
