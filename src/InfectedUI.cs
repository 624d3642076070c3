/*
 * Drives the lobby and results display for the infected mode. The enter button sends a join
 * request, and the roster lists in-game cars with infected ones in red. The host gets a start
 * button once a second player is in. The local car and the results panel are looked up every frame
 * until found, so methods that read localCar expect a spawned car. Starting the game picks one
 * in-game car at random, asks the network messages component to infect it, then starts the game.
 * showResults later gathers the in-game, uninfected names as winners.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfectedUI : MonoBehaviour
{

    /// <summary>
    /// Slots 0 to 4 hold the roster, and slot 7 is reused as a status line for the waiting
    /// messages.
    /// </summary>
    public Text[] playersNameUI = new Text[9];
    /// <summary>
    /// Winner count for the current showResults pass; it is reset to 0 at the start of the pass and
    /// again after display.
    /// </summary>
    private byte playersWon = 0;
    public Image enterButton;
    public Image startButton;
    public Image infectedEffect;
    private InfectedNetworkMessages connection;
    private GameObject localCar;
    private InfectedResults results;
    /// <summary>
    /// Names of in-game, uninfected players, filled in order by showResults.
    /// </summary>
    public string[] winners = new string[5];
    /// <summary>
    /// Set once the host has been shown the start button, so later refreshes do not show it again.
    /// </summary>
    public bool gameStarted = false;
    private Database userdata;
    private Text message;

    // Use this for initialization
    void Awake () {
        // Hides every slot so nothing shows before the first updateList.
        for (int i=0; i< playersNameUI.Length; i++)
        {
            playersNameUI[i].enabled = false;
        }
        enterButton.enabled = false;
        startButton.enabled = false;
        // Both lookups need the tagged scene objects to exist when Awake runs; the
        // isOnlineInfected text is shown instead of the enter button for offline users.
        userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        message = GameObject.FindGameObjectWithTag("isOnlineInfected").GetComponent<Text>();
        message.enabled = false;
    }

    
    public void updateList()
    {
        // Only a player who has joined the mode refreshes the list; anyone else keeps what is
        // shown.
        if (localCar.GetComponent<InfectedPlayer>().getIsInGame())
        {
            GameObject[] listOfPlayers = GameObject.FindGameObjectsWithTag("car");
            // j counts in-game cars and is also the next free roster slot.
            byte j = 0;
            // Clears the roster slots before refilling them, so players who left disappear.
            for(byte i=0; i < 5; i++)
            {
                playersNameUI[i].enabled = false;
            }
            for (int i = 0; i < listOfPlayers.Length; i++)
            {
                
                if (listOfPlayers[i].GetComponent<InfectedPlayer>().getIsInGame())
                {
                    
                    playersNameUI[j].enabled = true;
                    playersNameUI[j].text = listOfPlayers[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text;
                    // Red marks an infected player; a reused slot is put back to white.
                    if (listOfPlayers[i].GetComponent<InfectedPlayer>().getIsInfected())
                    {
                        playersNameUI[j].color = Color.red;
                    }
                    else
                    {
                        playersNameUI[j].color = Color.white;
                    }
                    j++;
                }
            }
            // With two or more players, a host who has not yet been shown start gets the button
            // and the status line hides. With exactly one player, a host not yet started sees the
            // wait-for-players text. A non-host who has not started is told to wait for the host.
            if(j > 1 && !gameStarted && localCar.GetComponent<InfectedPlayer>().getIsHost())
            {
                playersNameUI[7].enabled = false;
                showStartButton();
                gameStarted = true;
            }
            else if (j == 1 && localCar.GetComponent<InfectedPlayer>().getIsHost() && !localCar.GetComponent<InfectedPlayer>().getIsStarted())
            {
                playersNameUI[7].enabled = true;
                playersNameUI[7].text = "Please wait other players to join!";
            }
            else if (!localCar.GetComponent<InfectedPlayer>().getIsHost() && !localCar.GetComponent<InfectedPlayer>().getIsStarted())
            {
                playersNameUI[7].enabled = true;
                playersNameUI[7].text = "Please wait for the Host to start the Game!";
            }
        }
    }

 

    /// <summary>
    /// Re-enables the trigger collider on the infectedmode object; UpEnterGame only sends a join
    /// while that collider is enabled.
    /// </summary>
    public void resetColliderInfected()
    {
        GameObject.FindGameObjectWithTag("infectedmode").GetComponent<BoxCollider>().enabled = true;
    }


    public void showResults()
    {
        GameObject[] carList = GameObject.FindGameObjectsWithTag("car");
        int position = 0;
        playersWon = 0;
        for (int i = 0; i < carList.Length; i++)
        {
            // Survivors are cars that joined and are not infected; for example, three in-game cars
            // with one infected give position 2 and playersWon 2.
            if (carList[i].GetComponent<InfectedPlayer>().isInGame && !carList[i].GetComponent<InfectedPlayer>().isInfected)
            {
                winners[position] = carList[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text;
                position++;
                playersWon = (byte)position;
            }
        }
        // Only a participant sees the results panel.
        if (localCar.GetComponent<InfectedPlayer>().isInGame)
        {

            
            results.infectedResult.enabled = true;
            if (playersWon > 0)
            {
                // Text 5 of the results panel is switched on whenever there is at least one
                // winner, apart from the name texts filled from 0 upward.
                results.player[5].enabled = true;
                for (int i = 0; i < playersWon; i++)
                {
                    results.player[i].enabled = true;
                    results.player[i].text = winners[i];
                }
                
                playersWon = 0;
            }
            else
            {
                // With no survivors, the game-over text shows instead of names.
                results.gameover.enabled = true;
            }
        }
    }

    private void showStartButton()
    {
        startButton.enabled = true;
    }
    private void hideStartButton()
    {
        startButton.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        getLocalCar();
        connection = GameObject.FindGameObjectWithTag("infectedmode").GetComponent<InfectedNetworkMessages>();

    }

    // Update is called once per frame
    void Update()
    {
        getLocalCar();
        
    }


    /// <summary>
    /// Searches only while localCar is null, so Update keeps retrying until the local player has
    /// spawned; results is fetched in the same step.
    /// </summary>
    private void getLocalCar()
    {
        if (localCar == null)
        {
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            results = GameObject.FindGameObjectWithTag("infectedresults").GetComponent<InfectedResults>();
        }
    }


    //// START GAME
    public void DownStartGame()
    {
        // Each Down/Up pair gives press feedback: grey while held, white on release, with the
        // action taken on release.
        startButton.color = Color.grey;
    }

    public void UpStartGame()
    {

        startButton.color = Color.white;
        GameObject[] carList = GameObject.FindGameObjectsWithTag("car");
        byte[] playerIndex = new byte[5];
        byte j = 0;
        // Collects the indices of in-game cars into playerIndex; j ends as the number of joined
        // players.
        for (byte i = 0; i < carList.Length; i++)
        {
            if (carList[i].GetComponent<InfectedPlayer>().getIsInGame())
            {
                playerIndex[j] = i;
                j++;
            }

        }
        // Seeds with the current millisecond, 0 to 999, then picks an index in [0, j), since the
        // int Random.Range excludes its upper bound; for example, j = 3 gives 0, 1 or 2.
        Random.InitState(System.DateTime.Now.Millisecond);
        byte rand = (byte)Random.Range(0, j);
        // The infection message, carrying the chosen car's network id, is sent before the start
        // message.
        connection.infectPlayer(carList[playerIndex[rand]].GetComponent<PlayerInfoOnline>().netId);
        connection.startTheGame(localCar.GetComponent<PlayerInfoOnline>().netId,true);

        startButton.enabled = false;
    }


    /// ENTER GAME

    public void DownEnterGame()
    {
        enterButton.color = Color.grey;
    }

    public void UpEnterGame()
    {
        enterButton.color = Color.white;
        // Joins only while the mode's collider is enabled, and makes the car kinematic so physics
        // stops moving it; the button hides either way.
        if (GameObject.FindGameObjectWithTag("infectedmode").GetComponent<BoxCollider>().enabled)
        {
            connection.joinGame(localCar.GetComponent<PlayerInfoOnline>().netId);
            localCar.GetComponent<Rigidbody>().isKinematic = true;
        }
        enterButton.enabled = false;
    }


    /// <summary>
    /// Online users get the enter button; offline users get the message text instead.
    /// </summary>
    public void enableEnterButton()
    {
        if (userdata.getIsOnline())
        {
            enterButton.enabled = true;
        }
        else
        {
            message.enabled = true;
        }
        
    }
    /// <summary>
    /// Hides both, covering whichever one enableEnterButton showed.
    /// </summary>
    public void disableEnterButton()
    {
        enterButton.enabled = false;
        message.enabled = false;
    }


}
