/*
 * Runs one online race from the object that holds it. Its child objects are the checkpoints, and
 * the object's name is compared with the local car's raceName, so only the instance for the local
 * player's race drives timers and UI. Cars join through registerPlayerInRace, which puts each one
 * in the first free of five slots and parks it frozen on the grid. startTheRace flags all drivers
 * as started and, for the local racer, runs a three-second countdown before unfreezing them.
 * startOnlineRaceLogic steps through the checkpoints and asks to finish after the last one;
 * finishRace records the finishing order, and showResults shows the table, pays the local player,
 * and either ends the race or starts a time limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineRaceControl : MonoBehaviour
{        //Initialize variables
    // Checkpoints responsible for creating the race colliders
    public GameObject[] checkpoints;
    // reference to local player
    private GameObject localPlayer;
    // Control variable to check all checkpoints are activated
    public int checkpointOrder = 0;
    // Names of all players
    public string[] names = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    // drivers in race
    public GameObject[] drivers = new GameObject[5];
    // drivers driversfinished
    public GameObject[] driversfinished = new GameObject[5];
    // countdown
    private Text countDown;
    //Timer
    private Text timer;
    // time left for race
    public float timeLeftForTheRace = 60.0f;
    //Table results
    public GameObject tableresults;
    //Time result driver finished
    public Text[] DriversNameResults = new Text[5];
    /// <summary>
    /// Prize labels, one per finishing place; showResults only enables them and leaves their text
    /// as it already is.
    /// </summary>
    public Text[] Prices = new Text[5];
    // the running time limit, so one finisher after another starts it once
    private Coroutine raceTimeLimit;

    // Use this for initialization
    void Awake()
    {   // get all checkpoints
        // Replaces any checkpoints assigned in the Inspector with this object's children and
        // leaves only the first one active.
        getRaceCheckpoints();
    }

    // Update is called once per frame
    void Update()
    {   //get local car
        // Finds the local car and the UI texts. The methods that use localPlayer, countDown or
        // timer depend on this having run in an earlier Update.
        getLocalCar();
        // The clock runs only while the timer label is enabled, which timeLeftBeforeRaceEnds turns
        // on, and only on the instance whose name is the local car's race.
        if (timer.enabled && this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName)
        {
            startTimeCounter();
            // Reaching zero only hides the label; ending the race is left to the 60-second wait in
            // timeLeftBeforeRaceEnds.
            if (timeLeftForTheRace <= 0)
            {
                timer.enabled = false;

            }

        }
    }
    /// ////////// ADD DRIVERS TO RACE FUNCTIONS /////////////////////
    public void registerPlayerInRace(GameObject player, string raceName)
    {
        // Takes the first empty slot, so slot order is join order. When all five slots are filled,
        // the call does nothing.
        for (int i = 0; i < drivers.Length; i++)
        {
            if (drivers[i] == null)
            {
                drivers[i] = player;
                drivers[i].GetComponent<CarInRaceOnline>().isInRace = true;
                drivers[i].GetComponent<CarInRaceOnline>().raceName = raceName;
                names[i] = drivers[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text;
                // The car in slot 0, the first to join, is marked as host.
                if (i == 0)
                    drivers[i].GetComponent<CarInRaceOnline>().isHost = true;
                // The slot index picks the grid spot, so the first joiner is placed at pos[0].
                setPlayersInPositions(drivers[i], raceName, i);
                // Kinematic keeps the car fixed on the grid until wait3Seconds releases it at GO.
                drivers[i].GetComponent<Rigidbody>().isKinematic = true;

                localPlayer.GetComponent<CarInRace>().checkPlayersData();
                break;
            }
        }
    }// end of registerPlayerInRace()
    public void startTheRace()
    {
        for (int i = 0; i < drivers.Length; i++)
        {
            if (drivers[i] != null)
            {
                drivers[i].GetComponent<CarInRaceOnline>().isRaceStarted = true;
            }

        }
        if (this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName)
        {
            if (localPlayer.GetComponent<CarInRaceOnline>().isInRace)
            {
                localPlayer.GetComponent<CarInRace>().whenRaceStarted();
                // The coroutine runs synchronously up to its first yield. So by the next line,
                // startOnlineRaceLogic has already moved checkpointOrder from 0 to 1.
                StartCoroutine(wait3Seconds());
            }
        }
        // Runs for every caller, so checkpoint 0 is turned off even on instances where no
        // countdown started.
        checkpoints[0].SetActive(false);
    }//end of startTheRace
    // when a player ends the race
    public void finishRace(GameObject driver)
    {
        if (this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName)
        {
            if (driver.GetComponent<CarInRaceOnline>().isInRace)
            {
                // Finishing does not clear isInRace, so the driver is still counted among the
                // registered drivers in showResults.
                driver.GetComponent<CarInRaceOnline>().isRaceFinished = true;
                driver.GetComponent<CarInRace>().whenRaceFinished();
                // Hides the running clock as soon as any driver in the local player's race
                // finishes.
                timer.enabled = false;
                // The first empty slot gives the finishing place: the first finisher goes to index
                // 0, the second to index 1, and so on. A sixth finisher finds no slot and gets no
                // results.
                for (int i = 0; i < driversfinished.Length; i++)
                {
                    if (driversfinished[i] == null)
                    {
                        driversfinished[i] = driver;
                        StartCoroutine(showResults(driver));

                        break;
                    }

                }
            }


        }


    }
    // checks time
    public IEnumerator timeLeftBeforeRaceEnds()
    {
        // The limit is a fixed 60 seconds of WaitForSeconds, independent of timeLeftForTheRace.
        // When it runs out, the local player requests the end of the game and is finished locally.
        if (this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName)
        {
            if (localPlayer.GetComponent<CarInRaceOnline>().isInRace)
            {
                timer.enabled = true;
                yield return new WaitForSeconds(60);
                localPlayer.GetComponent<CarInRaceOnline>().sendRequestToEndTheGame();
                localPlayer.GetComponent<CarInRace>().whenRaceFinished();
            }

        }

    }//end of time left

    public IEnumerator showResults(GameObject finisher)
    {
        bool endedrace = false;
        int driversInRace = 0;
        int driversFinishedRace = 0;
        // Because of this delay, any finishers recorded within the next half second are already in
        // driversfinished when places and counts are read.
        yield return new WaitForSeconds(0.5f);
        // The table is shown only to a local player who has finished. Each filled place is listed
        // as position and name; index 1, for example, prints as "2: " followed by the name.
        if (localPlayer.GetComponent<CarInRaceOnline>().isRaceFinished && this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName)
        {
            localPlayer.GetComponent<CarInRace>().onlineRaceUI.tableresults.SetActive(true);
            Debug.Log("Show Table");
            for (int i = 0; i < driversfinished.Length; i++)
            {
                if (driversfinished[i] != null)
                {
                    DriversNameResults[i].enabled = true;
                    Prices[i].enabled = true;
                    DriversNameResults[i].text = (i + 1) + ": " + driversfinished[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text;

                }
            }
        }
        // Pays by finishing index: 1st 3000, 2nd 1500, 3rd 500, 4th and 5th nothing. Only the
        // showResults of the local player's own finish pays, so each driver is paid once.
        if (this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName && localPlayer.GetComponent<CarInRaceOnline>().isRaceFinished && finisher == localPlayer)
        {
            for (int i = 0; i < driversfinished.Length; i++)
            {
                if (driversfinished[i] != null)
                {
                    // The netId match finds the local player's own place, and that index selects
                    // the payout.
                    if (localPlayer.GetComponent<PlayerInfoOnline>().netId == driversfinished[i].GetComponent<PlayerInfoOnline>().netId)
                    {
                        switch (i)
                        {
                            case 0:
                                localPlayer.GetComponent<FuelSystem>().depositMoney(3000f);
                                break;

                            case 1:
                                localPlayer.GetComponent<FuelSystem>().depositMoney(1500f);
                                break;
                            case 2:
                                localPlayer.GetComponent<FuelSystem>().depositMoney(500f);
                                break;
                            case 3:
                                localPlayer.GetComponent<FuelSystem>().depositMoney(0f);
                                break;
                            case 4:
                                localPlayer.GetComponent<FuelSystem>().depositMoney(0f);
                                break;

                        }

                    }

                }
            }
        }
        // Compares registered drivers with finishers. For example, 3 drivers and 3 finishers ends
        // the game for everyone, while 3 drivers and 1 finisher leaves the race running.
        if (this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName && localPlayer.GetComponent<CarInRaceOnline>().isInRace)
        {
            for (int i = 0; i < drivers.Length; i++)
            {
                if (drivers[i] != null)
                {
                    driversInRace++;
                }
            }
            for (int i = 0; i < driversfinished.Length; i++)
            {
                if (driversfinished[i] != null)
                {
                    driversFinishedRace++;
                }
            }
            if (driversFinishedRace == driversInRace)
            {
                Debug.Log("Drivers" + driversInRace + "/n Drivers finished Race: " + driversFinishedRace);
                localPlayer.GetComponent<CarInRaceOnline>().sendRequestToEndTheGame();
                endedrace = true;
            }
            // While others still race, the local player who has not finished starts the time limit
            // once, after the first finisher.
            if (this.gameObject.name == localPlayer.GetComponent<CarInRaceOnline>().raceName &&
                localPlayer.GetComponent<CarInRaceOnline>().isInRace
                && !localPlayer.GetComponent<CarInRaceOnline>().isRaceFinished
                && !endedrace)
            {
                // The stored coroutine stops later finishers from each starting another 60-second
                // limit; resetRace stops it and clears the field.
                if (raceTimeLimit == null)
                {
                    raceTimeLimit = StartCoroutine(timeLeftBeforeRaceEnds());
                }
            }
        }
    }

    // ends race for all players
    public void endRaceForAllPlayers()
    {
        // Ending for all players is a full reset of this race's state.
        resetRace();
    }// end of  endRaceForAllPlayers
    // delete player from array race
    public void deletePlayersFromRace()
    {
        for (int i = 0; i < drivers.Length; i++)
        {
            if (drivers[i] != null)
            {
                // Clears every race flag on the car so it can join a new race.
                drivers[i].GetComponent<CarInRaceOnline>().isInRace = false;
                drivers[i].GetComponent<CarInRaceOnline>().isRaceStarted = false;

                drivers[i].GetComponent<CarInRaceOnline>().isHost = false;
                drivers[i].GetComponent<CarInRaceOnline>().isRaceFinished = false;
                drivers[i].GetComponent<CarInRaceOnline>().raceName = string.Empty;
                drivers[i] = null;
                // driversfinished is cleared only at indices where drivers holds a car.
                driversfinished[i] = null;
                names[i] = string.Empty;
            }


        }
    }// end of deletePlayersFromRace
    // restes race
    public void resetRace()
    {
        deletePlayersFromRace();
        if (raceTimeLimit != null)
        {
            // Stopping the pending limit keeps its end request and local finish from running after
            // the reset.
            StopCoroutine(raceTimeLimit);
            raceTimeLimit = null;
        }
        checkpointOrder = 0;
        timeLeftForTheRace = 60.0f;
        // deactivate all checkpoints
        for (int i = 0; i < checkpoints.Length; i++)
        {
            // All checkpoints are turned off and only checkpoint 0 comes back on, which is the
            // same start state getRaceCheckpoints sets up.
            checkpoints[i].SetActive(false);
        }
        //start checkpoints
        checkpoints[0].SetActive(true);
    }//end of reset race
    /// ////////// END OF ADD DRIVERS TO RACE FUNCTIONS /////////////////////
    /// ////////// START OF ADD DRIVERS TO RACE HELP FUNCTIONS /////////////////////
    // Gets all childen of race colliders
    private void getRaceCheckpoints()
    {
        // find all colliders in the hierarchy
        checkpoints = new GameObject[this.gameObject.transform.childCount];
        // Children in hierarchy order define the checkpoint order. At least one child is needed,
        // because index 0 is used right after the loop.
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoints[i] = this.gameObject.transform.GetChild(i).gameObject;
            // deactivate
            checkpoints[i].SetActive(false);
        }
        // start race
        checkpoints[0].SetActive(true);
    }// end pf  getRaceCheckpoints
    // positions players depending on race
    private void setPlayersInPositions(GameObject player, string race, int order)
    {
        //pos
        Vector3[] pos = new Vector3[5];
        //rot
        Vector3[] rot = new Vector3[5];
        // Race names other than Race0, Race1 and Race2 leave the car where it is. order must be
        // from 0 to 4 to index the five spots.
        if (race == "Race0")
        {

            pos[0] = new Vector3(192.4f, 202.6f, 768.8f);
            rot[0] = new Vector3(0.3f, 202.14f, 0.1f);

            pos[1] = new Vector3(190f, 202.7f, 771.5f);
            rot[1] = new Vector3(0.3f, 204.9f, 0f);

            pos[2] = new Vector3(193.9f, 202.7f, 772.65f);
            rot[2] = new Vector3(0.3f, 202.1f, 0.1f);

            pos[3] = new Vector3(192.3f, 202.8f, 775.3f);
            rot[3] = new Vector3(0.3f, 204.9f, 0.1f);

            pos[4] = new Vector3(195.3f, 202.8f, 776f);
            rot[4] = new Vector3(0.3f, 202.1f, 0.13f);

            player.transform.position = pos[order];
            player.transform.eulerAngles = rot[order];
        }
        else if (race == "Race1")
        {
            pos[0] = new Vector3(570.88f, 200.3f, 806.7f);
            rot[0] = new Vector3(0, 95.4f, 0);

            pos[1] = new Vector3(568.7f, 200.3f, 804f);
            rot[1] = new Vector3(0, 91.3f, 0);

            pos[2] = new Vector3(566.9f, 200.3f, 806f);
            rot[2] = new Vector3(0, 93.2f, 0);

            pos[3] = new Vector3(565.1f, 200.3f, 804.5f);
            rot[3] = new Vector3(0, 91.3f, 0);

            pos[4] = new Vector3(563.2f, 200.3f, 807f);
            rot[4] = new Vector3(0, 94.5f, 0);
            player.transform.position = pos[order];
            player.transform.eulerAngles = rot[order];
        }
        else if (race == "Race2")
        {
            pos[0] = new Vector3(193.7f, 200.3f, 1792.2f);
            rot[0] = new Vector3(0, 181.6f, 0);

            pos[1] = new Vector3(191.7f, 200.3f, 1794.2f);
            rot[1] = new Vector3(0, 177.56f, 0);

            pos[2] = new Vector3(193.7f, 200.3f, 1796.2f);
            rot[2] = new Vector3(0, 179.4f, 0);

            pos[3] = new Vector3(191.7f, 200.3f, 1797.2f);
            rot[3] = new Vector3(0, 177.56f, 0);

            pos[4] = new Vector3(193.7f, 200.3f, 1799.2f);
            rot[4] = new Vector3(0, 180.7f, 0);
            player.transform.position = pos[order];
            player.transform.eulerAngles = rot[order];
        }
    }// end of setPlayersInPositions
    // start game cooroutine 3 seconds count
    private IEnumerator wait3Seconds()
    {
        // Starting the logic here swaps checkpoint 0 for checkpoint 1 while the countdown is still
        // showing.
        startOnlineRaceLogic();
        countDown.enabled = true;
        countDown.text = "3";
        yield return new WaitForSeconds(1);
        countDown.text = "2";
        yield return new WaitForSeconds(1);
        countDown.text = "1";
        yield return new WaitForSeconds(1);
        // GO appears three seconds after the start. Physics is released at the same moment, and
        // the text stays up another half second.
        countDown.text = "GO";
        //activate physics
        for (int i = 0; i < drivers.Length; i++)
        {
            if (drivers[i] != null)
            {
                drivers[i].GetComponent<Rigidbody>().isKinematic = false;
            }

        }
        //hide countdown
        yield return new WaitForSeconds(0.5f);
        countDown.enabled = false;
    }// end of wait 3 seconds
    // advances to the next checkpoint
    public void startOnlineRaceLogic()
    {
        // Only a local car that is in a race advances. The current checkpoint is turned off before
        // the next one is turned on.
        if (localPlayer.GetComponent<CarInRaceOnline>().isInRace)
        {
            checkpoints[checkpointOrder].SetActive(false);
            // On the last checkpoint, for example index 9 of 10, nothing new is activated and a
            // finish is requested instead.
            if (checkpoints.Length - 1 == checkpointOrder)
            {
                //race is ended, send signal
                localPlayer.GetComponent<CarInRaceOnline>().sendRequestToFinishGame();
                return;//exit
            }
            checkpointOrder++;
            checkpoints[checkpointOrder].SetActive(true);
        }


    }// end of startOnlineRaceLogic
    /// ////////// END OF ADD DRIVERS TO RACE HELP FUNCTIONS /////////////////////
    /// ////////// START OF OTHER FUNCTIONS /////////////////////
    // gets local car
    private void getLocalCar()
    {
        if (localPlayer == null)
        {
            // All three lookups happen together the first time localPlayer is null. They need
            // objects tagged controlcenter, onlinecountdown and onlinetimer, and they repeat on
            // the next frame if FindLocalCar still has no car.
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            countDown = GameObject.FindGameObjectWithTag("onlinecountdown").GetComponent<Text>();
            timer = GameObject.FindGameObjectWithTag("onlinetimer").GetComponent<Text>();
        }
    }// end of getLocalCar
    // updates time
    void startTimeCounter()
    {
        // Counts down by frame time. For example, 59.25 gives secondsInt 59, 0 minutes, 59 seconds
        // and 59250 % 1000 = 250 ms, shown as 00:59:250.
        timeLeftForTheRace -= Time.deltaTime;

        int secondsInt = (int)timeLeftForTheRace;
        int minutes = secondsInt / 60;
        int seconds = secondsInt % 60;
        float miliseconds = timeLeftForTheRace * 1000;
        miliseconds %= 1000;
        timer.text = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, miliseconds);

    }
}
