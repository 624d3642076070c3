/*
 * Keeps one persistent spawn manager across scenes and, on the server, swaps a client's car for
 * another spawnable prefab.
 */
using UnityEngine;
using UnityEngine.Networking;


public class SpawnManager : NetworkBehaviour {

    MyNetworkManager network;

    void Start() { 

        GameObject[] obj = GameObject.FindGameObjectsWithTag("spawnmanager");
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();

        if (obj.Length > 1)
        {
            Destroy(obj[1]);

        }
        DontDestroyOnLoad(this.gameObject);
    }

    [Command]
    public void CmdspawnCar(GameObject car,int choosencar,Vector3 position)
    {
        // Rejects indices outside spawnPrefabs; with three prefabs, only 0, 1 and 2 spawn.
        if (choosencar < 0 || choosencar >= network.spawnPrefabs.Count)
        {
            return;
        }
        GameObject spawncar = (GameObject)Instantiate(network.spawnPrefabs[choosencar],position,Quaternion.identity);
        // The new car takes over the old one's client connection before the old one is removed
        // from all clients.
        NetworkServer.ReplacePlayerForConnection(car.GetComponent<NetworkIdentity>().connectionToClient, spawncar,0);
        NetworkServer.Destroy(car);
    }
}
