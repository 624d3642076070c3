/*
 * Records the speed of the last object tagged "car" to enter its trigger; PolicePatrol reads it
 * and writes 0 back after a chase.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{

    float speed;

    public void setSpeed(float s)
    {

        speed = s;
    }

    public float getSpeed()
    {

        return speed;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "car")
        {
            setSpeed(other.GetComponent<Car>().speed);
        }
    }
}
