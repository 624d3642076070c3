/*
 * Once at start, gives each PowerWind in the scene a random whole speed of 2, 3 or 4.
 */
using UnityEngine;

public class PowerWindManagment : MonoBehaviour {
    private PowerWind[] winds;
    // Use this for initialization
    void Start () {
        winds = FindObjectsOfType<PowerWind>();
        for (int i = 0; i < winds.Length; i++)
        {
            winds[i].windrotation = Random.Range(2, 5);
        }
    }
}
