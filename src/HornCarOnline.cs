/*
 * Relays a horn press from the local player's car to every client, where that car's horn sound is
 * played. The owning car sends a Horn message carrying its network id. The server handler
 * rebroadcasts it to all clients. Each client's handler then finds the car tagged "car" with that
 * id and plays its horn AudioSource.
 */
using UnityEngine;
using UnityEngine.Networking;

public class HornCarOnline : MonoBehaviour {
    private MyNetworkManager network;
    private GameObject localPlayer;
    /// <summary>
    /// Message type id shared by the sender, the server handler and the client handler; all three
    /// must use the same value.
    /// </summary>
    private short msgHorn = 90;
    class Horn : MessageBase {
        public NetworkInstanceId player;
        public Horn(){
        }
        public Horn(NetworkInstanceId p) {
            player = p;
        }
        public override void Serialize(NetworkWriter writer) {
            writer.Write(player);
        }
        public override void Deserialize(NetworkReader reader) {
            player = reader.ReadNetworkId();
        }
    }
    
    void OnServerGetData(NetworkMessage msg) {
        if (msg.msgType == msgHorn) {
            Horn h = msg.ReadMessage<Horn>();
            NetworkServer.SendToAll(msgHorn, h);
        }
    }
    void OnClientGetData(NetworkMessage msg) {
        GameObject[] cars = GameObject.FindGameObjectsWithTag("car");
        if (msg.msgType == msgHorn) {
            Horn h = msg.ReadMessage<Horn>();
            for (int i = 0; i < cars.Length; i++) {
                if (cars[i].GetComponent<PlayerInfoOnline>().netId == h.player) {
                    cars[i].transform.Find("CenterOffMass/Horn").GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    void Start () {
        getLocalPlayer();
    }

    void Update () {
        getLocalPlayer();

    }

    public void SendRequestToHorn() {
        // Only the instance on this client's own car sends, so calling this on another player's
        // car does nothing.
        if (gameObject.GetComponent<PlayerInfoOnline>().netId == localPlayer.GetComponent<PlayerInfoOnline>().netId) {
            Horn h = new Horn(gameObject.GetComponent<PlayerInfoOnline>().netId);
            network.client.Send(msgHorn, h);
        }
    }
    /// <summary>
    /// Called from Start and every Update. While localPlayer is still null, each call looks up the
    /// manager and the local car again and registers both handlers again.
    /// </summary>
    private void getLocalPlayer() {
        if (localPlayer == null) {
            network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            NetworkServer.RegisterHandler(msgHorn, OnServerGetData);
            network.client.RegisterHandler(msgHorn, OnClientGetData);
        }

    }
}
