/*
 * Rotates this UI image like a needle, based on the local car's speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedOmeter : MonoBehaviour {
    Image img;
    Car car;
    float kmh;
    public float response = 5;
    GameObject controlCenter;
    public float fixValue = 32.2f;

    void Start () {
        img = gameObject.GetComponent<Image>();
        getDataFromLocalPlayer();
    }

    void Update () {  
        getDataFromLocalPlayer();
        // The angle is fixValue minus speed times response. Speed 10 with the defaults gives 32.2
        // - 50 = -17.8 degrees about z.
        kmh = fixValue - (car.speed * response);
        img.transform.rotation = Quaternion.Euler(new Vector3 (0,0,kmh));
    }

    private void getDataFromLocalPlayer() {
        if (controlCenter == null) {
            controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            car = controlCenter.GetComponent<Car>();
        }
    }
}
