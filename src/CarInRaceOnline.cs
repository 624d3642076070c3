/*
 * Holds one car's race flags and relays race events over Unity's legacy networking layer. Once the
 * local car is found, getLocalCar registers the same six message ids on the server and on the
 * client. Clients send requests through the sendRequestTo methods. The server handler reads each
 * message and rebroadcasts it to every client; for sync it builds race occupancy itself. The
 * client handler finds the named race and the car with the matching netId, then calls into
 * OnlineRaceControl. Race controllers are cached in onlineRacesManagment and matched everywhere by
 * GameObject name.
 */
using UnityEngine;
using UnityEngine.Networking;//Network thingy

public class CarInRaceOnline : MonoBehaviour {

    /// <summary>
    /// These four flags are read by CarInRace for the UI and are all reset together when this car
    /// leaves a race.
    /// </summary>
    public bool isHost;
    public bool isInRace;
    public bool isRaceStarted;
    public bool isRaceFinished;

    private GameObject localCar;

    private MyNetworkManager network;

    private CarInRace localPlayerInRaceClientSide;

    /// <summary>
    /// Stored on the local car by setRaceName and sent with every request except sync.
    /// </summary>
    public string raceName = string.Empty;
    private OnlineRaceControl[] onlineRacesManagment = new OnlineRaceControl[3];

    /*------Network Messages-----*/
    short msgRegisterPlayer = 80;
    /// <summary>
    /// Messages are dispatched by these ids, so server and client must register the same values;
    /// each of the six is distinct.
    /// </summary>
    short msgStartRace = 81;
    short msgFinishRace = 82;
    short msgEndRace = 83;
    short msgSyncRace = 84;
    short msgLeaveRace = 85;
    /*------Network Messages-----*/



    // Use this for initialization
    void Start () {

    }

    //Server sided logic here
    public void OnServerGetData(NetworkMessage msg)//All servers will receive message and send to all players. (Receive Message).
    {
        //If server receive message for register player in race
        if (msg.msgType == msgRegisterPlayer)
        {
            // Each relayed message is deserialized into its own type and sent unchanged to all
            // clients, the sender included, so every client applies the same event.
            RegisterPlayerInRace player = msg.ReadMessage<RegisterPlayerInRace>();

            NetworkServer.SendToAll(msgRegisterPlayer, player);
        }

        if (msg.msgType == msgStartRace)
        {
            StartTheRace player = msg.ReadMessage<StartTheRace>();
            NetworkServer.SendToAll(msgStartRace, player);
        }

        if (msg.msgType == msgFinishRace)
        {
            FinishTheRace player = msg.ReadMessage<FinishTheRace>();
            NetworkServer.SendToAll(msgFinishRace, player);
        }

        if (msg.msgType == msgEndRace)
        {
            EndTheRace player = msg.ReadMessage<EndTheRace>();
            NetworkServer.SendToAll(msgEndRace, player);
        }

        // Sync is the one message the server answers with its own data. For each cached race, it
        // stores the race name at that race's index if at least one driver slot is filled. If only
        // race index 1 has a driver, raceArray becomes [null, name, null].
        if (msg.msgType == msgSyncRace)//Checking race data on server and send to specific player.
        {
            string[] raceArray = new string[onlineRacesManagment.Length];

            int id = 0;

            for (int i = 0; i < onlineRacesManagment.Length; i++)
            {
                for (int j = 0; j < onlineRacesManagment[i].drivers.Length; j++)
                {
                    if(onlineRacesManagment[i].drivers[j] != null)
                    {
                        raceArray[id] = onlineRacesManagment[i].name;
                    }
                }

                id++;
            }

            // The request carries only the requester's netId. It is copied into the reply, which
            // goes to all clients so each can compare it with its own car.
            SyncRaceData player = msg.ReadMessage<SyncRaceData>();
            SyncRaceData data = new SyncRaceData(raceArray, player.player);
            NetworkServer.SendToAll(msgSyncRace, data); 
        }

        if (msg.msgType == msgLeaveRace)
        {
            LeaveTheRace player = msg.ReadMessage<LeaveTheRace>();
            NetworkServer.SendToAll(msgLeaveRace, player);
        }
    }

    //Client sided logic here
    public void OnClientGetData(NetworkMessage msg)//All Client will receive message, Client will check NetID of every car. (Receive Message)
    {
        // Collects every car in the scene once per message so the handlers below can map a netId
        // to its GameObject.
        GameObject[] playersOnscene = GameObject.FindGameObjectsWithTag("car");

        if (msg.msgType == msgRegisterPlayer)
        {
            RegisterPlayerInRace player = msg.ReadMessage<RegisterPlayerInRace>();

            for (int i = 0; i < playersOnscene.Length; i++)
            {
                if (playersOnscene[i].GetComponent<PlayerInfoOnline>().netId == player.player)
                {
                    registerPlayer(playersOnscene[i], player.race);
                    // Stops at the first car with that netId, which also skips the remaining
                    // message-type checks.
                    return;
                }
            }
        }

        if (msg.msgType == msgStartRace)
        {
            StartTheRace player = msg.ReadMessage<StartTheRace>();

            // Starting needs no car lookup; every client starts its own copy of the named race.
            startRace(player.race);
        }

        if(msg.msgType == msgFinishRace)
        {
            FinishTheRace player = msg.ReadMessage<FinishTheRace>();

            for (int i = 0; i < playersOnscene.Length; i++)
            {
                if (playersOnscene[i].GetComponent<PlayerInfoOnline>().netId == player.player)
                {
                    finishRace(playersOnscene[i], player.race);
                    return;
                }
            }
        }

        if (msg.msgType == msgEndRace)
        {
            EndTheRace player = msg.ReadMessage<EndTheRace>();

            endTheRace(player.raceToEnd);
        }

        if (msg.msgType == msgSyncRace)//Client get synchronization message from server.
        {
            // raceInfo.race holds the names of races that had drivers on the server, with null
            // entries for empty ones.
            SyncRaceData raceInfo = msg.ReadMessage<SyncRaceData>();

            for(int i = 0; i < onlineRacesManagment.Length; i++)
            {
                for(int j = 0; j < raceInfo.race.Length; j++)
                {
                    if(raceInfo.race[j] == onlineRacesManagment[i].name)
                    {
                        int id = 0;
                        while (id < playersOnscene.Length)
                        {
                            // Only the client whose own car sent the sync request acts; for each
                            // occupied race it turns off that race's first checkpoint.
                            if (playersOnscene[id] == localCar && playersOnscene[id].GetComponent<PlayerInfoOnline>().netId == raceInfo.player)
                            {
                                onlineRacesManagment[i].checkpoints[0].SetActive(false);
                            }
                            id++;
                        }
                    }
                }
            }
        }

        if (msg.msgType == msgLeaveRace)
        {
            LeaveTheRace player = msg.ReadMessage<LeaveTheRace>();


            // For the named race, the slot whose driver has the leaving netId is cleared: physics
            // is re-enabled, all four flags are reset, and the driversfinished, names and drivers
            // entries at that index are emptied.
            for (int i = 0; i < onlineRacesManagment.Length; i++)
            {
                if(player.raceName == onlineRacesManagment[i].name)
                {
                    for (int j = 0; j < onlineRacesManagment[i].drivers.Length; j++)
                    {
                        if (onlineRacesManagment[i].drivers[j] != null)
                        {
                            if (onlineRacesManagment[i].drivers[j].GetComponent<PlayerInfoOnline>().netId == player.player)
                            {
                                onlineRacesManagment[i].drivers[j].GetComponent<Rigidbody>().isKinematic = false;
                                onlineRacesManagment[i].drivers[j].GetComponent<CarInRaceOnline>().isHost = false;
                                onlineRacesManagment[i].drivers[j].GetComponent<CarInRaceOnline>().isInRace = false;
                                onlineRacesManagment[i].drivers[j].GetComponent<CarInRaceOnline>().isRaceFinished = false;
                                onlineRacesManagment[i].drivers[j].GetComponent<CarInRaceOnline>().isRaceStarted = false;

                                onlineRacesManagment[i].driversfinished[j] = null;
                                onlineRacesManagment[i].names[j] = string.Empty;
                                onlineRacesManagment[i].drivers[j] = null;
                            }

                            // This is reached for each occupied slot of the named race. On the
                            // leaving player's own client it hides the race UI and counts the
                            // drivers still listed.
                            if(localCar.GetComponent<PlayerInfoOnline>().netId == player.player)
                            {
                                localCar.GetComponent<CarInRace>().hideUIraceItems();

                                int driversNumber = 0;

                                for (int k = 0; k < onlineRacesManagment.Length; k++)
                                {
                                    if (player.raceName == onlineRacesManagment[k].name)
                                    {
                                        for (int l = 0; l < onlineRacesManagment[k].drivers.Length; l++)
                                        {
                                            if (onlineRacesManagment[k].drivers[l] != null)
                                            {
                                                driversNumber++;
                                            }
                                        }
                                    }
                                }

                                // With no drivers left, the leaving client asks the server to end
                                // the race, and that request reaches every client as msgEndRace.
                                if(driversNumber == 0)
                                {
                                    localCar.GetComponent<CarInRaceOnline>().sendRequestToEndTheGame();
                                }
                            }
                        }
                    }
                }
            }
            
        }
    }

    //every clien will send this request to server
    public void sendRequestToRegisterPlayer()//Sending a message to register a car in a race.
    {
        // raceName is read from the local car's component, so this sends whatever setRaceName last
        // stored, whichever instance calls it.
        RegisterPlayerInRace msg = new RegisterPlayerInRace(localCar.GetComponent<PlayerInfoOnline>().netId, localCar.GetComponent<CarInRaceOnline>().raceName);//Create a message with updated raceName.
        network.client.Send(msgRegisterPlayer, msg);//...Send.
        Debug.Log("Message sent to register player!");
    }

    public void sendRequestTostartTheRace()//Sending a message to start the race(Only host can send this request to server.)
    {
        StartTheRace msg = new StartTheRace(localCar.GetComponent<PlayerInfoOnline>().netId, localCar.GetComponent<CarInRaceOnline>().raceName);//Create a message with updated raceName.
        network.client.Send(msgStartRace, msg);//...Send.
        Debug.Log("Message sent to start the race!");
    }

    public void sendRequestToFinishGame()//Sending a message that this player finished the race.
    {
        FinishTheRace msg = new FinishTheRace(localCar.GetComponent<PlayerInfoOnline>().netId, localCar.GetComponent<CarInRaceOnline>().raceName);//Create a message with updated raceName.
        network.client.Send(msgFinishRace, msg);//...Send.
        Debug.Log("Message sent to finish race by player!");
    }

    public void sendRequestToEndTheGame()//End the race.
    {
        // Only the race name is sent; every client ends that race for all of its players.
        EndTheRace msg = new EndTheRace(localCar.GetComponent<CarInRaceOnline>().raceName);
        network.client.Send(msgEndRace, msg);
        Debug.Log("Message sent to end the Race!");
    }

    public void sendRequestToSyncRaceData()//When reconnect to Server, client will sync race data.
    {
        // Only the netId is set; race stays null and is serialized as a zero count.
        SyncRaceData msg = new SyncRaceData(localCar.GetComponent<PlayerInfoOnline>().netId);
        network.client.Send(msgSyncRace, msg);
    }

    public void sendRequestToLeaveTheRace()//When leaving online server.
    {
        LeaveTheRace msg = new LeaveTheRace(localCar.GetComponent<CarInRaceOnline>().raceName, localCar.GetComponent<PlayerInfoOnline>().netId);
        network.client.Send(msgLeaveRace, msg);
        Debug.Log("Message sent to leave the Race!");
    }

    public void setRaceName(string name)
    {
        // Writes to the local car's component rather than this instance, so any CarInRaceOnline
        // sets the local race name.
        localCar.GetComponent<CarInRaceOnline>().raceName = name;
    }

    /// <summary>
    /// This and the next three forwarders call every cached race whose GameObject name equals the
    /// given string.
    /// </summary>
    public void startRace(string race)
    {
        for (int i = 0; i < onlineRacesManagment.Length; i++)
        {
            if (race == onlineRacesManagment[i].name)
            {
                onlineRacesManagment[i].startTheRace();
            }
        }
    }

    public void registerPlayer(GameObject player, string race)
    {
        for (int i = 0; i < onlineRacesManagment.Length; i++)
        {
            if (race == onlineRacesManagment[i].name)
            {
                onlineRacesManagment[i].registerPlayerInRace(player, race);
            }
        }
    }

    public void finishRace(GameObject player, string race)
    {
        for (int i = 0; i < onlineRacesManagment.Length; i++)
        {
            if (race == onlineRacesManagment[i].name)
            {
                onlineRacesManagment[i].finishRace(player);
            }
        }
    }

    public void endTheRace(string race)
    {
        for (int i = 0; i < onlineRacesManagment.Length; i++)
        {
            if (race == onlineRacesManagment[i].name)
            {
                onlineRacesManagment[i].endRaceForAllPlayers();
            }
        }
    }

    void Update()
    {
        // Polled every frame so setup happens once, as soon as the local car exists.
        getLocalCar();
    }

    void getLocalCar()
    {
        if (localCar == null)
        {
            localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            // Until FindLocalCar reports a local player, nothing is registered and the check
            // repeats next frame.
            if (localCar == null)
            {
                return;
            }
            network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();

            // Each id gets both a server handler and a client handler, so the same component
            // relays on the server and applies on the client.
            NetworkServer.RegisterHandler(msgRegisterPlayer, OnServerGetData);
            network.client.RegisterHandler(msgRegisterPlayer, OnClientGetData);

            NetworkServer.RegisterHandler(msgStartRace, OnServerGetData);
            network.client.RegisterHandler(msgStartRace, OnClientGetData);

            NetworkServer.RegisterHandler(msgFinishRace, OnServerGetData);
            network.client.RegisterHandler(msgFinishRace, OnClientGetData);

            NetworkServer.RegisterHandler(msgEndRace, OnServerGetData);
            network.client.RegisterHandler(msgEndRace, OnClientGetData);

            NetworkServer.RegisterHandler(msgSyncRace, OnServerGetData);
            network.client.RegisterHandler(msgSyncRace, OnClientGetData);

            NetworkServer.RegisterHandler(msgLeaveRace, OnServerGetData);
            network.client.RegisterHandler(msgLeaveRace, OnClientGetData);

            // Races are cached before the sync request so the client can match the reply's names
            // against them.
            GameObject[] races = GameObject.FindGameObjectsWithTag("onlineraces");
            for (int i = 0; i < races.Length; i++)
            {
                onlineRacesManagment[i] = races[i].GetComponent<OnlineRaceControl>();
            }

            if (races.Length > 0)//Offline there are no online races to sync.
                sendRequestToSyncRaceData();
        }
    }

    //Message package classes
    class RegisterPlayerInRace : MessageBase
    {
        /// <summary>
        /// Serialize writes the fields and Deserialize reads them back in the same order; changing
        /// one side without the other misreads every later field.
        /// </summary>
        public NetworkInstanceId player;
        public string race;

        /// <summary>
        /// The empty constructor is needed because ReadMessage&lt;T&gt; creates the instance with
        /// new() before calling Deserialize.
        /// </summary>
        public RegisterPlayerInRace()
        {

        }

        public RegisterPlayerInRace(NetworkInstanceId p, string choosenRace)//p = player, choosenRace = racename.
        {
            player = p;
            race = choosenRace;
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(player);
            writer.Write(race);
        }

        public override void Deserialize(NetworkReader reader)
        {
            player = reader.ReadNetworkId();
            race = reader.ReadString();
        }
    }

    class StartTheRace : MessageBase
    {
        public NetworkInstanceId player;
        public string race;

        /// <summary>
        /// Same layout as RegisterPlayerInRace: netId first, then race name.
        /// </summary>
        public StartTheRace(NetworkInstanceId p, string r)
        {
            player = p;
            race = r;
        }

        public StartTheRace()
        {

        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(player);
            writer.Write(race);
        }

        public override void Deserialize(NetworkReader reader)
        {
            player = reader.ReadNetworkId();
            race = reader.ReadString();
        }
    }

    class FinishTheRace : MessageBase
    {
        public NetworkInstanceId player;
        public string race;

        public FinishTheRace(NetworkInstanceId p, string r)
        {
            player = p;
            race = r;
        }

        public FinishTheRace()
        {

        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(player);
            writer.Write(race);
        }

        public override void Deserialize(NetworkReader reader)
        {
            player = reader.ReadNetworkId();
            race = reader.ReadString();
        }
    }

    class EndTheRace : MessageBase
    {
        /// <summary>
        /// Only the race name goes on the wire.
        /// </summary>
        public string raceToEnd;

        public EndTheRace(string racenName)
        {
            raceToEnd = racenName;
        }

        public EndTheRace()
        {

        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(raceToEnd);
        }

        public override void Deserialize(NetworkReader reader)
        {
            raceToEnd = reader.ReadString();
        }
    }

    class SyncRaceData : MessageBase
    {
        /// <summary>
        /// Wire layout is a ushort count, then each name, then the netId. A null array writes count
        /// 0 and arrives as an empty array, so after transfer race is never null.
        /// </summary>
        public string[] race;
        public NetworkInstanceId player;

        public SyncRaceData(string[] raceName, NetworkInstanceId p)
        {
            race = raceName;
            player = p;
        }

        public SyncRaceData(NetworkInstanceId p)
        {
            player = p;
        }

        public SyncRaceData()
        {

        }

        public override void Serialize(NetworkWriter writer)
        {
            if (race == null)
            {
                writer.Write((ushort)0);
            }
            else
            {
                writer.Write((ushort)race.Length);
                for (int i = 0; i < race.Length; i++)
                {
                    writer.Write(race[i]);
                }
            }
            writer.Write(player);
        }

        public override void Deserialize(NetworkReader reader)
        {
            // The array is rebuilt with exactly the count that was written, three names giving a
            // length of 3.
            int count = reader.ReadUInt16();
            race = new string[count];
            for (int i = 0; i < count; i++)
            {
                race[i] = reader.ReadString();
            }
            player = reader.ReadNetworkId();
        }
    }

    class LeaveTheRace : MessageBase
    {
        /// <summary>
        /// The client handler needs both the race name and the netId to find the leaving driver's
        /// slot.
        /// </summary>
        public string raceName;
        public NetworkInstanceId player;

        public LeaveTheRace()
        {

        }

        public LeaveTheRace(string race, NetworkInstanceId p)
        {
            raceName = race;
            player = p;
        }

        public override void Serialize(NetworkWriter writer)
        {
            // Name first, then netId, the same order Deserialize reads them.
            writer.Write(raceName);
            writer.Write(player);
        }

        public override void Deserialize(NetworkReader reader)
        {
            raceName = reader.ReadString();
            player = reader.ReadNetworkId();
        }
    }
}
