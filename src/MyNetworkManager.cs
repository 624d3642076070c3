/*
 * Extends Unity's NetworkManager to spawn each player's chosen car. When the client scene changes,
 * the client sends a NetworkMessage with the car byte set by CreateServer, and for local games it
 * starts the discovery broadcast. The server reads that byte, picks one of twelve fixed spawn
 * points at random and instantiates the spawnPrefabs entry at the same index for the connection.
 * On client disconnect it stops any local broadcast, clears the match maker's selection flag and
 * sets gameStarted in Database.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;

public class MyNetworkManager : NetworkManager
{
    private Database dataplayer;
    private LocalServers broadcaster;
    private MyMatchMaker matchmaker;
    private Vector3[] position, rotation;
    /// <summary>
    /// Order value of the car picked on the create-server screen, sent with AddPlayer.
    /// </summary>
    public byte car;
    /// <summary>
    /// Extra message for AddPlayer; the byte is written as a packed unsigned integer and cast back
    /// on read, so Serialize and Deserialize must stay symmetric.
    /// </summary>
    public class NetworkMessage : MessageBase
    {
        public byte choosenCar;//tra ve so nguyen o trong databse
        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(choosenCar);
        }
        public override void Deserialize(NetworkReader reader)
        {
            choosenCar = (byte)reader.ReadPackedUInt32();
        }
    }
    private void Start()
    {
        broadcaster = GameObject.Find("Broadcaster").GetComponent<LocalServers>();
        dataplayer = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
    }
    public override void OnClientSceneChanged(NetworkConnection conn)
    {
        NetworkMessage accountmessage = new NetworkMessage();
        accountmessage.choosenCar = car;
        // Player controller id 0; the message becomes the extra data that OnServerAddPlayer reads
        // back.
        ClientScene.AddPlayer(conn, 0, accountmessage);
        // Only a host started through the local option has isLocal set, so only that host begins
        // announcing its name.
        if (broadcaster.isLocal)
        {
            broadcaster.letThemFind();
        }
    }
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
    {
        NetworkMessage car = extraMessageReader.ReadMessage<NetworkMessage>();
        // The twelve spawn slots are refilled on every add.
        generateRandomBasedLocation();

        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        // Integer Range excludes 12, so the slot is 0 to 11, inside both spawn arrays.
        byte numOfPlace = (byte)UnityEngine.Random.Range(0, 12);
        // Only the prefab whose index equals the chosen byte is spawned; a byte at or past
        // spawnPrefabs.Count adds no player.
        for (int i = 0; i < spawnPrefabs.Count; i++)
        {
            if (car.choosenCar == i)
            {
                GameObject player = Instantiate(spawnPrefabs[i], position[numOfPlace], Quaternion.Euler(rotation[numOfPlace]));
                NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
            }
        }
    }
    public override void OnClientDisconnect(NetworkConnection conn)
    {
        // The match maker is fetched from this object on each disconnect.
        matchmaker = gameObject.GetComponent<MyMatchMaker>();
        if (broadcaster.isLocal)
        {
            broadcaster.StopBroadcast();
            broadcaster.isLocal = false;
        }
        matchmaker.somethingClicked = false;
        dataplayer.gameStarted = true;
    }
    /// <summary>
    /// Each slot gets a fixed position and Euler rotation; the switch fills slots 0 to 11, the same
    /// range that OnServerAddPlayer draws from.
    /// </summary>
    private void generateRandomBasedLocation()
    {
        position = new Vector3[12];
        rotation = new Vector3[12];

        for (byte i = 0; i < position.Length; i++)
        {
            switch (i)
            {
                case 0:
                    position[i] = new Vector3(1440.4f, 220f, 1255f);
                    rotation[i] = new Vector3(-2.4f,-124f,1.39f);
                    break;
                case 1:
                    position[i] = new Vector3(176f, 200.21f, 399f);
                    rotation[i] = new Vector3(0f,123.7f,0.04f);
                    break;
                case 2:
                    position[i] = new Vector3(1688.4f, 200.2f, 535.9f);
                    rotation[i] = new Vector3(0,-18.7f,0);
                    break;
                case 3:
                    position[i] = new Vector3(1918f, 211.8f, 214.3f);
                    rotation[i] = new Vector3(-3.2f,-75.7f,-0.57f);
                    break;
                case 4:
                    position[i] = new Vector3(1901.4f, 205f, 1788.8f);
                    rotation[i] = new Vector3(0,100,2.1f);
                    break;
                case 5:
                    position[i] = new Vector3(1227f, 200.3f, 927f);
                    rotation[i] = new Vector3(0,-152f,0);
                    break;
                case 6:
                    position[i] = new Vector3(524.8f, 296.5f, 1245f);
                    rotation[i] = new Vector3(-0.9f,-92.7f,0);
                    break;
                case 7:
                    position[i] = new Vector3(174f, 200.28f, 63.5f);
                    rotation[i] = new Vector3(-1.46f,-174.9f,0);
                    break;
                case 8:
                    position[i] = new Vector3(120.5f, 202.4f, 1917f);
                    rotation[i] = new Vector3(-2,157.7f,2);
                    break;
                case 9:
                    position[i] = new Vector3(693.2f, 204.8f, 81.3f);
                    rotation[i] = new Vector3(-1.286f,8.1f,1.62f);
                    break;
                case 10:
                    position[i] = new Vector3(870.9f, 200.18f, 275f);
                    rotation[i] = new Vector3(0,-82,0);
                    break;
                case 11:
                    position[i] = new Vector3(1056f, 200.2f, 715.79f);
                    rotation[i] = new Vector3(-1.29f,10.38f,0);
                    break;
            }
           
        }
    }

}
