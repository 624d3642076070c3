/*
 * Shows tyre smoke and a burnout sound on the local car while its rear wheel spins faster than its
 * front wheel by more than a margin. Each frame it compares wheel rpm and checks that the rear
 * wheel is grounded and the car is on asphalt. It then starts or stops every particle system under
 * the car, along with the car's seventh AudioSource.
 */
using UnityEngine;

public class ParticleEffectsOfCar : MonoBehaviour
{
    public ParticleSystem[] smokeTires;
    private AudioSource[] burnoutSound;
    private GameObject localCar;
    public float rearTyre;
    public float frontTyre;
    public float adjustStartDeadline = 500f;
    private bool onetime;
    public bool tyresSmoking = false;

    void Start() {
        localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;   
        burnoutSound = localCar.GetComponents<AudioSource>();
        smokeTires = localCar.GetComponentsInChildren<ParticleSystem>();
    }

    void Update() {
        if (localCar == null) {
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;   
            burnoutSound = localCar.GetComponents<AudioSource>();
            smokeTires = localCar.GetComponentsInChildren<ParticleSystem>();
        }

        rearTyre = localCar.GetComponent<Car>().wheels[2].rpm;
        frontTyre = localCar.GetComponent<Car>().wheels[1].rpm;

        // The margin is added to the front rpm. With a margin of 500, front 600 and rear 1200, the
        // front value becomes 1100, which is below 1200, so smoke starts.
        frontTyre = adjustStartDeadline + frontTyre;

        if (rearTyre > frontTyre && localCar.GetComponent<Car>().wheels[2].isGrounded && localCar.GetComponent<CarCollidersCheck>().OnAsphalt) {
            // onetime keeps Play from restarting the effects every frame; the stop branch runs
            // every frame and clears it.
            if (!onetime) {
                for (byte i = 0 ; i < smokeTires.Length ; i++) {
                    smokeTires[i].Play();
                    smokeTires[i].enableEmission = true;
                }
                burnoutSound[6].Play();
                onetime = true;
            }
        }
        else if (rearTyre <= frontTyre || !localCar.GetComponent<Car>().wheels[2].isGrounded || !localCar.GetComponent<CarCollidersCheck>().OnAsphalt) {
            for (byte i = 0 ; i < smokeTires.Length ; i++) {
                smokeTires[i].Stop();
                smokeTires[i].enableEmission = false;
            }
            burnoutSound[6].Stop();
            onetime = false;
        }


    }
}
