/*
 * When this client loses its host, it tries to take over as host on port 7777 before base
 * migration handling runs. Pressing M does the same.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyHostMigration : NetworkMigrationManager {

	// Use this for initialization
	void Start ()
    {
       
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            BecomeNewHost(7777);
        }
	}

    protected override void OnClientDisconnectedFromHost(NetworkConnection conn, out SceneChangeOption sceneChange)
    {
        BecomeNewHost(7777);
        base.OnClientDisconnectedFromHost(conn, out sceneChange);
    }
}
