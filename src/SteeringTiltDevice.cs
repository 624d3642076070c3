/*
 * Chooses the steering UI from the Database control setting. Mode 3 turns on tilt steering and
 * hides every on-screen control, mode 2 shows the wheel, and mode 1 shows the left and right
 * buttons. In tilt mode, Update feeds the accelerometer's x value to the local car's InputCar.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteeringTiltDevice : MonoBehaviour
{

    public Image SteerigWheel;
    public Image leftB;
    public Image rightB;
    private InputCar mycar;
    private Database driveStyle;
    private float value;
    private bool activeRotation;

    // Use this for initialization
    void Start()
    {
        driveStyle = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        if (driveStyle.getControl() == 3)
        {
            activeRotation = true;
            SteerigWheel.enabled = false;
            leftB.enabled = false;
            rightB.enabled = false;
        }
        else if (driveStyle.getControl() == 2)
        {
            SteerigWheel.enabled = true;
            leftB.enabled = false;
            rightB.enabled = false;
        }
        else if (driveStyle.getControl() == 1)
        {
            SteerigWheel.enabled = false;
            leftB.enabled = true;
            rightB.enabled = true;
        }
        getMYCAR();
    }

    // Update is called once per frame
    void Update()
    {
        getMYCAR();
        value = Input.acceleration.x;
        // Only readings strictly between -1 and 1 are applied. A reading at or beyond ±1 keeps the
        // previous steer value.
        if (activeRotation && value < 1 && value > -1)
        {
            mycar.steer = value;
        }
    }

    void getMYCAR()
    {
        if (mycar == null)
        {
            mycar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<InputCar>();
        }
    }
}
