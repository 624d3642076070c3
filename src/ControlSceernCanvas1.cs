/*
 * Runs the main menu scene: Awake finds every canvas, image, text and network component by tag or
 * name and hides everything except the title screen. Start then loads money, name, steering mode
 * and volume from Database and builds the list of unlocked cars. Most buttons call two handlers: a
 * down/on one that greys the button and an up one that does the work. The car index, online car
 * list and join mode are read and written through the shared instance, so every copy sees the same
 * selection. Joining goes through MyMatchMaker for online matches, or through
 * MyNetworkManager.StartClient with an address picked from LocalGameList, and a loading screen is
 * shown for a fixed 15 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

/// <summary>
/// Drives the main menu: car shop, settings, single-player start, and hosting or joining a game.
/// Several copies of this script can sit on different buttons; shared selection state is kept on
/// the copy found through the "uichooseleft" object, held in the field shared.
/// </summary>
public class ControlSceernCanvas1 : MonoBehaviour
{
    //Scene Cavases
    Canvas startGameCanvas;
    Canvas chooseMenuCanvas;
    Canvas loadingScreen;
    Canvas firstTimeData;
    Canvas settingscanvas;
    Canvas createserver;

    public Canvas gamemode;

    //ScreenUI
#region ui
    //join server
    Image onlinebutton;
    Image localbutton;
    //Gamemode
    Image chooseleftmulti;
    Image chooserightmulti;
    Image multiplayercar;


    Image okbuttonsettings;
    Image backbuttonsettings;

    Image buttonsteering;
    Image tiltsteering;
    Image steeringwheel;

    //menu
    Image settings;
    Image next;
    Image buy;
    Image locked;
    Image startgame;
    Image singleplayer;
    Image multiplayer;
    Image joingame;
    Image startserver;
    Image startgamebutton;
    Image quit;
    Image user;
    Image leftchange;
    Image rightchange;
    Image multiplayerbg;
    Image singleplayerbg;
    //Character
    Text carnamemulti;
    Text username;
    Text carname;
    Text moneyCost;
    Text moneyText;
    Text volumetext;
    Text message;
    Text loading;
    /// <summary>
    /// Handle of the running loadingAnimation. Each run replaces it with the next run, so it always
    /// points at the live one and checkIfConnected can stop the whole chain.
    /// </summary>
    Coroutine loadingDots;
    //inputfield
    InputField nameOfUserFirstTime;
    InputField inputfieldsettings;

    Slider volumeslider;


    //serversListUI
    RectTransform multiplayerserversshow;
    RectTransform localservers;




#endregion
    //network components
    MyNetworkManager netcar;

    //usedGameObjects

    public GameObject car;
    ChangeCarMainMenu thiscar;
    Image thiscarImage;
    /// <summary>
    /// Points at the copy on the "uichooseleft" object, which may be this same copy. maintainorder,
    /// maintainOrderOnline, onlineCars and both joining flags are always accessed through it.
    /// </summary>
    ControlSceernCanvas1 shared;
    LocalGameList localserversList;

    /// <summary>
    /// Index of the car shown in single-player, read through shared. It indexes thiscar.cars,
    /// namesofcars and carPrices in parallel, and the arrows keep it within 0 to
    /// thiscar.cars.Length - 1.
    /// </summary>
    public int maintainorder;
    /// <summary>
    /// Index into shared.onlineCars, not into the full car list. Each entry's getOrder() turns it
    /// back into a car index.
    /// </summary>
    public int maintainOrderOnline;

    Database userdata;
    MyMatchMaker network;
    ClientLocalServers broadcaster;
    
    /// <summary>
    /// Chooses which branch joinGameUp takes. Every writer in this class sets the pair to opposite
    /// values, so only one is true at a time.
    /// </summary>
    bool joiningOnline;
    bool joiningLocal;
    
    string[] matches;
    /// <summary>
    /// Display names, one per car index. They run parallel to carPrices, and both hold 16 entries,
    /// so thiscar.cars must not be longer than 16.
    /// </summary>
    readonly string[] namesofcars = new string[] { "Taxi","VW Polo", "Audi A4 2010", "Audi A4 2015","BMW M5",
        "Buggati Veyron", "Volkswagen Golf Mk6", "Mercedes AMG GT", "Jaguar F Type", "Mercedes Coupe", "Ferrari 458 Italia", "BMW X5", "Pegani Zonda",
        "Mini Cooper", "Golf Mk2", "F1 CAR"};
    /// <summary>
    /// Price for each car index. For example, index 2 costs 12200.
    /// </summary>
    readonly int[] carPrices = new int[] { 0,5000,12200,25000,25500,90000, 12000, 65000, 60000, 32000, 75000, 15000, 80000, 7500, 8000, 150000 };

    /// <summary>
    /// Cached copy of Database money, refreshed by getDataFromDataBaseOnStart and lowered by
    /// buyCar.
    /// </summary>
    int money;
    /// <summary>
    /// Holds only the unlocked cars, packed without gaps. checkOnlineCar rebuilds it on shared.
    /// </summary>
    ModelCar[] onlineCars;
    AdManager ads;
    void Awake() {

        //startup
        startGameCanvas = GameObject.FindGameObjectWithTag("startgamecanvas").GetComponent<Canvas>();
        chooseMenuCanvas = GameObject.FindGameObjectWithTag("secondchoosemenu").GetComponent<Canvas>();
        startgame = GameObject.FindGameObjectWithTag("uistart").GetComponent<Image>();
        singleplayer = GameObject.FindGameObjectWithTag("uisingleplayer").GetComponent<Image>();
        multiplayer = GameObject.FindGameObjectWithTag("uimultiplayer").GetComponent<Image>();
        joingame = GameObject.FindGameObjectWithTag("uijoingame").GetComponent<Image>();
        startserver = GameObject.FindGameObjectWithTag("uistartserver").GetComponent<Image>();
        startgamebutton = GameObject.FindGameObjectWithTag("uistartgame").GetComponent<Image>();
        quit = GameObject.FindGameObjectWithTag("uiquit").GetComponent<Image>();
        leftchange = GameObject.FindGameObjectWithTag("uichooseleft").GetComponent<Image>();
        rightchange = GameObject.FindGameObjectWithTag("uichooseright").GetComponent<Image>();
        multiplayerbg = GameObject.FindGameObjectWithTag("multiplayerbg").GetComponent<Image>();
        singleplayerbg = GameObject.FindGameObjectWithTag("singleplayerbg").GetComponent<Image>();
        carname = GameObject.FindGameObjectWithTag("uicarname").GetComponent<Text>();
        shared = GameObject.FindGameObjectWithTag("uichooseleft").GetComponent<ControlSceernCanvas1>();
        thiscar = GameObject.FindGameObjectWithTag("selectcar").GetComponent<ChangeCarMainMenu>();
        thiscarImage = GameObject.FindGameObjectWithTag("selectcar").GetComponent<Image>();
        netcar = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
        loadingScreen = GameObject.FindGameObjectWithTag("loadingscreen").GetComponent<Canvas>();
        loading = GameObject.Find("loading").GetComponent<Text>();
        buy = GameObject.FindGameObjectWithTag("buy").GetComponent<Image>();
        locked = GameObject.FindGameObjectWithTag("locked").GetComponent<Image>();
        moneyCost = GameObject.FindGameObjectWithTag("moneycost").GetComponent<Text>();
        userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        moneyText = GameObject.FindGameObjectWithTag("money").GetComponent<Text>();
        username = GameObject.FindGameObjectWithTag("uiuser").GetComponent<Text>();
        firstTimeData = GameObject.FindGameObjectWithTag("firstTimeUserData").GetComponent<Canvas>();
        next = GameObject.FindGameObjectWithTag("next").GetComponent<Image>();
        nameOfUserFirstTime = GameObject.FindGameObjectWithTag("inputfieldfirstime").GetComponent<InputField>();
        settings = GameObject.FindGameObjectWithTag("uisettings").GetComponent<Image>();
        settingscanvas = GameObject.FindGameObjectWithTag("settingscanvas").GetComponent<Canvas>();

        buttonsteering = GameObject.FindGameObjectWithTag("butonnsteering").GetComponent<Image>();
        tiltsteering = GameObject.FindGameObjectWithTag("tiltsteering").GetComponent<Image>();
        steeringwheel = GameObject.FindGameObjectWithTag("steeringwheel").GetComponent<Image>();

        backbuttonsettings = GameObject.FindGameObjectWithTag("backbutton").GetComponent<Image>();
        okbuttonsettings = GameObject.FindGameObjectWithTag("oksettings").GetComponent<Image>();
        inputfieldsettings = GameObject.FindGameObjectWithTag("inputfieldsettings").GetComponent<InputField>();
        volumeslider = GameObject.FindGameObjectWithTag("volumeslider").GetComponent<Slider>();
            volumetext = GameObject.FindGameObjectWithTag("volumetext").GetComponent<Text>();
        multiplayerserversshow = GameObject.FindGameObjectWithTag("serversui").GetComponent<RectTransform>();
        localservers = GameObject.FindGameObjectWithTag("localservers").GetComponent<RectTransform>();
        multiplayercar = GameObject.FindGameObjectWithTag("multiplayerselectcar").GetComponent<Image>();
        chooseleftmulti = GameObject.FindGameObjectWithTag("chooseleftmulti").GetComponent<Image>();
        chooserightmulti = GameObject.FindGameObjectWithTag("chooserightmulti").GetComponent<Image>();
        carnamemulti = GameObject.FindGameObjectWithTag("multicarname").GetComponent<Text>();
        network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyMatchMaker>();
        message = GameObject.FindGameObjectWithTag("logmessage").GetComponent<Text>();
        createserver = GameObject.FindGameObjectWithTag("createserver").GetComponent<Canvas>();
        localbutton = GameObject.FindGameObjectWithTag("localbtn").GetComponent<Image>();
        onlinebutton = GameObject.FindGameObjectWithTag("onlinebtn").GetComponent<Image>();
        broadcaster = GameObject.Find("Broadcaster").GetComponent<ClientLocalServers>();
        localserversList = GameObject.FindGameObjectWithTag("localservers").GetComponent<LocalGameList>();
        ads = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();

        // From here on, every panel except the title screen is hidden or disabled. The two server
        // lists are parked at y = -600 instead of the shown position (-221.1, 0.8) that
        // upMultiplayer and the click handlers use.
        onlinebutton.color = Color.grey;
        onlinebutton.enabled = false;
        localbutton.enabled = false;
        createserver.enabled = false;
        chooseMenuCanvas.enabled = false;
        multiplayerserversshow.transform.localPosition = new Vector3(transform.position.x, -600, 0);
        localservers.transform.localPosition = new Vector3(transform.position.x, -600, 0);
        multiplayercar.enabled = false;
        chooseleftmulti.enabled = false;
        chooserightmulti.enabled = false;
        carnamemulti.enabled = false;
        firstTimeData.enabled = false;
        singleplayer.color = Color.grey;
        startserver.enabled = false;
        multiplayerbg.enabled = false;
        joingame.enabled = false;
        loadingScreen.enabled = false;



        carname.text = namesofcars[0];
        moneyCost.enabled = false;
        locked.enabled = false;
        buy.enabled = false;
        settingscanvas.enabled = false;


        // Every copy writes these flags on the shared instance during its Awake, so the online
        // join path is the default.
        shared.joiningLocal = false;
        shared.joiningOnline = true;

        // Only the copy on the "uistart" object plays the intro, and only when Database says the
        // game has not started, so the copies do not stack the sound.
        if (gameObject.tag == "uistart" && userdata.gameStarted == false)
        {
            introSound.Play();
        }
    }
    void Start() {
        // Clears any server state left in NetworkServer before the menu sets up hosting again.
        NetworkServer.Reset();
        getDataFromDataBaseOnStart();
        checkOnlineCar(userdata.getStateCars());
        // When gameStarted is already true, the title screen is skipped and the car menu opens
        // directly, in offline mode.
        if (userdata.gameStarted == true)
        {
            startgame.color = Color.white;
            startGameCanvas.enabled = false;
            chooseMenuCanvas.enabled = true;
            userdata.setIsOnline(false);
            ads.DestroyBannerAd();
        }
    }
    void Update()
    {
        // Refreshes the volume label every frame while the settings image is enabled. For example,
        // a slider value of 0.756 rounds to 76 and shows "76".
        if (settings.enabled == true)
        {
            int volume = Mathf.RoundToInt(volumeslider.value * 100);
            volumetext.text = volume + "";
        }
    }

    #region settings
    public void onBackButton() {
        backbuttonsettings.color = Color.grey;

    }
    public void upBackButton() {
        backbuttonsettings.color = Color.white;

        settingscanvas.enabled = false;
        chooseMenuCanvas.enabled = true;
        
    }

    public void onOkButton() {
        okbuttonsettings.color = Color.grey;
    }
    public void upOkButton() {
        okbuttonsettings.color = Color.white;

        settingscanvas.enabled = false;
        chooseMenuCanvas.enabled = true;

        // Each change is written to Database on its own. getDataFromDataBaseOnStart then reapplies
        // the username label and AudioListener.volume from the stored values.
        if (userdata.getName().Equals(inputfieldsettings.text) == false) {

            userdata.setName(inputfieldsettings.text);

            getDataFromDataBaseOnStart();

        }
        if (userdata.getVolume() != volumeslider.value) {

            userdata.setVolume(volumeslider.value);

            getDataFromDataBaseOnStart();

        }


    }

    public void onSteeringWheel() {
        steeringwheel.color = Color.white;
    }

    public void upSteeringWheel() {

        // Control modes are numbered 1 = buttons, 2 = steering wheel and 3 = tilt. The reload
        // calls checkPlayerControl, which repaints the three choices so that only the picked one
        // is white.
        userdata.setControl(2);

        getDataFromDataBaseOnStart();
    }

    public void onButtonSteering() {
        buttonsteering.color = Color.white;
    }

    public void upButtonSteering() {

        userdata.setControl(1);
        getDataFromDataBaseOnStart();
    }

    public void onTiltDevice() {
        tiltsteering.color = Color.white;
    }

    public void upTiltDevice() {
        userdata.setControl(3);

        getDataFromDataBaseOnStart();
    }

    /// <summary>
    /// Any control value other than 1, 2 or 3 leaves all three colours as they are.
    /// </summary>
    public void checkPlayerControl() {
        if (userdata.getControl() == 1)
        {

            buttonsteering.color = Color.white;
            tiltsteering.color = Color.black;
            steeringwheel.color = Color.black;
        }
        else if (userdata.getControl() == 2) {

            buttonsteering.color = Color.black;
            tiltsteering.color = Color.black;
            steeringwheel.color = Color.white;
        }
        else if (userdata.getControl() == 3)
        {

            buttonsteering.color = Color.black;
            tiltsteering.color = Color.white;
            steeringwheel.color = Color.black;
        }
    }


#endregion

    
    public void onBuyCar() {

        buy.color = Color.grey;
    }

    public void upBuyCar() { buy.color = Color.white;

        // Reloads money from Database first, so the purchase checks the stored balance and not a
        // stale cached one.
        getDataFromDataBaseOnStart();
        buyCar(money);
        Debug.Log(money);
    }

    /// <summary>
    /// Charges the price of the shared car index when moneyH covers it. For example, moneyH 20000
    /// for index 2 (12200) leaves 7800, stores it, marks the car bought, hides the lock and price,
    /// and makes it the network player car. Any smaller amount only writes the log message.
    /// </summary>
    public void buyCar(int moneyH)
    {
        if (moneyH >= carPrices[shared.maintainorder])
        {

            money = moneyH - carPrices[shared.maintainorder];
            userdata.setMoney(money);
            userdata.buyCar(shared.maintainorder);
            moneyText.text = "$ " + money;

            moneyCost.enabled = false;
            locked.enabled = false;
            buy.enabled = false;

            netcar.playerPrefab = thiscar.cars[shared.maintainorder].getCar();
            // The car index is sent as a byte, which holds the 16 entries of namesofcars.
            netcar.car = (byte)shared.maintainorder;
        }
        else
        {
            message.text = "Log: You don't have enough money!";
        }
    }

    #region MenuFunctionsForButtons
    public void onStartSinglePlayer() {

        startgamebutton.color = Color.grey;
    }

    /// <summary>
    /// Starts single-player as a host with online mode off. loadingDots is filled in by the
    /// animation itself after its first cycle.
    /// </summary>
    public void upStartSinglePlayer() {
        startGameCanvas.enabled = false;
        chooseMenuCanvas.enabled = false;
        loadingScreen.enabled = true;
        StartCoroutine(loadingAnimation());
        startgamebutton.color = Color.white;
        userdata.setIsOnline(false);
        // Resets the server state right before StartHost so a fresh host is started.
        NetworkServer.Reset();
        netcar.StartHost();
    }

    public void onLeftChange() {

        leftchange.color = Color.grey;
    }
    public void upLeftChange() {
        message.text = string.Empty;
        leftchange.color = Color.white;

        // The guard keeps the index at 0 or above before the pre-decrement. For example, 3 becomes
        // 2, and at 0 nothing happens.
        if (shared.maintainorder > 0) {
            car = thiscar.cars[--shared.maintainorder].getCar();
            thiscarImage.sprite = thiscar.cars[shared.maintainorder].getSpriteCar();
            carname.text = namesofcars[shared.maintainorder].ToUpper();
            
            // A nonzero getCar counts as owned: the owned car becomes the network player car.
            // Otherwise the price and buy controls are shown, and netcar keeps the last owned
            // choice.
            if (userdata.getCar(shared.maintainorder) != 0)
            {
                moneyCost.enabled = false;
                locked.enabled = false;
                buy.enabled = false;

                netcar.playerPrefab = car;
                netcar.car = (byte)shared.maintainorder;
            }
            else
            {
                moneyCost.enabled = true;
                locked.enabled = true;
                buy.enabled = true;
                moneyCost.text = "$ " + carPrices[shared.maintainorder];

            }
        }
        

    }

    public void onRightChange() {

        rightchange.color = Color.grey;
    }
    public void upRightChange() {
        message.text = string.Empty;
        rightchange.color = Color.white;
        // The upper bound comes from thiscar.cars.Length, and the pre-increment stops at the last
        // index.
        if (shared.maintainorder < thiscar.cars.Length - 1) {
            car = thiscar.cars[++shared.maintainorder].getCar();
            thiscarImage.sprite = thiscar.cars[shared.maintainorder].getSpriteCar();
            carname.text = namesofcars[shared.maintainorder].ToUpper();
            if (userdata.getCar(shared.maintainorder) != 0)
            {
                moneyCost.enabled = false;
                locked.enabled = false;
                buy.enabled = false;

                netcar.playerPrefab = car;
                netcar.car = (byte)shared.maintainorder;
            }
            else
            {
                moneyCost.enabled = true;
                locked.enabled = true;
                buy.enabled = true;
                moneyCost.text = "$ " + carPrices[shared.maintainorder];

            }
        }
        

    }
    public void upQuitGame() {
        quit.color = Color.white;
        Application.Quit();
    }
    public void downQuitGame() {
        quit.color = Color.grey;
    }

    public void downMultiplayer() {

        singleplayer.color = Color.white;
        multiplayer.color = Color.grey;
    }

    public void upMultiplayer() {
        message.text = string.Empty;

        startgamebutton.enabled = false;
        leftchange.enabled = false;
        rightchange.enabled = false;
        singleplayerbg.enabled = false;
        carname.enabled = false;
        thiscarImage.enabled = false;
        buy.enabled = false;
        locked.enabled = false;
        moneyCost.enabled = false;
        onlinebutton.color = Color.grey;
        localbutton.color = Color.white;
        // The online list comes on screen below, so a join takes the online path again.
        shared.joiningLocal = false;
        shared.joiningOnline = true;

        // Clears any picked LAN address, so a later local join asks for a new pick.
        // findLocalPlayers starts listening for LAN games.
        localserversList.resetAddress();
        broadcaster.findLocalPlayers();
        joingame.enabled = true;
        startserver.enabled = true;
        multiplayerbg.enabled = true;
        multiplayerserversshow.transform.localPosition = new Vector3(-221.1f, .8f, 0);
        multiplayercar.enabled = true;
        chooseleftmulti.enabled = true;
        chooserightmulti.enabled = true;
        carnamemulti.enabled = true;
        onlinebutton.enabled = true;
        localbutton.enabled = true;
        // Rebuilds the unlocked list so cars bought in single-player can be chosen online.
        checkOnlineCar(userdata.getStateCars());
        

        // startMultiplayer is called before getMatchesOnServer fills the online list.
        network.startMultiplayer();
        network.getMatchesOnServer();

    }
    public void downSinglePlayer() {

        singleplayer.color = Color.grey;
        multiplayer.color = Color.white;

    }

    public void upSinglePlayer() {
        message.text = string.Empty;

        singleplayer.color = Color.grey;

        startserver.enabled = false;
        joingame.enabled = false;
        multiplayerbg.enabled = false;
        multiplayercar.enabled = false;
        multiplayerserversshow.transform.localPosition = new Vector3(transform.position.x, -600, 0);
        localservers.transform.localPosition = new Vector3(transform.position.x, -600, 0);
        chooseleftmulti.enabled = false;
        chooserightmulti.enabled = false;
        carnamemulti.enabled = false;
        onlinebutton.enabled = false;
        localbutton.enabled = false;

        // Stops LAN discovery and clears the started-server flag in Database before the
        // single-player controls come back.
        broadcaster.StopBroadcast();
        userdata.startedServer = false;

        singleplayerbg.enabled = true;
        startgamebutton.enabled = true;
        leftchange.enabled = true;
        rightchange.enabled = true;
        carname.enabled = true;
        thiscarImage.enabled = true;
        // Shows the lock, price and buy button according to whether the car at the current shared
        // index is owned.
        if (userdata.getCar(shared.maintainorder) != 0)
        {
            moneyCost.enabled = false;
            locked.enabled = false;
            buy.enabled = false;
        }
        else
        {
            moneyCost.enabled = true;
            locked.enabled = true;
            buy.enabled = true;

        }

    }

    public void downStartGame() {

        startgame.color = Color.grey;

    }
    public void upStartGame() {
        message.text = string.Empty;
        introSound.Stop();

        // A checkIsFirstTime result of 0 opens the name-entry canvas. Any other value goes
        // straight to the car menu and marks the game as started.
        if (userdata.checkIsFirstTime() == 0) {
            firstTimeData.enabled = true;
        }
        else {

            startgame.color = Color.white;
            userdata.gameStarted = true;
            startGameCanvas.enabled = false;
            chooseMenuCanvas.enabled = true;
        }
    }

    public void onNextButton() {
        next.color = Color.grey;
    }

    public void upNextButton() {
        next.color = Color.white;

        // setDataPlayer runs before setName, so the typed name is written after it. The reload
        // then shows the stored money and name.
        userdata.setDataPlayer();
        userdata.setName(nameOfUserFirstTime.text);
        getDataFromDataBaseOnStart();

        userdata.gameStarted = true;
        startGameCanvas.enabled = false;
        firstTimeData.enabled = false;
        chooseMenuCanvas.enabled = true;
    }

    /// <summary>
    /// Copies the stored money, name, control mode and volume into the labels, the steering buttons
    /// and AudioListener.volume. Most handlers that change Database call it afterwards.
    /// </summary>
    public void getDataFromDataBaseOnStart() {

        money = userdata.getMoney();
        moneyText.text = "$ " + money;

        username.text = userdata.getName();
        checkPlayerControl();
        AudioListener.volume = userdata.getVolume();
        

    }

    public void onSettingsButton() {

        settings.color = Color.grey;
    }

    public void upSettingsButton() {
        message.text = string.Empty;
        settings.color = Color.white;

        chooseMenuCanvas.enabled = false;
        settingscanvas.enabled = true;
        // Pre-fills the name and the slider from Database. upOkButton compares against these later
        // to decide what to save.
        inputfieldsettings.text = userdata.getName();
        volumeslider.value = userdata.getVolume();
        int volume = Mathf.RoundToInt(volumeslider.value * 100);
        volumetext.text = volume + "";
    }


    /// <summary>
    /// Makes two passes: the first counts cars whose getUnlocked is 1, and the second copies them
    /// into an array of exactly that size, keeping their order. For example, flags 1, 0, 1 give two
    /// entries with orders 0 and 2. An empty input gives an empty array, and then the online arrows
    /// do nothing.
    /// </summary>
    public void checkOnlineCar(ModelCar[] carStates) {

        int maxim = 0;

        for (int i = 0; i < carStates.Length; i++)
            {
                if (carStates[i].getUnlocked() == 1)
                {
                    maxim++;
                }
            }

        shared.onlineCars = new ModelCar[maxim];
        int nr = 0;
        for (int i = 0; i < carStates.Length; i++)
        {
            if (carStates[i].getUnlocked() == 1)
            {
                shared.onlineCars[nr] = new ModelCar(carStates[i].getOrder(),carStates[i].getUnlocked());
                nr++;
            }
        }


    }
       

    

    public void onLeftOnline() {

        chooseleftmulti.color = Color.grey;
    }

    public void upLeftonline() {
        message.text = string.Empty;
        chooseleftmulti.color = Color.white;

        // Maps the online index to a car index. For example, with orders [0, 2, 5], going from 2
        // to 1 shows car 2, "Audi A4 2010", and makes it the player prefab and the car byte.
        if (shared.maintainOrderOnline > 0)
        {
            shared.maintainOrderOnline--;
            multiplayercar.sprite = thiscar.cars[shared.onlineCars[shared.maintainOrderOnline].getOrder()].getSpriteCar();

            netcar.playerPrefab = thiscar.cars[shared.onlineCars[shared.maintainOrderOnline].getOrder()].getCar();

            carnamemulti.text = namesofcars[shared.onlineCars[shared.maintainOrderOnline].getOrder()];

            netcar.car = (byte)(shared.onlineCars[shared.maintainOrderOnline].getOrder());
        }



    }


    public void onRightOnline() {

        chooserightmulti.color = Color.grey;
    }

    public void upRightOnline() {
        message.text = string.Empty;
        chooserightmulti.color = Color.white;

        // On an empty onlineCars the bound is -1, so the index never moves.
        if (shared.maintainOrderOnline < shared.onlineCars.Length - 1)
        {
            shared.maintainOrderOnline++;
            multiplayercar.sprite = thiscar.cars[shared.onlineCars[shared.maintainOrderOnline].getOrder()].getSpriteCar();

            netcar.playerPrefab = thiscar.cars[shared.onlineCars[shared.maintainOrderOnline].getOrder()].getCar();
            carnamemulti.text = namesofcars[shared.onlineCars[shared.maintainOrderOnline].getOrder()];

            netcar.car = (byte)(shared.onlineCars[shared.maintainOrderOnline].getOrder());

        }


    }

    public void onStartServer() {
        startserver.color = Color.grey;
    }

    public void upStartServer() {
        message.text = string.Empty;
        startserver.color = Color.white;
        chooseMenuCanvas.enabled = false;
        createserver.enabled = true;

        // Records in Database that this player chose to create a server. The join and
        // single-player paths set it back to false.
        userdata.startedServer = true;

    }

    public void joinGameUp() {
        message.text = string.Empty;
       
        joingame.color = Color.white;
        // Online join needs a match picked in MyMatchMaker (somethingClicked) and joins
        // network.gameTojoin. Local join needs a non-empty address from LocalGameList and connects
        // to it as a client. Either branch returns early with a log message when nothing is
        // picked.
        if (shared.joiningOnline == true) {

            if (network.somethingClicked == false) {
                message.text = "Log: Please Select a game to join!";
                return;
            }
            
            // LAN discovery is stopped before either kind of join starts.
            broadcaster.StopBroadcast();
            network.joinGame(network.gameTojoin);

        }
        if (shared.joiningLocal == true) {

            if (localserversList.address == string.Empty) {
                message.text = "Log: Please Select a game to join!";
                return;
            }
            netcar.networkAddress = localserversList.address;
            broadcaster.StopBroadcast();
            netcar.StartClient();

        }

        userdata.setIsOnline(true);
        userdata.startedServer = false;
        startGameCanvas.enabled = false;
        chooseMenuCanvas.enabled = false;
        loadingScreen.enabled = true;
        // Stores the handle so checkIfConnected can stop the dots. The 15-second timer is started
        // right after.
        loadingDots = StartCoroutine(loadingAnimation());
        startgamebutton.color = Color.white;

        StartCoroutine(checkIfConnected());

        
    }

    public void joinGameDown() {

        joingame.color = Color.grey;
    }

    public void clickLocalServers() {


        localbutton.color = Color.grey;
        onlinebutton.color = Color.white;

        // Moves the online list to y = 600 and the local list to the shown position, then fills it
        // and switches the join mode to local.
        multiplayerserversshow.transform.localPosition = new Vector3(transform.position.x, 600, 0);
        localservers.transform.localPosition = new Vector3(-221.1f, .8f, 0);
        localserversList.setServerList();
        shared.joiningLocal = true;
        shared.joiningOnline = false;


    }

    public void clickOnlineServers() {
        // Clears the LAN address so switching back to local requires a new pick.
        localserversList.resetAddress();
        
        onlinebutton.color = Color.grey;
        localbutton.color = Color.white;

        localservers.transform.localPosition = new Vector3(transform.position.x, 600, 0);
        multiplayerserversshow.transform.localPosition = new Vector3(-221.1f, .8f, 0);
        shared.joiningLocal = false;
        shared.joiningOnline = true;

    }

#endregion
    /// <summary>
    /// Waits a fixed 15 seconds, then restores the car menu and stops the current dots run. It does
    /// not query the connection itself, so it ends the same way whether or not the join went
    /// through.
    /// </summary>
    IEnumerator checkIfConnected() {


        yield return new WaitForSeconds(15f);
        chooseMenuCanvas.enabled = true;
        loadingScreen.enabled = false;
        StopCoroutine(loadingDots);
    }

    /// <summary>
    /// Cycles the dots every 0.1 seconds. Each run starts the next one, so it keeps going until the
    /// menu returns after a join attempt, or the object is disabled or destroyed.
    /// </summary>
    IEnumerator loadingAnimation()
    {
        loading.text = "loading.";
        yield return new WaitForSeconds(.1f);
        loading.text = "loading..";
        yield return new WaitForSeconds(.1f);
        loading.text = "loading...";
        yield return new WaitForSeconds(.1f);

        // Starts the next cycle before this one ends and stores its handle in loadingDots, so the
        // handle never points at a finished run.
        loadingDots = StartCoroutine(loadingAnimation());
    }

    
    public AudioSource introSound;

    public void upGameModeButton() {
        // Acts only on the object named "GameMode", so the same handler wired to other copies does
        // nothing.
        if (gameObject.name == "GameMode") {
            gameObject.GetComponent<Image>().color = Color.white;
            chooseMenuCanvas.enabled = false;
            gamemode.enabled = true;
        }
    }

    public void downGameModeButton() {
        if (gameObject.name == "GameMode") {
            gameObject.GetComponent<Image>().color = Color.grey;
        }
    }

}
