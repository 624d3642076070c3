/*
 * Keeps up to four floating name markers that point from the local car toward other players' cars
 * and hide when those cars are near. The list of other cars is rebuilt by checkPlayersInGame. That
 * happens when the local car is first found, ten seconds after Start, and whenever the ten-second
 * poll sees the number of tagged cars change. Update turns each filled marker every frame.
 */
using UnityEngine;
using System.Collections;

public class PlayersUInames : MonoBehaviour {

    private Camera mycamera;
    /// <summary>
    /// Four slots; checkPlayersInGame fills them with the first four other cars.
    /// </summary>
    public GameObject[] otherPlayers = new GameObject[4];
    public TextMesh[] playersName = new TextMesh[4];
    public GameObject[] nameGOBJ = new GameObject[4];
    private bool players = false;
    //number of cars in session
    private int oldnumofPlayers = 0;
    // reference to local player
    private GameObject localPlayer;

  
    // Use this for initialization
    void Awake () {
        //every 10 seebd controls number of players
        InvokeRepeating("checkPlayersInSession",1.0f,10.0f);
    }
    void Start()
    {
        // Forces one rebuild ten seconds in, whether or not the car count has changed.
        StartCoroutine(checkPlayersAfter10S());
    }
    // Update is called once per frame
    void Update () {
        //rotate names
        getLocalCar();
        GetDirectionOfPlayers();
    }
    // checks if number of players has changed
    void checkPlayersInSession()
    {
        //check
        GameObject[] cars = GameObject.FindGameObjectsWithTag("car");
        // Only the count is compared, not which cars are present.
        if(oldnumofPlayers != cars.Length)
        {
            checkPlayersInGame();
        }
    }// end of checkPlayersInSession
    // turns the name markers towards the other players
    void GetDirectionOfPlayers()
    {
        if (players)//exists other players
        {
            
            if (otherPlayers[0] != null)
            {
                // Aiming at a point at this object's own height turns the marker only around the
                // vertical axis.
                nameGOBJ[0].transform.LookAt(new Vector3(otherPlayers[0].transform.position.x, transform.position.y, otherPlayers[0].transform.position.z));
                // The marker is hidden when the other car is closer than 50 units and shown at 50
                // or more.
                if (Vector3.Distance(transform.position, otherPlayers[0].transform.position) < 50)
                {
                    nameGOBJ[0].SetActive(false);
                }
                else
                {
                    nameGOBJ[0].SetActive(true);
                }
            }
            if (otherPlayers[1] != null)
            {
                nameGOBJ[1].transform.LookAt(new Vector3(otherPlayers[1].transform.position.x, transform.position.y, otherPlayers[1].transform.position.z));
                if (Vector3.Distance(transform.position, otherPlayers[1].transform.position) < 50)
                {
                    nameGOBJ[1].SetActive(false);
                }
                else
                {
                    nameGOBJ[1].SetActive(true);
                }
            }
            if (otherPlayers[2] != null)
            {
                nameGOBJ[2].transform.LookAt(new Vector3(otherPlayers[2].transform.position.x, transform.position.y, otherPlayers[2].transform.position.z));
                if (Vector3.Distance(transform.position, otherPlayers[2].transform.position) < 50)
                {
                    nameGOBJ[2].SetActive(false);
                }
                else
                {
                    nameGOBJ[2].SetActive(true);
                }
            }
            if (otherPlayers[3] != null)
            {
                nameGOBJ[3].transform.LookAt(new Vector3(otherPlayers[3].transform.position.x, transform.position.y, otherPlayers[3].transform.position.z));
                if (Vector3.Distance(transform.position, otherPlayers[3].transform.position) < 50)
                {
                    nameGOBJ[3].SetActive(false);
                }
                else
                {
                    nameGOBJ[3].SetActive(true);
                }
            }
            
        }
    }// end of GetDirectionOfPlayers
    //checks for players
    public void checkPlayersInGame()
    {
        GameObject[] cars = GameObject.FindGameObjectsWithTag("car");
        // This stored count is what checkPlayersInSession compares against on its next poll.
        oldnumofPlayers = cars.Length;
        //clear names
        for (int i = 0; i < otherPlayers.Length; i++)
        {
            // Every slot is emptied first, so cars that have left no longer get markers.
            otherPlayers[i] = null;
            playersName[i].text = string.Empty;
        }
        int j = 0;
        for (int i = 0; i < cars.Length; i++)
        {
            // The local car is skipped by netId, and other cars beyond the fourth get no slot.
            if (cars[i].GetComponent<PlayerInfoOnline>().netId != localPlayer.GetComponent<PlayerInfoOnline>().netId && j < otherPlayers.Length)
            {
                otherPlayers[j] = cars[i];
                playersName[j].text = otherPlayers[j].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text;
                j++;
                // players is never set back to false, so it stays true once any other car has been
                // seen; empty slots are skipped by their null checks.
                players = true;
            }
        }
    }// end checkPlayersInGame()
    // gets local car
    void getLocalCar()
    {
        if (localPlayer == null)
        {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            // Rebuilds as soon as the local car is known, because the netId comparison needs it.
            checkPlayersInGame();
        }


    }// end of  getLocalCar
    IEnumerator checkPlayersAfter10S()
    {
        yield return new WaitForSeconds(10);
        checkPlayersInGame();
    }
}
