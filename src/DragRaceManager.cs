/*
 * Holds the two lanes of a drag race display. Start looks up the name, time and result text meshes
 * and the entry sections under Player1 and Player2, and sets both times to zero. Entering,
 * finishing and leaving are passed on, with a place byte, to the DragRaceMessage on the same
 * object. resetDragRace puts one lane's default texts back.
 */
using UnityEngine;

public class DragRaceManager : MonoBehaviour {

    GameObject player;

    public TextMesh player1name;
    public TextMesh player2name;
    public TextMesh player1time;
    public TextMesh player2time;
    public TextMesh player1result;
    public TextMesh player2result;

    DragRaceMessage raceInfo;

    public GameObject player1;
    public GameObject player2;


    /// <summary>
    /// Lane number stored by setPlayer and read back by getPlace; resetDragRace treats 1 and 2 as
    /// the two lanes.
    /// </summary>
    byte placePlayer;

    public string message = string.Empty;

    public float p1Time;
    public float p2Time;


    public bool resultFinished;

   

    void Start()
    {
        startUpComponents();
    }

    void startUpComponents()
    {

        raceInfo = this.GetComponent<DragRaceMessage>();

        // The paths are relative to this object, so the children must keep these exact names or
        // Find returns null and GetComponent throws.
        player1name = this.transform.Find("Player1/Player1Name").GetComponent<TextMesh>();
        player2name = this.transform.Find("Player2/Player2Name").GetComponent<TextMesh>();
        player1time = this.transform.Find("Player1/Player1Time").GetComponent<TextMesh>();
        player2time = this.transform.Find("Player2/Player2Time").GetComponent<TextMesh>();
        player1result = this.transform.Find("Player1/Player1Result").GetComponent<TextMesh>();
        player2result = this.transform.Find("Player2/Player2Result").GetComponent<TextMesh>();
        player1 = this.transform.Find("Player1/EnterSection").gameObject;
        player2 = this.transform.Find("Player2/EnterSection").gameObject;

        p1Time = 0f;
        p2Time = 0f;

    }



    public void setPlayer(GameObject g,byte p)
    {
        player = g;
        placePlayer = p;

       
    }

    public GameObject getPlayer()
    {
        return player;
    }

    public byte getPlace()
    {
        return placePlayer;
    }

    public void enterDragRace(GameObject g,byte p)
    {

        // The name shown for the lane comes from the entering object's PlayerInfoOnline, so g must
        // carry that component.
        raceInfo.enterDragRace(p,g.GetComponent<PlayerInfoOnline>().getNameOfPlayer());
    }

    public void finishRace(float t,byte place)
    {
        raceInfo.finishDragRace(t,place);
    }

    public void leaveTheRace(byte place)
    {

        raceInfo.leaveDragRace(place);
    }



    public void resetDragRace(byte info)
    {
        // Any value other than 1 or 2 changes nothing.
        if (info == 1)
        {
            player1name.text = "player 1";
            player1result.text = "result";
            p1Time = 0f;
            player1time.text = "Time:";
        }
        else if (info == 2)
        {
            player2name.text = "player 2";
            player2result.text = "result";
            p2Time = 0f;
            player2time.text = "Time:";
        }
    }

}
