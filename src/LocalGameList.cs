/*
 * Rebuilds the list of LAN games found by the broadcaster every 7 seconds, starting 1 second after
 * Start, and also whenever setServerList is called directly. Each rebuild destroys the objects
 * tagged localprefabserver, then creates one LocalServer prefab per discovered server. When none
 * are found, it adds a single non-clickable placeholder instead. Entries store the chosen server's
 * address here through setAddressPlayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalGameList : MonoBehaviour {

    private ClientLocalServers servers;
    public Text nameplayer;
    private GameObject content;
    private bool isAnyGame = false;
    private bool onetime = false;

    public string address = "";

	// Use this for initialization
	void Start () {


        servers = GameObject.Find("Broadcaster").GetComponent<ClientLocalServers>();
        content = GameObject.FindGameObjectWithTag("localonlinegame");
        InvokeRepeating("setServerList", 1, 7);
	}


    public void setServerList()
    {
        isAnyGame = false;
        onetime = false;
        destroyOldList();

        GameObject go;
        for (int i = 0; i < servers.counter; i++)
        {
            go = Instantiate(Resources.Load("OnlineGame/LocalServer")) as GameObject;
            go.transform.parent = content.transform;
            go.transform.localScale = new Vector3(1, 1.9f, 0);
            isAnyGame = true;
            onetime = false;
            go.GetComponent<LocalGame>().setServer(servers.names[i], servers.addreses[i], true);
        }

        // When the counter is 0 the loop adds nothing, so one placeholder is added and the player
        // name label resets to Name.
        if(!isAnyGame && !onetime)
        {
            go = Instantiate(Resources.Load("OnlineGame/LocalServer")) as GameObject;
            go.transform.parent = content.transform;
            go.transform.localScale = new Vector3(1, 1.9f, 0);
            onetime = true;
            nameplayer.text = "Name";
            go.GetComponent<LocalGame>().setServer("No Game Online", "", false);
        }

    }

    public void destroyOldList()
    {
        GameObject[] goList = GameObject.FindGameObjectsWithTag("localprefabserver");

        for (int i = 0; i < goList.Length; i++)
        {
            Destroy(goList[i]);
        }
    }
    /// <summary>
    /// Clears the chosen address and its shown name together.
    /// </summary>
    public void resetAddress()
    {
        address = "";
        nameplayer.text = "Name";
    }

    public void setAddressPlayer(string adds)
    {
        address = adds;
    }
}
