/*
 * Runs the local drag-race screen. At load it hides its widgets, and on request it shows either
 * the enter button or an offline notice. When the player enters, it places the car and freezes it.
 * Once both race places are taken it runs a 3-2-1-GO countdown and then unfreezes the car. Each
 * fixed step it advances the on-screen timer, and when DragRaceManager flags a new result it
 * compares the two times to label winner and loser. The local car and Database are looked up
 * lazily because they may not exist yet at Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DragRaceUI : MonoBehaviour
{
    private Image enterDragRace;
    public Text counterDragRace;
    public Text realtimeCounter;
    public Text isOnlineHandler;
    public DragRaceManager dragRaceData;
    private AdManager ads;

    //private
    private GameObject localPlayer;
    public bool counterStatus;
    public bool startCounter;
    public float time;
    private Database userData;

    // Use this for initialization
    void Awake()
    {
        enterDragRace = GameObject.FindGameObjectWithTag("enterdragrace").GetComponent<Image>();
        counterDragRace = GameObject.FindGameObjectWithTag("counterdragrace").GetComponent<Text>();
        realtimeCounter = GameObject.FindGameObjectWithTag("dragraceTimer").GetComponent<Text>();
        isOnlineHandler = GameObject.FindGameObjectWithTag("isOnlineDrag").GetComponent<Text>();

        realtimeCounter.enabled = false;
        counterDragRace.enabled = false;
        enterDragRace.enabled = false;
        isOnlineHandler.enabled = false;

        getLocalCar();

        ads = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
    }
    void FixedUpdate()
    {
        // Runs every fixed step, so the car reference is picked up as soon as FindLocalCar
        // provides it.
        getLocalCar(); countLap(startCounter);
        checkRaceStart(dragRaceData.player1, dragRaceData.player2);
        checkRaceResult(dragRaceData.p1Time, dragRaceData.p2Time);
    }

    private void checkRaceStart(GameObject p1, GameObject p2)
    {
        // Both place objects being inactive means both places have been entered. counterStatus
        // stops another countdown from starting on later fixed steps once this one has begun.
        if (!p1.active && !p2.active && !counterStatus && localPlayer.GetComponent<CarCollidersCheck>().InDragRace)
        {
            StartCoroutine(dragRaceCounter());
            counterStatus = true;
        }
    }

    private void checkRaceResult(float p1, float p2)
    {
        if (dragRaceData.resultFinished)
        {
            // A zero time means that player has not finished yet, so resultFinished stays set and
            // the comparison retries each step until both times are in. Example: p1 12.4 and p2
            // 13.1 make player 1 winner in green and player 2 loser in red. A tie sets both labels
            // to equal and leaves their colours unchanged.
            if (p1 != 0 && p2 != 0)
            {
                if (p1 < p2)
                {
                    dragRaceData.player1result.text = "winner :)";
                    dragRaceData.player1result.color = Color.green;
                    dragRaceData.player2result.text = "loser :(";
                    dragRaceData.player2result.color = Color.red;
                }
                else if (p1 == p2)
                {
                    dragRaceData.player1result.text = "equal";
                    dragRaceData.player2result.text = "equal";
                }
                else if (p1 > p2)
                {
                    dragRaceData.player1result.text = "loser :(";
                    dragRaceData.player1result.color = Color.red;
                    dragRaceData.player2result.text = "winner :)";
                    dragRaceData.player2result.color = Color.green;
                }
                // Cleared only after a full comparison, so the labels are written once per result.
                dragRaceData.resultFinished = false;
            }
        }
    }

    private void countLap(bool timer)
    {
        if(timer)
        {
            // Each call adds one fixed step, so while startCounter is true, time counts the
            // seconds since GO.
            time += Time.fixedDeltaTime;
            realtimeCounter.text = time.ToString() + "/s";
        }
    }

    /// <summary>
    /// Takes about 3.5 seconds: one second per digit and half a second on GO. Then the rigidbody
    /// stops being kinematic and the timer starts.
    /// </summary>
    IEnumerator dragRaceCounter()
    {
        counterDragRace.enabled = true;
        counterDragRace.text = "3";
        yield return new WaitForSeconds(1f);
        counterDragRace.text = "2";
        yield return new WaitForSeconds(1f);
        counterDragRace.text = "1";
        yield return new WaitForSeconds(1f);
        counterDragRace.text = "GO";
        yield return new WaitForSeconds(0.5f);
        localPlayer.GetComponent<Rigidbody>().isKinematic = false;
        counterDragRace.enabled = false;
        realtimeCounter.enabled = true;
        startCounter = true;
    }
    private void getLocalCar()
    {
        if (localPlayer == null)
        {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            ads = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
            userData = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        }
    }

    public void showEnterDragRaceButton()
    {
        if (userData.getIsOnline())
        {
            enterDragRace.enabled = true;
        }
        else
        {
            isOnlineHandler.enabled = true;
        }
    }

    public void hideEnterDragRaceButton()
    {
        enterDragRace.enabled = false;
        isOnlineHandler.enabled = false;
    }

    public void downEnterDragRace()
    {
        enterDragRace.color = Color.grey;
    }

    public void upEnterDragRace()
    {
        enterDragRace.color = Color.white;
        localPlayer.GetComponent<CarCollidersCheck>().InDragRace = true;
        hideEnterDragRaceButton();
        // Places 1 and 2 each get their own start position and heading. Any other place leaves the
        // car where it is, but it is still frozen and entered.
        if (dragRaceData.getPlace() == 1)
        {
            localPlayer.transform.position = new Vector3(1167.9f, 200.3f, 932.5f);
            localPlayer.transform.eulerAngles = new Vector3(0f, -157.5f, 0f);
        }
        else if (dragRaceData.getPlace() == 2)
        {
            localPlayer.transform.position = new Vector3(1175.3f, 200.3f, 929.5f);
            localPlayer.transform.eulerAngles = new Vector3(0f, -157.8f, 0f);
        }
        // Kinematic holds the car still on the grid until the countdown releases it.
        localPlayer.GetComponent<Rigidbody>().isKinematic = true;
        dragRaceData.enterDragRace(dragRaceData.getPlayer(), dragRaceData.getPlace());
    }
}
