/*
 * Drives the create-server screen. Start finds the UI images, input field, canvases and network
 * components by tag, then builds the list of unlocked cars from Database. The mode buttons set
 * onlinePressed or localPressed and clear the other. The arrows step maintainorder through the
 * unlocked list and update the shown sprite, the name text, and the network manager's player
 * prefab and car byte. startServerUp needs a name and a mode first; it then either asks the match
 * maker for an internet match or sets the broadcaster's name and local flag and starts a host, and
 * after that it swaps to the loading canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CreateServer : MonoBehaviour
{
    private Image backbutton, left,right, startserver, carimg, online, local;
    private Database userdata;
    private InputField servername;
    private Text message, carname;
    private MyNetworkManager netcar;
    private MyMatchMaker network;
    private Canvas mainmenu, createserver, loading;
    /// <summary>
    /// Component found on the object tagged sleft; the mode flags, maintainorder and onlineCars are
    /// always read and written through it, so handlers on other objects share one copy of that
    /// state.
    /// </summary>
    private CreateServer shared;
    private ChangeCarMainMenu thiscar;
    private LocalServers broadcaster;
    /// <summary>
    /// Position in shared.onlineCars of the car on show; the arrow handlers only move it while it
    /// stays between 0 and Length-1.
    /// </summary>
    public int maintainorder;
    private bool onlinePressed, localPressed;
    /// <summary>
    /// Display names indexed by a car's order value; the entries line up one-for-one with the
    /// PlayerPrefs keys in Database, so both lists need the same order.
    /// </summary>
    private string[] namesofcars = new string[]
    {
        "Taxi",
        "VW Polo",
        "Audi A4 2010",
        "Audi A4 2015",
        "BMW M5",
        "Buggati Veyron",
        "Volkswagen Golf Mk6",
        "Mercedes AMG GT",
        "Jaguar F Type",
        "Mercedes Coupe",
        "Ferrari 458 Italia",
        "BMW X5",
        "Pegani Zonda",
        "Mini Cooper",
        "Golf Mk2",
        "F1 CAR"
    };
    /// <summary>
    /// Holds unlocked cars only, in the order Database returns them; checkOnlineCar rebuilds it.
    /// </summary>
    private ModelCar[] onlineCars;
    // Use this for initialization
    void Start()
    {
        userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        backbutton = GameObject.FindGameObjectWithTag("sbackbutton").GetComponent<Image>();
        left = GameObject.FindGameObjectWithTag("sleft").GetComponent<Image>();
        right = GameObject.FindGameObjectWithTag("sright").GetComponent<Image>();
        shared = GameObject.FindGameObjectWithTag("sleft").GetComponent<CreateServer>();
        startserver = GameObject.FindGameObjectWithTag("sstartserver").GetComponent<Image>();
        carimg = GameObject.FindGameObjectWithTag("scarimage").GetComponent<Image>();
        thiscar = GameObject.FindGameObjectWithTag("scarimage").GetComponent<ChangeCarMainMenu>();
        servername = GameObject.FindGameObjectWithTag("sinputfield").GetComponent<InputField>();
        message = GameObject.FindGameObjectWithTag("smessage").GetComponent<Text>();
        carname = GameObject.FindGameObjectWithTag("scarname").GetComponent<Text>();
        netcar = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyMatchMaker>();
        mainmenu = GameObject.FindGameObjectWithTag("secondchoosemenu").GetComponent<Canvas>();
        createserver = GameObject.FindGameObjectWithTag("createserver").GetComponent<Canvas>();
        loading = GameObject.FindGameObjectWithTag("loadingscreen").GetComponent<Canvas>();
        online = GameObject.FindGameObjectWithTag("onlineMultiplayer").GetComponent<Image>();
        local = GameObject.FindGameObjectWithTag("localMultiplayer").GetComponent<Image>();
        broadcaster = GameObject.Find("Broadcaster").GetComponent<LocalServers>();
        // Builds the list of unlocked cars before the arrows are used, since they index
        // shared.onlineCars.
        checkOnlineCar(userdata.getStateCars());
    }   
    /// <summary>
    /// Selects internet mode: greys its own button, whitens the local one and clears localPressed,
    /// so at most one mode flag is set.
    /// </summary>
    public void onlineMultiplayer()
    {
        online.color = Color.grey;
        shared.onlinePressed = true;
        message.text = "Over the Internet!";
        shared.localPressed = false;
        local.color = Color.white;
    }
    /// <summary>
    /// Mirror of onlineMultiplayer for the same-network mode.
    /// </summary>
    public void localMultiplayer()
    {
        local.color = Color.grey;
        shared.localPressed = true;
        message.text = "Same Network, Faster connection!";
        shared.onlinePressed = false;
        online.color = Color.white;
    }
    public void startServerUp()
    {
        // Resets the static server state first, and this happens even when the checks below reject
        // the request.
        NetworkServer.Reset();
        startserver.color = Color.white;
        if (servername.text == string.Empty)
        {
            message.text = "Log: Please Enter Server Name!";
            return;
        }
        if (!(shared.onlinePressed || shared.localPressed))
        {
            message.text = "Log: Please select multiplayer mode!";
            return;
        }
        // The mode handlers keep at most one flag true, so only one of these two branches runs.
        if (shared.onlinePressed)
        {
            network.CreateServer(servername.text);
        }
        if (shared.localPressed)
        {
            // The broadcaster announces this name once the client scene changes, when
            // MyNetworkManager.OnClientSceneChanged calls letThemFind.
            broadcaster.sendName = servername.text;
            broadcaster.isLocal = true;
            netcar.StartHost();
        }
        // The loading canvas appears without waiting for the match or host to start; if match
        // creation fails, MyMatchMaker.OnMatchCreate brings the create-server canvas back.
        loading.enabled = true;
        createserver.enabled = false;
        userdata.setIsOnline(true);
    }
    public void startServerDown()
    {
        startserver.color = Color.grey;
    }
    public void backbuttonUp()
    {
        backbutton.color = Color.white;
        mainmenu.enabled = true;
        createserver.enabled = false;
        message.text = string.Empty;
    }
    public void backbuttonDown()
    {
        backbutton.color = Color.grey;
    }
    /// <summary>
    /// Rebuilds the unlocked list first so cars bought since the last press are included, then
    /// steps back one place unless already at index 0.
    /// </summary>
    public void leftUp()
    {
        checkOnlineCar(userdata.getStateCars());
        left.color = Color.white;
        if (shared.maintainorder>0)
        {
            shared.maintainorder--;
            // Maps list position to the car's order value. For example, with only Taxi (0) and BMW
            // M5 (4) unlocked, index 1 gives order 4, which picks cars[4], the "BMW M5" name and
            // car byte 4.
            carimg.sprite = thiscar.cars[shared.onlineCars[shared.maintainorder].getOrder()].getSpriteCar();
            netcar.playerPrefab = thiscar.cars[shared.onlineCars[shared.maintainorder].getOrder()].getCar();
            carname.text = namesofcars[shared.onlineCars[shared.maintainorder].getOrder()];
            // Order value sent to the server as the chosen car; OnServerAddPlayer matches it
            // against spawnPrefabs indices.
            netcar.car = (byte)shared.onlineCars[shared.maintainorder].getOrder();
        }
    }
    public void leftDown()
    {
        left.color = Color.grey;
    }
    /// <summary>
    /// Same as leftUp but moving forward; the list is rebuilt before the bound check, so the last
    /// index reflects the current unlocks.
    /// </summary>
    public void rightUp()
    {
        right.color = Color.white;
        checkOnlineCar(userdata.getStateCars());
        if (shared.maintainorder < shared.onlineCars.Length-1)
        {
            shared.maintainorder++;
            carimg.sprite = thiscar.cars[shared.onlineCars[shared.maintainorder].getOrder()].getSpriteCar();
            netcar.playerPrefab = thiscar.cars[shared.onlineCars[shared.maintainorder].getOrder()].getCar();
            carname.text = namesofcars[shared.onlineCars[shared.maintainorder].getOrder()];
            netcar.car = (byte)shared.onlineCars[shared.maintainorder].getOrder();
        }
    }
    public void rightDown()
    {
        right.color = Color.grey;
    }
    /// <summary>
    /// Works in two passes: the first counts cars whose unlocked value is exactly 1 to size the
    /// array, and the second copies each such car's order and unlocked values into a new ModelCar,
    /// keeping the input order. With nothing unlocked the array is empty.
    /// </summary>
    public void checkOnlineCar(ModelCar[] carStates)
    {
        int a = 0;
        for (int i = 0; i < carStates.Length; i++)
        {
            if (carStates[i].getUnlocked()==1)
            {
                a++;
            }
        }

        shared.onlineCars = new ModelCar[a];
        int c = 0;
        for (int i = 0; i < carStates.Length; i++)
        {
            if (carStates[i].getUnlocked() == 1)
            {
                shared.onlineCars[c] = new ModelCar(carStates[i].getOrder(),carStates[i].getUnlocked());
                c++;
            }
        }

    }
}
