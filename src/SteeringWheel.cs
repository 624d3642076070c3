/*
 * Turns an on-screen wheel image to follow the touch that pressed it and sends the matching steer
 * value to the local car's InputCar. On release it recentres the wheel once, but only when control
 * mode 2 is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteeringWheel : MonoBehaviour
{
    public Image steeringWheel;
    public float sensitivity = 0.5f;
    private float AngleExtra = 90f;

    //private
    private InputCar localCar;
    private bool isSteering;
    private float steering;
    private float AngleRad;
    private float AngleDeg;
    private bool onetime;
    private int id;

    bool thisStyle;

    Database userStyle;

    void Awake()
    {
        userStyle = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        if (userStyle.getControl() == 2)
        {
            thisStyle = true;
        }
    }

    void Start()
    {
        getLocalCar();
    }

    void FixedUpdate()
    {
        getLocalCar();
        SteeringFunction(isSteering);
    }
    
    void SteeringFunction(bool isTrue)
    {
        if (isTrue)
        {
            Touch[] myTouch = Input.touches;
            for (int i = 0; i < myTouch.Length; i++)
            {
                if (myTouch[i].fingerId == id)
                {
                    // Angle from the wheel's centre to the tracked finger. Straight up is about
                    // π/2, so subtracting 1.5708 gives 0 there. Example at sensitivity 0.5: a
                    // touch directly right gives steering -0.785 and steer 0.785, and a touch
                    // directly left gives steer -0.785.
                    AngleRad = Mathf.Atan2(myTouch[i].position.y - transform.position.y, myTouch[i].position.x - transform.position.x);
                    AngleDeg = (180 / Mathf.PI) * AngleRad - AngleExtra;
                    steering = (AngleRad - 1.5708f) * sensitivity;

                    // Touches far below the centre give a magnitude of 1 or more and are ignored,
                    // which leaves the wheel and steer as they were.
                    if (steering < 1 && steering > -1)
                    {
                        transform.rotation = Quaternion.Euler(0, 0, AngleDeg);
                        localCar.steer = -steering;
                    }
                }
            }
            onetime = true;
        }
        else
        {
            // onetime makes the recentre happen once per release instead of every fixed step.
            if(onetime && thisStyle)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                localCar.steer = -0.001f;
               onetime = false;
            }
        }
    }

    //finds the local player
    void getLocalCar()
    {
        if (localCar == null)
        {
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<InputCar>();
        }
    }

    public void upSteering()
    {
        isSteering = false;
    }

    public void downSteering()
    {
        isSteering = true;
        Touch[] mytouch = Input.touches;
        if (mytouch.Length > 0)
        {
            // The last touch in the array is taken to be the finger that just pressed the wheel.
            id = mytouch[mytouch.Length - 1].fingerId;
        }
    }
}
