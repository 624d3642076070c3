/*
 * Shares player names across a UNET session. Once the local car is found, its netId and the
 * Database name go to the server as a PlayerINFO message with id 60. The server relays the message
 * to everyone only if the sender owns that netId. Each client then writes the name into the
 * matching car's TextMesh. The Command-to-ClientRpc step makes every client resend its own name,
 * so players who join later also receive existing names.
 */
using UnityEngine;
using UnityEngine.Networking;
public class SyncPlayerName : NetworkBehaviour {
    MyNetworkManager net;
    GameObject MYCAR;
    Database database;
    public PlayersUInames playersNav;
    private int playersInSession = -1;
    /// <summary>
    /// Custom message id shared by the server and client handlers below; it must not collide with
    /// other registered ids.
    /// </summary>
    private short msgSendPlayerData = 60;
    void Start () {

        net = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
        database = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        NetworkServer.RegisterHandler(msgSendPlayerData, OnServerGetPlayerData);
        // Requires net.client to exist when Start runs.
        net.client.RegisterHandler(msgSendPlayerData, OnClientGetPlayerData);
        getYourCar();

    }

    void LateUpdate()
    {
        getYourCar();
    }
    void getYourCar()
    {
        if (MYCAR == null)
        {
            MYCAR = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            playersNav = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PlayersUInames>();
            // Announces the local car's name under that car's netId.
            setNamePlayerName(MYCAR.GetComponent<SyncPlayerName>().netId,database.getName());

            CmdSyncNamesOnOthersPlayer();
        }
    }

    [Command] void CmdSyncNamesOnOthersPlayer() { RpcUpdateNameToOthersPlayers(); }
    /// <summary>
    /// Runs on each client, where MYCAR is that client's own car, so each client announces its own
    /// name rather than the caller's.
    /// </summary>
    [ClientRpc] void RpcUpdateNameToOthersPlayers() { setNamePlayerName(MYCAR.GetComponent<SyncPlayerName>().netId, database.getName()); playersNav.checkPlayersInGame(); }
    private void setNamePlayerName(NetworkInstanceId carId,string name) {

     PlayerINFO msg = new PlayerINFO(carId,name);
     // Goes to the server handler first, not directly to other clients.
     net.client.Send(msgSendPlayerData, msg);
    }

    private void OnServerGetPlayerData(NetworkMessage msg)
    {
        PlayerINFO serverdata = msg.ReadMessage<PlayerINFO>();
        // Drops messages that name an object the sender doesn't own, so a client can only label
        // its own car.
        if (!isOwnedBySender(serverdata.carId, msg.conn))
        {
            return;
        }
        NetworkServer.SendToAll(msgSendPlayerData, serverdata);
    }
    private bool isOwnedBySender(NetworkInstanceId id, NetworkConnection conn)
    {
        // An unknown id makes FindLocalObject return null, which is treated as not owned.
        GameObject obj = NetworkServer.FindLocalObject(id);
        if (obj == null || conn == null) { return false; }
        NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
        if (identity == null) { return false; }
        // Ownership is accepted either as the object's own connection or as its client-authority
        // owner.
        return identity.connectionToClient == conn || identity.clientAuthorityOwner == conn;
    }
    private void OnClientGetPlayerData(NetworkMessage msg)
    {
        PlayerINFO msgread = msg.ReadMessage<PlayerINFO>();

        // Linear scan over car-tagged objects, each expected to carry SyncPlayerName. If no netId
        // matches, nothing changes.
        GameObject[] cars = GameObject.FindGameObjectsWithTag("car");
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i].GetComponent<SyncPlayerName>().netId == msgread.carId)
            {
                // The car must have this child path, or the lookup fails.
                cars[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().text = msgread.name;

            }
        }


    }

    /// <summary>
    /// Wire format: the netId and then the string. Serialize and Deserialize must keep the same
    /// order.
    /// </summary>
    private class PlayerINFO : MessageBase
    {
        public NetworkInstanceId carId;
        public string name;
        public PlayerINFO()
        {
            
        }
        public PlayerINFO(NetworkInstanceId id,string playername)
        {
            carId = id;
            name = playername;
        }
        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(this.carId);
            writer.Write(this.name);
        }

        public override void Deserialize(NetworkReader reader)
        {
            carId = reader.ReadNetworkId();
            name = reader.ReadString();
        }
    }
}
