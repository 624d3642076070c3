/*
 * Trigger on the destination marker: when the local player's car enters it, matched by network id,
 * the destination is cleared as if cancel were pressed.
 */
using UnityEngine;

public class MapLocationToGetTo : MonoBehaviour
{

    public MapCanvas mapCanvas;
    public GameObject localCar;

   
    void OnTriggerEnter(Collider other)
    {
        localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        if (other.tag == "car")
        {
            if(other.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
            {
                mapCanvas.map.destinationCanceled();
            }
        }
    }
}
