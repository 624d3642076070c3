/*
 * Gathers objects tagged camerafollow and MainCamera once in Start. Each LateUpdate, attachCameras
 * receives the number of follow targets.
 */
using UnityEngine;

public class IsCameraMine : MonoBehaviour {

    public GameObject[] cars;
    public GameObject[] cameras;

    void Start()
    {
        cars = GameObject.FindGameObjectsWithTag("camerafollow");
        cameras = GameObject.FindGameObjectsWithTag("MainCamera");
    }

    void LateUpdate () {
        attachCameras(cars.Length);
	}
    void attachCameras(int numCar)
    {

        for (int i = 0; i > numCar; i++)
        {
            // Pairs cameras and targets by index, so there must be at least as many cameras as
            // targets.
            cameras[i].GetComponent<MyCamera>().target = cars[i].transform;


        }


    }
}
