/*
 * When the local player starts, it moves the network manager's player prefab to a fixed point,
 * which affects instances spawned from that prefab afterward.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SpawnPlayer : NetworkBehaviour {
    private NetworkManager network;

    void Start () {
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<NetworkManager>();
    }

    public override void OnStartLocalPlayer() {
        network.playerPrefab.transform.position = new Vector3(749 , 2.91f , 80.07f);
    }
}
