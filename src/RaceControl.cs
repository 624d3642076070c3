/*
 * Runs one checkpoint race whose checkpoints are this object's children, in order. The car's
 * current checkpoint index arrives through setOrderCheckPoint. Each FixedUpdate while racestarted
 * turns that checkpoint off and the next one on. Stepping past the last one resets the car's race
 * state, swaps the control canvas for the results canvas, has StartRace fill in the results, stop
 * its timer and re-enable every race, and then stops this race. confirmResult closes the results,
 * pays the reward through StartRace and calls the ad manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceControl : MonoBehaviour {

    public bool racestarted;
    Canvas raceCanvas;
    Canvas controlCanvas;

    Image confirm;

    StartRace buttonstart;

    CarCollidersCheck localcar;

    GameObject[] checkpoints;

    AdManager ad;

    float timeFinished;

    bool results;

    int order;

    void Awake()
    {
        raceCanvas = GameObject.FindGameObjectWithTag("racecontrolcanvas").GetComponent<Canvas>();
        // Hidden in Awake, before any Start runs, so the results canvas stays off until a race
        // finishes.
        raceCanvas.enabled = false;

    }


    void Start()
    {
ad= GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
        getLocalCar();
    }



    void FixedUpdate()
    {

        getLocalCar();
        raceCheck(getOrderCheck(), checkpoints.Length, racestarted);
    }

    float getTimeRaceFinished()
    {
        return timeFinished;
    }

    public void confrimResult()
    {
        raceCanvas.enabled = false;
        controlCanvas.enabled = true;
        confirm.color = Color.white;
        buttonstart.confirmMoney();
        results = false;
        ad.ShowTimeLeftToShowAD();

    }
    public void downConfirmresult()
    {
        confirm.color = Color.grey;
    }



    void raceCheck(int getOrder, int arraylength, bool isRaceStarted)
    {

        if (isRaceStarted)
        {





            // With five checkpoints and order 2, checkpoint 2 goes off and 3 goes on; with order 4
            // the incremented index equals the length and the finish branch runs. The same step
            // repeats each fixed frame until order changes.
            checkpoints[getOrder].SetActive(false);
            getOrder++;

            if (getOrder < arraylength)
            {
                checkpoints[getOrder].SetActive(true);
            }
            else if (getOrder == arraylength)
            {
                checkpoints[0].SetActive(true);
                // Putting the first checkpoint back and zeroing the car's counters lets the race
                // be entered again.
                localcar.GetComponent<CarCollidersCheck>().checkpointorder = 0;
                localcar.GetComponent<CarCollidersCheck>().raceFound = false;
                localcar.GetComponent<CarCollidersCheck>().setCheckOrderToZero();

                raceCanvas.enabled = true;
                controlCanvas.enabled = false;
                buttonstart.clicked = false;
                buttonstart.setButtonShow(false);

                buttonstart.confirmResults();

                buttonstart.enableAllRaces();
                buttonstart.stopTimer();
                stopRace();
                results = true;





            }


        }


    }


    public void setOrderCheckPoint(int orderCar)
    {
        order = orderCar;
    }

    int getOrderCheck()
    {
        return order;
    }

    void getLocalCar()
    {
        if (localcar == null)
        {
            localcar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer.GetComponent<CarCollidersCheck>();
            // Sized from the child count when the car is first found; only child 0 stays active,
            // so the race begins at the first checkpoint.
            checkpoints = new GameObject[this.transform.childCount];
            confirm = GameObject.FindGameObjectWithTag("okraceui").GetComponent<Image>();
            buttonstart = GameObject.FindGameObjectWithTag("enterrace").GetComponent<StartRace>();
            controlCanvas = GameObject.FindGameObjectWithTag("uiControlCanvas").GetComponent<Canvas>();
            ad = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
            for (int i = 0; i < checkpoints.Length; i++)
            {
                checkpoints[i] = this.transform.GetChild(i).gameObject;

                if (i > 0) checkpoints[i].SetActive(false);
            }
        }






    }

    public void startRace()
    {
        racestarted = true;
    }

    public void stopRace()
    {
        racestarted = false;
    }

}
