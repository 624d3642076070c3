/*
 * Drives the race lobby UI for the local car. It looks up the local player's CarInRaceOnline
 * state, the race canvas and the scene's race controllers, then reacts to trigger volumes and race
 * flags. Entering an "onlinerace" trigger records the race name and selects the matching
 * OnlineRaceControl as currentRace, which checkPlayersData and the checkpoint trigger then read.
 * The other public methods only toggle canvas elements from the flags on localPlayerInRace, so
 * getLocalPlayer must have filled those references before any of them runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarInRace : MonoBehaviour
{
    private GameObject localPlayer;
    private CarInRaceOnline localPlayerInRace;

    /// <summary>
    /// Three slots, filled in the order FindGameObjectsWithTag returns the races; setCurrentRace
    /// searches them by GameObject name.
    /// </summary>
    private OnlineRaceControl[] onlineRacesManagment = new OnlineRaceControl[3];
    private OnlineRaceControl currentRace;

    public OnlineRaceCanvas onlineRaceUI;

    void Start()
    {
        getLocalPlayer();
    }

    // Update is called once per frame
    void Update()
    {
        getLocalPlayer();
    }

    /// <summary>
    /// A driver slot shows its name only while the local player is in a race that has not started.
    /// The count of shown names decides the start button: two filled slots give a count of 2, so a
    /// host sees the button, while a lone host gives a count of 1 and does not.
    /// </summary>
    public void checkPlayersData()//server and client side 
    {
        int playersInRaceCounter = 0;
            
        for (int i = 0; i < currentRace.drivers.Length; i++)//Searching for drivers amount in race
        {
            if (localPlayerInRace.isInRace && !localPlayerInRace.isRaceStarted && currentRace.drivers[i] != null)
            {
                onlineRaceUI.playersName[i].enabled = true;
                // The name comes from a TextMesh under a fixed child path, so every driver car
                // needs that hierarchy.
                onlineRaceUI.playersName[i].text = currentRace.drivers[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text;
                playersInRaceCounter++;
            }
        }

        if (playersInRaceCounter > 1 && localPlayerInRace.isHost && localPlayerInRace.isInRace)
        {
            onlineRaceUI.startButton.enabled = true;
        }

        if (localPlayerInRace.isHost && localPlayerInRace.isInRace)
        {
            onlineRaceUI.Host.enabled = true;
        }

        if (!localPlayerInRace.isHost && localPlayerInRace.isInRace)
        {
            onlineRaceUI.Player.enabled = true;
        }
    }

    public void whenRaceStarted()
    {
        if (localPlayerInRace.isRaceStarted)
        {
            onlineRaceUI.Host.enabled = false;
            onlineRaceUI.Player.enabled = false;
        }
    }

    public void whenRaceFinished()
    {
        if (localPlayerInRace.isInRace && localPlayerInRace.isRaceFinished)
        {
            for (int i = 0; i < onlineRaceUI.playersName.Length; i++)
            {
                onlineRaceUI.playersName[i].enabled = false;
            }
        }
    }

    public void hideUIraceItems()
    {
        for (int i = 0; i < onlineRaceUI.playersName.Length; i++)
        {
            onlineRaceUI.playersName[i].enabled = false;
        }

        onlineRaceUI.Host.enabled = false;
        onlineRaceUI.Player.enabled = false;
        onlineRaceUI.startButton.enabled = false;
        onlineRaceUI.Timer.enabled = false;
    }

    /// <summary>
    /// If several races share the name, the last match wins; with no match currentRace keeps its
    /// previous value.
    /// </summary>
    public void setCurrentRace(string n)
    {
        for (int i = 0; i < onlineRacesManagment.Length; i++)
        {
            if (onlineRacesManagment[i].name == n)
            {
                currentRace = onlineRacesManagment[i];
            }
        }
    }

    /*Local Functions*/
    void getLocalPlayer()
    {
        // Called every frame, but the scene lookups run only until localPlayer is set.
        if (localPlayer == null)
        {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            localPlayerInRace = localPlayer.GetComponent<CarInRaceOnline>();

            onlineRaceUI = GameObject.FindGameObjectWithTag("onlineracecanvas").GetComponent<OnlineRaceCanvas>();

            GameObject[] races = GameObject.FindGameObjectsWithTag("onlineraces");//Finds all races  and assign to OnlineRaceControl field "onlineRaces".
            for (int i = 0; i < races.Length; i++)
            {
                onlineRacesManagment[i] = races[i].GetComponent<OnlineRaceControl>();
            }
        }
    }

    /// <summary>
    /// Only the car whose netId equals the local player's reacts, so remote cars passing through
    /// the same triggers change no UI.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //Check if this is localplayer
        if (gameObject.GetComponent<PlayerInfoOnline>().netId == localPlayer.GetComponent<PlayerInfoOnline>().netId)
        {
            if (other.tag == "onlinerace")
            {
                // The race is named after the trigger's parent object, which must match an
                // OnlineRaceControl object's name for setCurrentRace to find it.
                localPlayerInRace.setRaceName(other.transform.parent.name);
                onlineRaceUI.enterRace.enabled = true;

                setCurrentRace(other.transform.parent.name);
            }

            if (other.tag == "onlinecheckpoint")
            {
                // currentRace is set only by an earlier "onlinerace" trigger, so a checkpoint must
                // be reached after entering a race area.
                currentRace.startOnlineRaceLogic();
            }
        } 
    }

    void OnTriggerExit(Collider other)
    {
        //Check if this is localplayer
        if (gameObject.GetComponent<PlayerInfoOnline>().netId == localPlayer.GetComponent<PlayerInfoOnline>().netId)
        {
            //race enter text
            if (other.tag == "onlinerace")
            {
                // Leaving the race area hides only the enter prompt; lobby names and buttons stay
                // as they are.
                onlineRaceUI.enterRace.enabled = false;
            }
        }
    }
}
