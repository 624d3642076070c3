/*
 * Controls entering an offline race and timing it. Update shows the enter button while
 * setButtonShow(true) is in effect and the button has not been clicked, and runs the timer once
 * the countdown ends. Releasing the button uses the index from setCurrentRace to pick a
 * RaceControl under "Races". It then sets that race's name, reward and starting pose, hides the
 * other races, starts the race, freezes the car and counts down. At the finish RaceControl calls
 * confirmResults, enableAllRaces and stopTimer, and its confirmResult later leads to confirmMoney
 * paying the reward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class StartRace : MonoBehaviour {

    RaceControl race;
    Canvas raceCanvas;
    Canvas controls;
    GameObject[] races;
    GameObject car;

    Database data;
    Vector3 carRotation;
    Vector3 carPosition;
    /// <summary>
    /// countDown shows one entry per second; the last appears just before the car is released.
    /// </summary>
    string[] countdowntext = new string[4] {"3","2","1","go" };

    Text timetext;
    Text moneytext;
    Text raceNametext;
    Text MoneyUi;
    Text countdown;
    Text timer;

    AdManager ad;

    float time;

    string timeText = string.Empty;

    /// <summary>
    /// Set when a race is entered and cleared by downEnterRace or by RaceControl's finish; while it
    /// is true the enter button stays hidden.
    /// </summary>
    public bool clicked;

    int money;
    int moneyRace;

    bool show;

    bool raceStarted;

    int currentrace;

    string racename;


    void Awake()
    {

        raceCanvas= GameObject.FindGameObjectWithTag("racecanvas").GetComponent<Canvas>();
        raceCanvas.enabled = false;
        this.gameObject.GetComponent<Image>().enabled = false;
       
    }
    void Start()
    {
       


        controls= GameObject.FindGameObjectWithTag("uiControlCanvas").GetComponent<Canvas>();
        countdown = GameObject.FindGameObjectWithTag("startracetime").GetComponent<Text>();

        timetext= GameObject.FindGameObjectWithTag("racetimeui").GetComponent<Text>();
        moneytext = GameObject.FindGameObjectWithTag("racemoneyui").GetComponent<Text>();
        raceNametext = GameObject.FindGameObjectWithTag("racenameui").GetComponent<Text>();
        timer= GameObject.FindGameObjectWithTag("timer").GetComponent<Text>();

        data = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        ad = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();

        GameObject racesRoot = GameObject.Find("Races");//Hidden online, where there are no offline races.
        // With no "Races" object the array is empty, so this loop and the later loops over races
        // do nothing.
        races = new GameObject[racesRoot == null ? 0 : racesRoot.transform.childCount];

        timer.enabled = false;

        for (int i=0;i<races.Length;i++)
        {


            // Child i of Races is race i, the same index used by setCurrentRace, upEnterRace and
            // the switch in setRealNameOfRace.
            races[i] = GameObject.Find("Races").transform.GetChild(i).gameObject;
        }
        getLocalCar();

    }

    void Update()
    {
        getLocalCar();
        // clicked is passed in, so the button stays hidden from the frame a race is entered until
        // clicked is cleared.
        enterRace(getButtonShow(),clicked);
        startTimeCounter(raceStarted);
    }

    void getLocalCar()
    {
        if(car==null)
        { 
        car= GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            ad = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
        }
    }

    public void confirmResults()
    {

        raceNametext.text = "Race Name: " + getRaceName();
        moneytext.text = "Money: $ " + money;
        timetext.text = "Time: " + timeText;

        // Clears the flag that upEnterRace set on the car at entry.
        car.GetComponent<CarCollidersCheck>().inRace = false;
    }

    public void confirmMoney()
    {

        // Deposits the reward of the last race set up in setRealNameOfRace into the car's
        // FuelSystem.
        car.GetComponent<FuelSystem>().depositMoney(money);
        
        
    }


    bool getButtonShow()
    {

        return show;
    }

    public void setButtonShow(bool s)
    {

        show = s;
    }

    void enterRace(bool check,bool clicked)
    {

        if (check&&!clicked)
        {

            this.gameObject.GetComponent<Image>().enabled = true;


        }
        else
        {
            this.gameObject.GetComponent<Image>().enabled = false;
        }

       
    }

    public void upEnterRace()
    {
        // Counts race entries for the ad manager.
        ad.interstitialcounter++;

        this.gameObject.GetComponent<Image>().color = Color.white;

        // setCurrentRace must be called first; the same index selects both this RaceControl and,
        // below, the reward and start pose.
        race = GameObject.Find("Races").transform.GetChild(getCurrentRace()).GetComponent<RaceControl>();

        setRealNameOfRace(getCurrentRace());

        raceStartedDisableOtherRaces(races);
    
        race.startRace();

     
        // carPosition and carRotation were just set by setRealNameOfRace, so the move must come
        // after it.
        transformCarPositionAndRotation(car);

        controls.enabled = false;
        clicked = true;

        // Kinematic keeps physics from moving the car during the countdown; countDown clears it.
        car.GetComponent<Rigidbody>().isKinematic = true;
        StartCoroutine(countDown());
        car.GetComponent<CarCollidersCheck>().inRace = true;

      

    }

    public void downEnterRace()
    {

        this.gameObject.GetComponent<Image>().color = Color.grey;

        clicked = false;

        

    }

    public void setRaceName(string name)
    {
        racename = name;
    }

    public string getRaceName()
    {
        return racename;
    }

    public void setCurrentRace(int current)
    {

        currentrace = current;


    }

    int getCurrentRace()
    {
        return currentrace;
    }

    void transformCarPositionAndRotation(GameObject car)
    {



        car.transform.position = carPosition;
        car.transform.eulerAngles = carRotation;






    }

    void setRealNameOfRace(int num) {


        // Indices outside 0 to 9 match no case, so the name, reward and pose from the previous
        // race stay in place.
        switch (num)
        {
            case 0:
                setRaceName("geneva");
                money = 600;
                this.carPosition = new Vector3(259.27f, 200.23f, 612.30f);
                this.carRotation = new Vector3(0.13f, -177.32f, 0.00f);
                break;

            case 1:
                setRaceName("circuit");
                money = 550;
                this.carPosition = new Vector3(357.7f, 200.2f, 979f);
                this.carRotation = new Vector3(00, -21.4f, 00);
                break;

            case 2:
                setRaceName("titicaca");
                money = 1000;
                this.carPosition = new Vector3(770.65f, 200.3f, 792.18f);
                this.carRotation = new Vector3(00, 86.5f, 00);
                break;

            case 3:
                setRaceName("batllava");
                money = 800;
                this.carPosition = new Vector3(231.42f, 200.3f, 109.2f);
                this.carRotation = new Vector3(00, -90.3f, 00);
                break;

            case 4:
                setRaceName("newborn");
                money = 600;
                this.carPosition = new Vector3(1205.2f, 200.3f, 929.16f);
                this.carRotation = new Vector3(00, -79.2f, 00);
                break;

            case 5:
                setRaceName("superior");
                money = 700;
                this.carPosition = new Vector3(1307f, 200.2f, 1598.6f);
                this.carRotation = new Vector3(00, 177.89f, 00);
                break;

            case 6:
                setRaceName("eagle");
                this.carPosition = new Vector3(1700.9f, 200.3f, 553);
                this.carRotation = new Vector3(0.30f, -22.7f, 00);
                money = 600;
                break;

            case 7:
                setRaceName("bridge");
                money = 300;
                this.carPosition = new Vector3(1753.2f, 202.23f, 1219.1f);
                this.carRotation = new Vector3(00, 175.52f, 00);
                break;

            case 8:
                setRaceName("66");
                
                money = 550;
                this.carPosition = new Vector3(724.12f, 205.82f, 87.8f);
                this.carRotation = new Vector3(-2.1f, 95.4f, 00);
                break;

            case 9:
                setRaceName("fish");
                money = 500;
                this.carPosition = new Vector3(1317.4f, 200.2f, 1322.7f);
                this.carRotation = new Vector3(00, -37f, 0.00f);
                break;

        }
}

    public void enableAllRaces()
    {

        for (int i=0;i<races.Length;i++)
        {

            races[i].SetActive(true);
        }
    }

    void raceStartedDisableOtherRaces(GameObject[] obj)
    {

        for(int i=0;i<obj.Length;i++)
        {
            // The chosen race stays active; enableAllRaces turns the rest back on when the race
            // finishes.
            if(i!=currentrace)
            {

                obj[i].SetActive(false);
            }
        }
    }

    IEnumerator countDown()
    {
        // Four one-second steps, about four seconds in all, pass before the car is released and
        // timing begins.
        raceCanvas.enabled = true;

        countdown.text = countdowntext[0];
        yield return new WaitForSeconds(1);
        countdown.text = countdowntext[1];
        yield return new WaitForSeconds(1);
        countdown.text = countdowntext[2];
        yield return new WaitForSeconds(1);
        countdown.text = countdowntext[3];
        yield return new WaitForSeconds(1);

        car.GetComponent<Rigidbody>().isKinematic = false;
        
        // From here on, Update adds each frame's deltaTime to time.
        raceStarted = true;

        timer.enabled = true;
        controls.enabled = true;
        countdown.enabled = false;


    }

    void startTimeCounter(bool started)
    {
        if (started)
        {
           
            time += Time.deltaTime;

            // For time = 75.4321: seconds is 75, minutes 1 and finalseconds 15, and finalimili is
            // 75432.1 % 1000 = 432.1, giving "01:15:432".
            int seconds = (int)time;
            int minutes = seconds / 60;
            int finalseconds = seconds % 60;


            float finalimili = time * 1000f;
            finalimili %= 1000f;

            timeText = string.Format("{0:00}:{1:00}:{2:000}", minutes, finalseconds, finalimili);
            timer.text = timeText;

        }


    }

    public void stopTimer()
    {
        raceStarted = false;
        timer.enabled = false;
        countdown.enabled = true;
        // Clearing time makes the next race start from zero. timeText is reset here as well, so
        // confirmResults must read it before stopTimer runs, which is the order RaceControl calls
        // them in.
        time = 0f;
        raceCanvas.enabled = false;
        timeText = "00:00:000";
    }

    void OnApplicationFocus(bool focus)
    {

        if (focus)
        {

            // On regaining focus, and again on quit below, the money value held by Database is
            // passed back through its own setMoney.
            data.setMoney(data.getMoney());
            
        }
    }

    void OnApplicationQuit()
    {

        data.setMoney(data.getMoney());
    }


   






}
