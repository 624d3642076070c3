/*
 * Handles the local car's contacts with the world. When all four wheels are on terrain it slows
 * the car and plays a sound, and it plays crash feedback on collisions. Trigger zones drive drag
 * race, checkpoint race, snow and taxi events. Each instance finds the local car once through the
 * tagged control center, together with the scene managers it reports to, and most handlers run
 * only when this object's netId matches the local car's. Shared state, such as the drag race slot
 * and the terrain flag, is kept on the local car's own instance and reached through localCollider.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CarCollidersCheck : MonoBehaviour
{

    /// <summary>
    /// Audio sources on the local car. By use, index 3 is the crash sound, 4 the terrain sound and
    /// 5 the checkpoint sound.
    /// </summary>
    private AudioSource[] soundEffects;
    private GameObject localCar;
    private CarCollidersCheck localCollider;
    private RaceControl[] races;
    private StartRace buttonrace;
    private DragRaceManager dragrace;
    private DragRaceUI dragRaceUI;
    private AdManager ads;
    private Image crasheffect;
    private TaxiManagement taxicenter;

    public bool InDragRace = false;
    public bool inRace = false;
    /// <summary>
    /// Slot 1 or 2, taken from the last player1 or player2 zone entered. It is 0 until then.
    /// </summary>
    public byte dragRacePlace = 0;
    public int racesInGame = 0;
    /// <summary>
    /// Count of checkpoints passed in the started race. It is sent to RaceControl after each
    /// increment.
    /// </summary>
    public int checkpointorder = 0;
    public bool raceFound = false;

    private int currentRace = 0;
    /// <summary>
    /// True while the terrain sound plays, so the sound and the lower top speed are set once per
    /// entry onto terrain.
    /// </summary>
    private bool onetime = false;
    /// <summary>
    /// Terrain detectors on the local car's four wheels, found in getLocalCar.
    /// </summary>
    private CarTerrainSound[] check = new CarTerrainSound[4];
    /// <summary>
    /// True from a passenger pickup until the trip-end zone, so a repeated passenger trigger does
    /// not start a second pickup.
    /// </summary>
    public bool onetimeTaxi = false;
    public bool OnAsphalt;


    // Use this for initialization
    void Start()
    {

        checkpointorder = 0;
        getLocalCar();

    }

    void callTaxiCenter()
    {

        // The taxi system starts only when the local car is the spawned taxi object, matched by
        // its clone name.
        if (localCar.name == "TaxiCar(Clone)")
        {
            taxicenter.StartTaxiSystem();
        }

    }

    void terrainEffect()
    {
        //Car controller

        if (this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            // All four wheels must be on terrain. While the car moves faster than 0.1, the terrain
            // sound starts and topSpeed drops to 21, once per entry. Stopping at 0.1 or below
            // stops the sound but leaves topSpeed at 21.
            if (localCollider.check[0].terrainGround && localCollider.check[1].terrainGround && localCollider.check[2].terrainGround && localCollider.check[3].terrainGround)
            {
                if (localCar.GetComponent<Car>().speed > 0.1f)
                {
                    if (!localCollider.onetime)
                    {
                        soundEffects[4].Play();
                        localCar.GetComponent<Car>().topSpeed = 21f;
                        localCollider.onetime = true;
                        OnAsphalt = false;
                    }
                }
                else if (localCollider.onetime)
                {
                    soundEffects[4].Stop();
                    localCollider.onetime = false;
                }

            }
            else if (!localCollider.check[0].terrainGround || !localCollider.check[1].terrainGround || !localCollider.check[2].terrainGround || !localCollider.check[3].terrainGround)
            {
                soundEffects[4].Stop();
                OnAsphalt = true;
                localCar.GetComponent<Car>().topSpeed = 62f;
                localCollider.onetime = false;
            }
        }

    }

    void Update()
    {
        // Called every frame, but it only does work until the local car has been found.
        getLocalCar();
        terrainEffect();
    }

    void getLocalCar()
    {
        if (localCar == null)
        {
            // Runs once. The scene must hold objects tagged controlcenter, enterdragrace,
            // database, dragrace, crasheffect and taxicenter.
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            localCar.GetComponent<Car>().topSpeed = 62f;

            soundEffects = localCar.GetComponents<AudioSource>();


            localCollider = localCar.GetComponent<CarCollidersCheck>();

            dragRaceUI = GameObject.FindGameObjectWithTag("enterdragrace").GetComponent<DragRaceUI>();
            ads = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
            dragrace = GameObject.FindGameObjectWithTag("dragrace").GetComponent<DragRaceManager>();
            crasheffect = GameObject.FindGameObjectWithTag("crasheffect").GetComponent<Image>();
            taxicenter = GameObject.FindGameObjectWithTag("taxicenter").GetComponent<TaxiManagement>();
            // Taxi, banner and interstitial setup run once, on the local car's own instance when it
            // first finds the local car.
            if (this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
            {
                callTaxiCenter();

                StartCoroutine(ads.processBannerAd());
                ads.requestInterstitialAD(ads.interOrder);
            }

            for (int i = 0; i < 4; i++)
            {

                check[i] = localCar.transform.Find("CenterOffMass/wheel" + i).GetComponent<CarTerrainSound>();
            }

            getRaces();

        }
    }

    void getRaces()
    {
        // The race children must be named Race0, Race1 and so on in child order, because
        // OnTriggerEnter matches a checkpoint's parent name to "Race" plus the index.
        GameObject racesRoot = GameObject.Find("Races");//Hidden online, where there are no offline races.
        races = new RaceControl[racesRoot == null ? 0 : racesRoot.transform.childCount];
        buttonrace = GameObject.FindGameObjectWithTag("enterrace").GetComponent<StartRace>();
        racesInGame = races.Length;
        for (int i = 0; i < races.Length; i++)
        {
            races[i] = GameObject.Find("Races").transform.GetChild(i).GetComponent<RaceControl>();
        }

    }


    void OnCollisionEnter(Collision collision)
    {
        // Any hit by the local car plays the crash sound scaled by speed. Above speed 20 the crash
        // image also shows for 5 seconds, unless the collider is tagged oceanborder.
        if (this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            if (localCar.GetComponent<Car>().speed > 20f && collision.collider.tag != "oceanborder")
                StartCoroutine(crashEffectBehaviour(5f));

            soundCrashEffect(localCar.GetComponent<Car>().speed);
        }

    }

    void soundCrashEffect(float speed)
    {

        // Volume rises in bands of 5: speed 12 gives 0.3, speed 22 gives 0.5 and speed 27 gives
        // 0.68.
        if (speed < 5f)
        {
            soundEffects[3].volume = 0.1f;
        }
        else if (speed > 5 && speed < 10)
        {
            soundEffects[3].volume = 0.2f;
        }
        else if (speed > 10 && speed < 15)
        {
            soundEffects[3].volume = 0.3f;
        }
        else if (speed > 15 && speed < 20)
        {
            soundEffects[3].volume = 0.4f;
        }
        else if (speed > 20 && speed < 25)
        {
            soundEffects[3].volume = 0.5f;
        }
        else if (speed > 25)
        {
            soundEffects[3].volume = 0.68f;
        }
        soundEffects[3].Play();
    }

    IEnumerator crashEffectBehaviour(float seconds)
    {
        // Each collision starts its own coroutine, and each one hides the image when its own wait
        // ends.
        crasheffect.enabled = true;
        yield return new WaitForSeconds(seconds);
        crasheffect.enabled = false;

    }


    // ------- Drag race -------------
    public void LeaveThisRace()
    {

        // Stops and zeroes the drag race timer and clears the race flag. It then makes the
        // rigidbody non-kinematic so physics moves the car again, and tells the manager which slot
        // was left.
        dragRaceUI.startCounter = false;
        dragRaceUI.counterStatus = false;
        dragRaceUI.realtimeCounter.enabled = false;
        dragRaceUI.time = 0;
        localCollider.InDragRace = false;
        localCar.GetComponent<Rigidbody>().isKinematic = false;
        dragrace.leaveTheRace(localCollider.dragRacePlace);

    }

    // Detect collisions between the GameObjects with Colliders attached
    void OnTriggerEnter(Collider other)
    {
        if (this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            // Finishing reports the timer value and the slot before the timer is zeroed, so these
            // lines must stay in this order.
            if ((other.tag == "finishdragrace") && localCollider.InDragRace)
            {
                dragRaceUI.startCounter = false;
                dragRaceUI.counterStatus = false;
                dragRaceUI.realtimeCounter.enabled = false;
                dragrace.finishRace(dragRaceUI.time, localCollider.dragRacePlace);
                dragRaceUI.time = 0;
                localCollider.InDragRace = false;
                ads.ShowTimeLeftToShowAD();
            }

            // Entering a start zone shows the enter button and registers the local car with the
            // manager in slot 1 or 2.
            if ((other.tag == "player1") || (other.tag == "player2"))
            {

                dragRaceUI.showEnterDragRaceButton();
                if (other.tag == "player1")
                {
                    localCollider.dragRacePlace = 1;
                    dragrace.setPlayer(localCar, localCollider.dragRacePlace);


                }
                else if (other.tag == "player2")
                {
                    localCollider.dragRacePlace = 2;
                    dragrace.setPlayer(localCar, localCollider.dragRacePlace);
                }

            }

            if (other.tag == "snow")
            {
                localCar.GetComponent<Car>().isInSnow(true);
            }
        }
        //Race controller
        if (other.tag == "checkpoint" && this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            // The first checkpoint touched while no race is selected only picks the race from its
            // parent's name and shows the start button. It does not count toward the order.
            if (!raceFound)
            {
                for (int i = 0; i < races.Length; i++)
                {
                    if (other.transform.parent.name == "Race" + i)
                    {
                        currentRace = i;

                        buttonrace.setCurrentRace(i);
                        buttonrace.setRaceName("Race" + i);
                        raceFound = true;
                        buttonrace.setButtonShow(raceFound);

                    }
                }

            }
            else
            {
                // Once a race is selected, checkpoints count only after it starts. Each one
                // increments the order, reports it and plays the checkpoint sound.
                if (races[currentRace].racestarted)
                {
                    checkpointorder++;

                    races[currentRace].setOrderCheckPoint(checkpointorder);

                    soundEffects[5].Play();
                }



            }
        }

        // Pickup and drop-off each call the taxi manager after a 2 second delay.
        if (other.tag == "passenger" && this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            if (!onetimeTaxi)
            {
                StartCoroutine(taxiResponse(0, 2f));
                onetimeTaxi = true;
            }
        }
        else if (other.tag == "taxiendtrip" && onetimeTaxi == true && this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            onetimeTaxi = false;
            StartCoroutine(taxiResponse(1, 2f));
        }



    }

    void OnTriggerExit(Collider col)
    {
        // Leaving a start zone hides the enter button, and leaving snow restores normal grip
        // through isInSnow(false).
        if (this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId)
        {
            if ((col.tag == "player1") || (col.tag == "player2"))
            {
                dragRaceUI.hideEnterDragRaceButton();

            }

            if (col.tag == "snow")
            {
                localCar.GetComponent<Car>().isInSnow(false);
            }
        }

        // The local car leaving a checkpoint before the race starts clears the selection and hides
        // the start button.
        if (col.tag == "checkpoint" && this.gameObject.GetComponent<PlayerInfoOnline>().netId == localCar.GetComponent<PlayerInfoOnline>().netId && !races[currentRace].racestarted)
        {
            raceFound = false;
            buttonrace.setButtonShow(raceFound);
        }
    }

    public void setCheckOrderToZero()
    {

        // Sends order 0 to the selected race.
        races[currentRace].setOrderCheckPoint(0);

    }

    IEnumerator taxiResponse(byte chance, float waitforseconds)
    {
        yield return new WaitForSeconds(waitforseconds);
        // chance 0 puts the passenger in the car and 1 ends the job. Any other value does nothing.
        if (chance == 0)
        {
            taxicenter.getPassengerInTheCar();
        }
        else if (chance == 1)
        {
            taxicenter.finishTheJob();
        }


    }

}
