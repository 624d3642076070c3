/*
 * Drives the local player's car on each physics step. It turns throttle and steer input into wheel
 * torque and steer angle, holds a stopped car with light brakes, caps the speed, lowers the center
 * of mass at speed and moves the wheel meshes to their colliders' poses. Every instance finds the
 * local player's car through the tagged control center and writes to that car's wheels and
 * rigidbody, and most of the values it reads each step come through dataOnline, the local car's
 * own Car. FixedUpdate runs its steps in a fixed order, so later steps overwrite the drag, maxGas
 * and torque that earlier ones set. turnOnOffESP and isInSnow set wheel grip, and they act only on
 * the local car's own instance.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    /// <summary>
    /// Filled in getLocalPlayerData from the local car's children wheel0 to wheel3. Wheels 0 and 1
    /// take the steer angle and wheels 2 and 3 take the drive torque.
    /// </summary>
    public WheelCollider[] wheels;
    /// <summary>
    /// Forward curves and suspension springs as they were at setup, read once in
    /// getLocalPlayerData.
    /// </summary>
    public WheelFrictionCurve[] friction;
    /// <summary>
    /// Working copies of each wheel's sideways curve. The grip methods change a copy's stiffness
    /// and then assign it back, because WheelFrictionCurve is a struct.
    /// </summary>
    public WheelFrictionCurve[] frictionS;
    public JointSpring[] suspensionS;
    public bool ESP = true;
    public InputCar input;
    private Rigidbody rigid;
    private Transform dataTransform;
    public bool isBreaking;
    public bool isReverse;
    public bool Lights;
    /// <summary>
    /// Speed cap that limitSpeed compares with the rigidbody's velocity magnitude.
    /// CarCollidersCheck lowers it to 21 on terrain and sets it back to 62 off terrain.
    /// </summary>
    public float topSpeed = 62.0f;
    public float stiffnessESP = 1.4f;
    public float maxSteer;
    public float maxGas;
    public float motor;
    public float steer;
    public float speed;
    public float forwardOrBackward;
    /// <summary>
    /// Full torque. maxGas returns to this value, and reversing uses this value less 100, so 400
    /// gives 300.
    /// </summary>
    public float finalGas = 400.0f;
    /// <summary>
    /// Steer angle at standstill. SteeringSensitivity subtracts the speed from it.
    /// </summary>
    public float finalSteer = 30.0f;
    public Vector3 centerOfMass;
    public Vector3 centerOfMassDownForce;
    private GameObject controlCenter;
    private Car dataOnline;
    /// <summary>
    /// Drag used while braking or while over the speed cap. upgradeBrakes raises it from 0.5 to 1.
    /// </summary>
    private float brakes = 0.5f;
    public bool IsInSnow;


    // Use this for initialization
    void Start()
    {
        getLocalPlayerData();
    }

    void FixedUpdate()
    {
        getLocalPlayerData();

        // Torque and angle scale the input axes, so with maxGas 400 and gas 0.5 the motor is 200.
        // When BrakingABS or limitSpeed change maxGas below, the new value only takes effect here
        // on the next step.
        motor = dataOnline.maxGas * dataOnline.input.gas;
        steer = dataOnline.maxSteer * dataOnline.input.steer;

        speed = dataOnline.rigid.velocity.magnitude;
        // The sign of wheel 0's rpm tells BrakingABS whether the car is rolling forward or
        // backward.
        forwardOrBackward = dataOnline.wheels[0].rpm;

        motorAndSteer(steer, dataOnline.motor);


        SteeringSensitivity(dataOnline.speed);
        setVelocityOfCarToZero(dataOnline.motor);
        BrakingABS(dataOnline.motor, dataOnline.forwardOrBackward);

        // limitSpeed runs after BrakingABS, so its drag and maxGas override the values BrakingABS
        // set in the same step, except the lower maxGas of reversing.
        limitSpeed(dataOnline.speed);

        antiRoll(dataOnline.steer);

        ApplyLocalPositionToVisuals(dataOnline.wheels[0]);
        ApplyLocalPositionToVisuals(dataOnline.wheels[1]);
        ApplyLocalPositionToVisuals(dataOnline.wheels[2]);
        ApplyLocalPositionToVisuals(dataOnline.wheels[3]);

        // Runs last, so with the engine off it overrides the torque and drag set above.
        stopCarEngineOff(dataOnline.input.onOffengine);
    }

    public void stopCarEngineOff(bool engine)
    {

        if (!engine)
        {
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].motorTorque = 0f;
                rigid.drag = 2.0f;
            }
        }
    }

    public void antiRoll(float steer)
    {
        // Above speed 5 the rigidbody uses the center of mass that getLocalPlayerData placed 0.15
        // lower. At 5 or below it goes back to the starting center of mass.
        if (speed > 5f)
        {
            rigid.centerOfMass = centerOfMassDownForce;
        }
        else
        {
            rigid.centerOfMass = centerOfMass;
        }

    }

    public void motorAndSteer(float steer, float motor)
    {
        // A zero steer input is skipped and leaves the last angle on the wheel. A zero motor input
        // takes the drive torque off, so released gas or the speed cap stops driving the car.
        if (steer > 0.0f || steer < 0.0f)
        {
            wheels[0].steerAngle = steer;
            wheels[1].steerAngle = steer;
        }


        if (motor > 0.0f || motor < 0.0f)
        {
            wheels[2].motorTorque = motor;
            wheels[3].motorTorque = motor;

        }
        else
        {
            wheels[2].motorTorque = 0f;
            wheels[3].motorTorque = 0f;
        }


    }

    /// <summary>
    /// A wheel without a child has no mesh to move and is skipped. The first child is taken as the
    /// visible wheel and gets the collider's world pose, which includes suspension travel and spin.
    /// </summary>
    public void ApplyLocalPositionToVisuals(WheelCollider collider)
    {
        if (collider.transform.childCount == 0)
        {
            return;
        }

        Transform visualWheel = collider.transform.GetChild(0);

        Vector3 position;
        Quaternion rotation;
        collider.GetWorldPose(out position, out rotation);

        visualWheel.transform.position = position;
        visualWheel.transform.rotation = rotation;
    }

    public void SteeringSensitivity(float speed)
    {
        // Steering narrows as speed rises: at speed 10 maxSteer is 20, and at 25 it is 5. From 26
        // upward it is not updated and keeps the last value set below 26.
        if (speed < 26f)
        {
            maxSteer = finalSteer - speed;
        }


    }

    public void setVelocityOfCarToZero(float gas)
    {
        // Reads the speed and motor fields set earlier in FixedUpdate. A car that is nearly still
        // with no throttle gets brake torque 1 on every wheel to hold it. Any throttle, or a speed
        // of 0.9 or more, removes that brake.
        if (speed < 0.9f && motor == 0)
        {
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].brakeTorque = 1f;
            }

        }
        else
        {
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].brakeTorque = 0f;
            }
        }
    }

    /// <summary>
    /// power is the motor value and fbmove is wheel 0's rpm, so opposite signs mean the driver
    /// pushes against the roll. Reverse input while rolling forward, for example motor -200 with
    /// rpm 50, brakes with drag set to brakes. Reverse input while rolling backward reverses at
    /// maxGas 300 with no drag.
    /// </summary>
    public void BrakingABS(float power, float fbmove)
    {

        if (power < 0 && fbmove > 0)
        {
            maxGas = finalGas;
            rigid.drag = brakes;
            isBreaking = true;
            isReverse = false;
        }

        else if (power < 0 && fbmove < 0)
        {
            maxGas = finalGas - 100.0f;
            rigid.drag = 0;
            isReverse = true;
            isBreaking = false;
        }

        else if (power > 0 && fbmove < 0)
        {
            rigid.drag = brakes;
            maxGas = finalGas;
            isBreaking = true;
            isReverse = false;
        }


        else
        {
            maxGas = finalGas;
            rigid.drag = 0;
            isBreaking = false;
            isReverse = false;
        }
    }

    public void upgradeBrakes()
    {

        // Doubles the braking drag used by BrakingABS and limitSpeed.
        brakes = 1.0f;

    }

    public void turnOnOffESP(bool esp)
    {
        // Acts only on the local car's own instance. Each assignment copies the struct, so the ESP
        // branch can give a rear wheel sideways stiffness 1.4 and then forward stiffness 3 from
        // the same array slot. The front wheels only ever get sideways stiffness 1.
        if (controlCenter.GetComponent<PlayerInfoOnline>().netId == this.gameObject.GetComponent<PlayerInfoOnline>().netId)
        {
            if (!esp)
            {
                dataOnline.frictionS[2].stiffness = 1f;
                dataOnline.wheels[2].sidewaysFriction = dataOnline.frictionS[2];
                dataOnline.wheels[2].forwardFriction = dataOnline.frictionS[2];

                dataOnline.frictionS[3].stiffness = 1f;
                dataOnline.wheels[3].sidewaysFriction = dataOnline.frictionS[3];
                dataOnline.wheels[3].forwardFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[1].stiffness = 1f;
                dataOnline.wheels[1].sidewaysFriction = dataOnline.frictionS[1];

                dataOnline.frictionS[0].stiffness = 1f;
                dataOnline.wheels[0].sidewaysFriction = dataOnline.frictionS[0];

            }
            else if ((esp == true && !dataOnline.IsInSnow))
            {
                dataOnline.frictionS[2].stiffness = 1.4f;
                dataOnline.wheels[2].sidewaysFriction = dataOnline.frictionS[2];

                dataOnline.frictionS[2].stiffness = 3f;
                dataOnline.wheels[2].forwardFriction = dataOnline.frictionS[2];


                dataOnline.frictionS[3].stiffness = 1.4f;
                dataOnline.wheels[3].sidewaysFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[3].stiffness = 3f;
                dataOnline.wheels[3].forwardFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[1].stiffness = 1f;
                dataOnline.wheels[1].sidewaysFriction = dataOnline.frictionS[1];

                dataOnline.frictionS[0].stiffness = 1f;
                dataOnline.wheels[0].sidewaysFriction = dataOnline.frictionS[0];
            }
            else
            {
                dataOnline.frictionS[2].stiffness = 1f;
                dataOnline.wheels[2].sidewaysFriction = dataOnline.frictionS[2];
                dataOnline.wheels[2].forwardFriction = dataOnline.frictionS[2];

                dataOnline.frictionS[3].stiffness = 1f;
                dataOnline.wheels[3].sidewaysFriction = dataOnline.frictionS[3];
                dataOnline.wheels[3].forwardFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[1].stiffness = 1f;
                dataOnline.wheels[1].sidewaysFriction = dataOnline.frictionS[1];

                dataOnline.frictionS[0].stiffness = 1f;
                dataOnline.wheels[0].sidewaysFriction = dataOnline.frictionS[0];
            }
        }
    }

    public void isInSnow(bool snow)
    {
        if (controlCenter.GetComponent<PlayerInfoOnline>().netId == this.gameObject.GetComponent<PlayerInfoOnline>().netId)
        {
            // Stores the snow state on the local car so turnOnOffESP can check it. It then applies
            // the same grip rule using the ESP field: raised rear grip only with ESP on and no
            // snow, and stiffness 1 otherwise.
            dataOnline.IsInSnow = snow;
            if (snow && dataOnline.ESP)
            {
                dataOnline.frictionS[2].stiffness = 1f;
                dataOnline.wheels[2].sidewaysFriction = dataOnline.frictionS[2];
                dataOnline.wheels[2].forwardFriction = dataOnline.frictionS[2];

                dataOnline.frictionS[3].stiffness = 1f;
                dataOnline.wheels[3].sidewaysFriction = dataOnline.frictionS[3];
                dataOnline.wheels[3].forwardFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[1].stiffness = 1f;
                dataOnline.wheels[1].sidewaysFriction = dataOnline.frictionS[1];

                dataOnline.frictionS[0].stiffness = 1f;
                dataOnline.wheels[0].sidewaysFriction = dataOnline.frictionS[0];
            }
            else if (!snow && dataOnline.ESP)
            {
                dataOnline.frictionS[2].stiffness = 1.4f;
                dataOnline.wheels[2].sidewaysFriction = dataOnline.frictionS[2];

                dataOnline.frictionS[2].stiffness = 3f;
                dataOnline.wheels[2].forwardFriction = dataOnline.frictionS[2];


                dataOnline.frictionS[3].stiffness = 1.4f;
                dataOnline.wheels[3].sidewaysFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[3].stiffness = 3f;
                dataOnline.wheels[3].forwardFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[1].stiffness = 1f;
                dataOnline.wheels[1].sidewaysFriction = dataOnline.frictionS[1];

                dataOnline.frictionS[0].stiffness = 1f;
                dataOnline.wheels[0].sidewaysFriction = dataOnline.frictionS[0];
            }
            else
            {
                dataOnline.frictionS[2].stiffness = 1f;
                dataOnline.wheels[2].sidewaysFriction = dataOnline.frictionS[2];
                dataOnline.wheels[2].forwardFriction = dataOnline.frictionS[2];

                dataOnline.frictionS[3].stiffness = 1f;
                dataOnline.wheels[3].sidewaysFriction = dataOnline.frictionS[3];
                dataOnline.wheels[3].forwardFriction = dataOnline.frictionS[3];

                dataOnline.frictionS[1].stiffness = 1f;
                dataOnline.wheels[1].sidewaysFriction = dataOnline.frictionS[1];

                dataOnline.frictionS[0].stiffness = 1f;
                dataOnline.wheels[0].sidewaysFriction = dataOnline.frictionS[0];
            }
        }
    }


    public void limitSpeed(float speedTest)
    {

        // Over topSpeed with zero or forward gas, maxGas drops to 0. Next step's motor is then 0,
        // so motorAndSteer removes the torque while the drag slows the car. Negative gas is not
        // capped here, so braking still works.
        if (speedTest > dataOnline.topSpeed && dataOnline.input.gas >= 0)
        {
            dataOnline.maxGas = 0.0f;
            dataOnline.rigid.drag = brakes;
        }
        else if (!dataOnline.isReverse)
        {
            // Restores full torque once below the cap, but leaves the lower reversing value in
            // place.
            dataOnline.maxGas = dataOnline.finalGas;
        }
    }

    public void fixCar()
    {
        // Lifts the local car 2 units above this object and keeps its pitch and heading while
        // setting its roll to zero, which puts a car lying on its side back on its wheels.
        controlCenter.transform.position = new Vector3(transform.position.x, transform.position.y + 2.0f, transform.position.z);
        controlCenter.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0.0f);
    }

    void getLocalPlayerData()
    {
        // This body runs only while controlCenter is null, so the lookups happen once, on the
        // first call from Start or FixedUpdate. The local car must hold InputCar, Car and
        // Rigidbody components, plus children named CenterOffMass/wheel0 to wheel3.
        if (controlCenter == null)
        {
            controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            input = controlCenter.GetComponent<InputCar>();
            dataOnline = controlCenter.GetComponent<Car>();

            dataOnline.topSpeed = 62.0f;

            rigid = controlCenter.GetComponent<Rigidbody>();
            dataTransform = controlCenter.GetComponent<Transform>();

            wheels = new WheelCollider[4];
            friction = new WheelFrictionCurve[wheels.Length];
            frictionS = new WheelFrictionCurve[wheels.Length];
            suspensionS = new JointSpring[wheels.Length];

            maxGas = finalGas;
            maxSteer = finalSteer;

            centerOfMass = rigid.centerOfMass;
            // The same point 0.15 lower, which antiRoll uses above speed 5.
            centerOfMassDownForce = new Vector4(rigid.centerOfMass.x, rigid.centerOfMass.y - 0.15f, rigid.centerOfMass.z);

            for (int i = 0; i < 4; i++)
            {
                wheels[i] = controlCenter.transform.Find("CenterOffMass/wheel" + i).GetComponent<WheelCollider>();
                friction[i] = wheels[i].forwardFriction;
                frictionS[i] = wheels[i].sidewaysFriction;
                suspensionS[i] = wheels[i].suspensionSpring;
            }

        }

    }
}
