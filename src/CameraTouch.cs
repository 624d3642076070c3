/*
 * Lets the player swing the follow camera with a finger while the local car is nearly stopped.
 * fingerDown and fingerUP set clicked. Update copies the pointer's screen x into
 * MyCamera.fingervalue while speed is below 3, and clears fingerRotation otherwise.
 */
using UnityEngine;
public class CameraTouch : MonoBehaviour
{
    private MyCamera game;
    private Car car;
    void Start()
    {
        getLocalCar();
    }
    void Update()
    {
       getLocalCar();

        // When speed is under 3 but the finger is up, fingerRotation keeps its last value, so the
        // offset holds until the car speeds up.
        if (car.speed < 3)
        {
            if (clicked)
            {
                game.fingerRotation = true;
                game.fingervalue = Input.mousePosition.x;
            }
            
        }
        else {
            game.fingerRotation = false;
        
        }
    }
    bool clicked;
    public void fingerDown() {


        clicked = true;

    }
    public void fingerUP() {

        clicked = false;

    }
    void getLocalCar()
    {
        if (car == null)
        {
            // This runs only while car is null, so the tag lookups happen once after the local
            // player exists.
            car = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<Car>();
            game = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MyCamera>();
        }
    }
}
