/*
 * Per-player networked component that holds the player's name and syncs the local car's
 * infected-mode state to all clients. It also hides or shows other players' name labels, respawns
 * the player's car on request and handles disconnecting. Once the local car is found, a command
 * runs on the server, which calls a client RPC. Every client then reports the state to the
 * infected-mode manager and refreshes its labels.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerInfoOnline : NetworkBehaviour {
    private MyNetworkManager network;
    private InfectedNetworkMessages infected;
    private Database data;
    private string name = "Player";
    private GameObject localPlayer;
    public bool isLocal;
    
    void Start () {
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
        data = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        infected = GameObject.FindGameObjectWithTag("infectedmode").GetComponent<InfectedNetworkMessages>();

        name = data.getName();

        if (isLocalPlayer) {
            isLocal = true;
        }

        getLocalCar();
    }

    void LateUpdate() {
        getLocalCar();
    }

    private void getLocalCar() {
        // Retried from Start and every LateUpdate until the local car is found; the sync command
        // is sent on the call that finds it.
        if (localPlayer == null) {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            CmdSyncInfectedData();
        }
    }


    [Command]
    private void CmdSyncInfectedData() {
        RpcSyncInfectedData();
    }

    [ClientRpc]
    private void RpcSyncInfectedData() {
        infected.SyncDataPlayer(localPlayer.GetComponent<PlayerInfoOnline>().netId , localPlayer.GetComponent<InfectedPlayer>().getIsInGame(), localPlayer.GetComponent<InfectedPlayer>().getIsHost(), localPlayer.GetComponent<InfectedPlayer>().getIsStarted());
        RefreshPlayers();
    }

    /// <summary>
    /// Acts only when the local player is in the game. Other cars not in the game get their
    /// PlayerName label hidden, and those in it get it shown; the local car's own label is left
    /// unchanged.
    /// </summary>
    public void RefreshPlayers() {
        if (localPlayer.GetComponent<InfectedPlayer>().getIsInGame()) {
            GameObject[] cars = GameObject.FindGameObjectsWithTag("car");
            for (int i = 0 ; i < cars.Length ; i++) {
                if (!cars[i].GetComponent<InfectedPlayer>().getIsInGame() && cars[i].GetComponent<PlayerInfoOnline>().netId != localPlayer.GetComponent<PlayerInfoOnline>().netId) {
                    cars[i].transform.Find("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(false);
                }
                else if (cars[i].GetComponent<InfectedPlayer>().getIsInGame() && cars[i].GetComponent<PlayerInfoOnline>().netId != localPlayer.GetComponent<PlayerInfoOnline>().netId) {
                    cars[i].transform.Find("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(true);
                }
            }
        }
    }

    public string getNameOfPlayer() {
        return name;
    }

    [Command]
    public void CmdspawnCar(GameObject oldcar,int choosencar,Vector3 position ,Vector3 rotation) {
        // Rejects a prefab index outside spawnPrefabs, and an old car whose NetworkIdentity is
        // missing or belongs to another connection, so a client cannot replace a car owned by
        // someone else.
        if (choosencar < 0 || choosencar >= network.spawnPrefabs.Count) {
            return;
        }
        if (oldcar != null) {
            NetworkIdentity oldIdentity = oldcar.GetComponent<NetworkIdentity>();
            if (oldIdentity == null || oldIdentity.connectionToClient != connectionToClient) {
                return;
            }
        }
        GameObject nCar = Object.Instantiate(network.spawnPrefabs[choosencar] , position , Quaternion.Euler(rotation));
        // The new instance becomes this connection's player under controller id 0 before the old
        // car is destroyed.
        NetworkServer.ReplacePlayerForConnection(connectionToClient, nCar , 0);
        NetworkServer.Destroy(oldcar);
    }

    public void DisconnectPlayer() {
        // A host stops both server and client; a plain client disconnects only itself.
        if (NetworkServer.active) {
            network.StopHost();
            Debug.Log("Server Stopped");
        }
        else {
            network.StopClient();
            Debug.Log("Client Stopped");
        }
    }

}
