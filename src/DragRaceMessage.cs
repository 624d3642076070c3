/*
 * Relays drag-race events between clients through the server, using three custom UNET message
 * types: entering a place, finishing with a time, and leaving. A client sends one of them with
 * network.client, the server handler reads it and resends it unchanged to every client with
 * SendToAll, and each client's handler applies it to the DragRaceManager on the same object.
 * Entering a place deactivates that place's player GameObject, and a finish or leave reactivates
 * it. DragRaceUI reads this to tell when both places are filled. Start needs the networking client
 * to exist already, because it registers handlers on it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DragRaceMessage : NetworkBehaviour
{
    private MyNetworkManager network;
    private DragRaceManager raceManager;

    /// <summary>
    /// Message ids shared by the senders and by both handlers. Server and clients must use the same
    /// ids, and each id is read as exactly one of the message classes below.
    /// </summary>
    short MSGraceInfo = 58;
    short MSGraceResult = 59;
    short MSGLeaveRace = 57;

    //player info
    public byte player1place;
    public byte player2place;
    public string player1name;
    public string player1time;
    public string player1result;
    public string player2name;
    public string player2time;
    public string player2result;

    void Start()
    {
        // Needs an object tagged networkstation that carries a MyNetworkManager, and a
        // DragRaceManager on this same object.
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();

        raceManager = GetComponent<DragRaceManager>();

        //Register to server
        NetworkServer.RegisterHandler(MSGraceInfo, OnServerRecieveRaceInfo);
        NetworkServer.RegisterHandler(MSGraceResult, OnServerRecieveRaceInfo);
        NetworkServer.RegisterHandler(MSGLeaveRace, OnServerRecieveRaceInfo);
        
        //Register to clients
        network.client.RegisterHandler(MSGraceInfo, OnClientRecieveRaceInfo);
        network.client.RegisterHandler(MSGraceResult, OnClientRecieveRaceInfo);
        network.client.RegisterHandler(MSGLeaveRace, OnClientRecieveRaceInfo);

    }
    //send to server: player enter race
    public void enterDragRace(byte playerSetPlace, string nameOfThePlayer)
    {
        // This only goes to the server. The local UI changes when the server echoes the message
        // back to every client, this one included.
        PlayerEnterDragRace enter = new PlayerEnterDragRace(playerSetPlace, nameOfThePlayer);
        network.client.Send(MSGraceInfo, enter);
    }

    //send to server: player finished race
    public void finishDragRace(float time, byte playerPlace)
    {
        PlayerFinishedDragRace player1 = new PlayerFinishedDragRace(time, playerPlace);
        network.client.Send(MSGraceResult, player1);
    }

    //send to server: player leaves race
    public void leaveDragRace(byte pl)
    {
        LeaveDragRace leave = new LeaveDragRace(pl);
        network.client.Send(MSGLeaveRace, leave);
    }

    //SERVER: Recieve messages
    private void OnServerRecieveRaceInfo(NetworkMessage raceinfo)
    {
        if (raceinfo.msgType == MSGraceInfo)
        {
            PlayerEnterDragRace player = raceinfo.ReadMessage<PlayerEnterDragRace>();
            NetworkServer.SendToAll(MSGraceInfo, player);
        }

        if (raceinfo.msgType == MSGraceResult)
        {
            PlayerFinishedDragRace result = raceinfo.ReadMessage<PlayerFinishedDragRace>();
            NetworkServer.SendToAll(MSGraceResult, result);
        }

        if (raceinfo.msgType == MSGLeaveRace)
        {
            LeaveDragRace leave = raceinfo.ReadMessage<LeaveDragRace>();
            NetworkServer.SendToAll(MSGLeaveRace, leave);
        }
    }

    //CLIENT: Recieve messages
    void OnClientRecieveRaceInfo(NetworkMessage raceinfo)
    {
        // Entering place 1 or 2 resets that place in the manager, shows the name and deactivates
        // the place's player object. Any other place value is read and then ignored.
        if (raceinfo.msgType == MSGraceInfo)
        {
            PlayerEnterDragRace player = raceinfo.ReadMessage<PlayerEnterDragRace>();

            if (player.playerPlace == 1)
            {
                raceManager.resetDragRace(1);
                raceManager.player1name.text = player.playerName;
                raceManager.player1.SetActive(false);
            }
            else if (player.playerPlace == 2)
            {
                raceManager.resetDragRace(2);
                raceManager.player2name.text = player.playerName;
                raceManager.player2.SetActive(false);
            }
        }

        // Example: time 12.5 shows "12.5/s" and sets p1Time to 12.5. resultFinished tells
        // DragRaceUI to compare the times, which it does only once both are non-zero.
        if (raceinfo.msgType == MSGraceResult)
        { 
            PlayerFinishedDragRace result = raceinfo.ReadMessage<PlayerFinishedDragRace>();

            if (result.playerPlace == 1)
            {
                raceManager.player1time.text = result.time.ToString() + "/s";
                raceManager.p1Time = result.time;
                raceManager.resultFinished = true;
                raceManager.player1.SetActive(true);

            }
            else if (result.playerPlace == 2)
            {
                raceManager.player2time.text = result.time.ToString() + "/s";
                raceManager.p2Time = result.time;
                raceManager.resultFinished = true;
                raceManager.player2.SetActive(true);
            }
        }

        // Leaving only reactivates the place's object. The name and time stay on screen until the
        // next enter resets that place.
        if (raceinfo.msgType == MSGLeaveRace)
        {
            LeaveDragRace leave = raceinfo.ReadMessage<LeaveDragRace>();

            if (leave.place == 1)
            {
                raceManager.player1.SetActive(true);
            }
            else if (leave.place == 2)
            {
                raceManager.player2.SetActive(true);
            }
        }
    }

    //A custom message that transports important information to the server
    private class PlayerEnterDragRace : MessageBase
    {
        public byte playerPlace;
        public string playerName;

        /// <summary>
        /// ReadMessage creates the instance through this parameterless constructor, and Deserialize
        /// then fills it.
        /// </summary>
        public PlayerEnterDragRace() { }

        public PlayerEnterDragRace(byte p, string n)
        {
            playerPlace = p;
            playerName = n;
        }

        //Serialize data to pass it on the network
        public override void Serialize(NetworkWriter writer)
        {
            // The byte place is widened to a packed unsigned integer for sending and cast back to
            // byte on reading. Values 1 and 2 each take one byte on the wire.
            writer.WritePackedUInt32(playerPlace);
            writer.Write(playerName);
        }

        //Deserialize data to pass it on the network
        public override void Deserialize(NetworkReader reader)
        {
            playerPlace = (byte)reader.ReadPackedUInt32();
            playerName = reader.ReadString();
        }
    }

    /// <summary>
    /// Carries the finished place and its time, with the time written as a 4-byte float after the
    /// packed place.
    /// </summary>
    private class PlayerFinishedDragRace : MessageBase
    {
        public float time;
        public byte playerPlace;

        public PlayerFinishedDragRace() { }

        public PlayerFinishedDragRace(float t, byte p)
        {
            playerPlace = p;
            time = t;
        }

        //Serialize data to pass it on the network
        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(playerPlace);
            writer.Write(time);  
        }

        //Deserialize data to pass it on the network
        public override void Deserialize(NetworkReader reader)
        {
            playerPlace = (byte)reader.ReadPackedUInt32();
            time = reader.ReadSingle();
        }
    }

    //A custom message that transports important information to the server
    private class LeaveDragRace : MessageBase
    {
        public byte place;

        public LeaveDragRace(byte playerPlace) { place = playerPlace; }
        public LeaveDragRace() { }

        //Serialize data to pass it on the network
        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(place);
        }

        //Deserialize data to pass it on the network
        public override void Deserialize(NetworkReader reader)
        {
            place = (byte)reader.ReadPackedUInt32();
        }
    }
}
