/*
 * Button handlers for the online race screen, each turning grey on press and acting on release.
 * Entering and starting send requests through the local car's CarInRaceOnline component and hide
 * their own button, so each works once until the button is shown again. OK closes the results
 * table and hides its rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRaceCanvas : MonoBehaviour {


    public Image OKButton;
    public Image startButton;
    public Image enterRace;
    public Text Host;
    public Text Player;
    public Text Timer;
    public Text[] playersName;
    public GameObject tableresults;
    public Text[] DriversNameResults = new Text[5];
    public Text[] Prices = new Text[5]; 
    private GameObject localplayer;
    private GameObject[] races;

    void Update()
    {
        // Looks the local player up every frame until it exists; the race handlers need it to be
        // set.
        if(localplayer == null)
        {
            localplayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        }
    }

    public void OKUP()
    {
        OKButton.color = Color.white;
        closeResultsMenu();
        resetTableResults();

    }
    public void OKDOWN()
    {
        OKButton.color = Color.grey;
    }

    public void upEnterRace()
    {
        enterRace.enabled = false;
        enterRace.color = Color.white;
        localplayer.GetComponent<CarInRaceOnline>().sendRequestToRegisterPlayer();
    }
    public void downEnterRace()
    {
        enterRace.color = Color.grey;
    }

    public void upStartRace()
    {
        startButton.color = Color.white;
        startButton.enabled = false;
        localplayer.GetComponent<CarInRaceOnline>().sendRequestTostartTheRace();
    }
    public void downStartRace()
    {
        startButton.color = Color.grey;
    }

    private void closeResultsMenu()
    {
        tableresults.SetActive(false);
    }

    /// <summary>
    /// Hides the first five name and prize rows, matching the arrays' default size of 5.
    /// </summary>
    public void resetTableResults()
    {
        for(int i=0; i < 5; i++)
        {
            DriversNameResults[i].enabled = false;
            Prices[i].enabled = false;
        }
    }
}
