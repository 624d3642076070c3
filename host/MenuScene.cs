// The engine host's Menu scene, built in code: the title, choose, game mode, settings, first-time,
// create-server and loading canvases with their buttons, the database, the network station and
// the local broadcaster. Each button object carries the script whose handlers it fires.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static partial class Scenes
{
    /// <summary>
    /// Prefabs are registered before the builders because BuildMenu hands Prefabs.Cars to the
    /// network manager. The keys "Menu" and "Game" must match LoadScene("Menu") and the online and
    /// offline scene names set below.
    /// </summary>
    public static void Register()
    {
        Prefabs.Register();
        UnityEngine.SceneManagement.SceneManager.builders["Menu"] = BuildMenu;
        UnityEngine.SceneManagement.SceneManager.builders["Game"] = BuildGame;
    }

    static void BuildMenu()
    {
        GameObject camera = Make("Main Camera", "MainCamera");
        camera.With<Camera>();
        camera.With<FrameRate>();
        camera.With<DataPathOBBFilesFIX>();
        // One looping intro sound, 60 long, is shared by every menu button created through Button.
        AudioSource intro = Sound(Make("IntroSound"), "intro", 60f, true);

        Canvas title = Canvas("StartGame", "startgamecanvas");
        Button(title, "uistart", intro);

        Canvas choose = Canvas("ChooseMenu", "secondchoosemenu");
        // The car-select image starts with the sprite loaded from the "SelectCar/taxipng"
        // resource.
        Image(choose, "selectcar").gameObject.With<ChangeCarMainMenu>().GetComponent<Image>().sprite = Resources.Load<Sprite>("SelectCar/taxipng");
        Image(choose, "singleplayerbg");
        Image(choose, "multiplayerbg");
        foreach (string button in new[] { "uisingleplayer", "uimultiplayer", "uijoingame", "uistartserver", "uistartgame", "uiquit", "uichooseleft",
            "uichooseright", "buy", "uisettings", "chooseleftmulti", "chooserightmulti", "localbtn", "onlinebtn" })
            Button(choose, button, intro);
        // This lookup needs the uimultiplayer button to have been made by the loop just above.
        // MultiplayerGames then sits next to that button's ControlSceernCanvas1.
        GameObject.Find("uimultiplayer").With<MultiplayerGames>();
        Image(choose, "locked");
        Image(choose, "multiplayerselectcar");
        Text(choose, "uicarname");
        Text(choose, "moneycost");
        Text(choose, "money");
        Text(choose, "uiuser");
        Text(choose, "multicarname");
        Text(choose, "logmessage");

        Canvas modes = Canvas("GameModeMenu");
        // The game-mode canvas starts hidden. Its back button is given both canvases so it can
        // switch between them, and the GameMode button on the choose menu gets the canvas to open.
        modes.enabled = false;
        Image back = Image(modes, "GameModeBack");
        back.gameObject.With<GameModeCanvas>(g => { g.mainMenu = choose; g.gameModeMenu = modes; g.backButton = back; });
        Button(choose, "GameMode", intro).GetComponent<ControlSceernCanvas1>().gamemode = modes;

        // The online and local server lists are children of the choose menu, so they are hidden
        // along with it.
        GameObject online = Make("OnlineGames", "serversui", choose.gameObject, true);
        Make("onlinegame", "onlinegame", online, true);
        Text(online.transform, "gamenameserver", null, "Name");
        Image(online.transform, "refreshlist").gameObject.With<SearchAndRefresh>();
        Image(online.transform, "searchlist").gameObject.With<SearchAndRefresh>();
        Make("textlist", "textlist", online, true).With<InputField>();

        GameObject local = Make("LocalGames", "localservers", choose.gameObject, true);
        Make("localonlinegame", "localonlinegame", local, true);
        Text name = Text(local.transform, "displaylocalname", null, "Name");
        local.With<LocalGameList>(l => l.nameplayer = name);
        Image(local.transform, "localrefresh", "Untagged").gameObject.With<LocalRefreshList>();

        Canvas first = Canvas("FirstTime", "firstTimeUserData");
        Make("inputfieldfirstime", "inputfieldfirstime", first.gameObject, true).With<InputField>();
        Button(first, "next", intro);

        Canvas settings = Canvas("Settings", "settingscanvas");
        foreach (string button in new[] { "butonnsteering", "steeringwheel", "tiltsteering", "backbutton", "oksettings" }) Button(settings, button, intro);
        Make("inputfieldsettings", "inputfieldsettings", settings.gameObject, true).With<InputField>();
        Make("volumeslider", "volumeslider", settings.gameObject, true).With<Slider>();
        Text(settings, "volumetext");

        Canvas loading = Canvas("LoadingScreen", "loadingscreen");
        Text(loading, "loading", "Untagged", "loading");

        Canvas create = Canvas("CreateServer", "createserver");
        // Each create-server button carries its own CreateServer component.
        foreach (string button in new[] { "sleft", "sright", "sstartserver", "sbackbutton", "onlineMultiplayer", "localMultiplayer" })
            Image(create, button).gameObject.With<CreateServer>();
        Image(create, "scarimage").gameObject.With<ChangeCarMainMenu>();
        Make("sinputfield", "sinputfield", create.gameObject, true).With<InputField>();
        Text(create, "smessage");
        Text(create, "scarname");

        GameObject database = Make("Database", "database");
        database.With<Database>();
        database.With<AdManager>();

        GameObject station = Make("NetworkStation", "networkstation");
        // Every car prefab is added to spawnPrefabs, and the first car is used as the player
        // prefab. The station moves to "Game" when online and back to "Menu" when offline.
        station.With<MyNetworkManager>(m =>
        {
            m.spawnPrefabs.AddRange(Prefabs.Cars);
            m.playerPrefab = Prefabs.Cars[0];
            m.onlineScene = "Game";
            m.offlineScene = "Menu";
        });
        station.With<MyMatchMaker>();
        station.With<MyHostMigration>();
        station.With<SpawnPlayer>();

        // The broadcaster carries both the local-server and client local-server components on one
        // object.
        GameObject broadcaster = Make("Broadcaster", "livebroadcaster");
        broadcaster.With<LocalServers>();
        broadcaster.With<ClientLocalServers>();
    }

    /// <summary>A menu button: its image and the menu script whose handlers it fires.</summary>
    static GameObject Button(Component parent, string name, AudioSource intro)
    {
        // The image's name doubles as its tag, and the intro sound is handed to the button's
        // ControlSceernCanvas1.
        Image image = Image(parent, name);
        image.gameObject.With<ControlSceernCanvas1>(c => c.introSound = intro);
        return image.gameObject;
    }
}
