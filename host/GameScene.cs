// The engine host's Game scene, built in code: the control center, cameras, the control, garage,
// fuel, taxi, race, drag, online-race, infected, police, map and menu canvases, and the world's
// triggers (fuel stations, garages, races and checkpoints, drag lanes, radars and police cars,
// snow, the infected zone, the taxi center with its passenger markers, navigation).
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Build;

static partial class Scenes
{
    /// <summary>
    /// Objects are created in an order that later steps depend on. GameObject.Find("Left") further
    /// down only works because the button loop has already made the Left button, and the map wiring
    /// needs the map camera and the destination objects to exist first.
    /// </summary>
    static void BuildGame()
    {
        Make("ControlCenter", "controlcenter").With<FindLocalCar>();
        Make("SpawnManager", "spawnmanager").With<SpawnManager>();
        Make("IsCameraMine").With<IsCameraMine>();
        Make("TyreEffects").With<ParticleEffectsOfCar>();
        // The keyboard's controls wait for a keyboard: the host turns them on at the first key.
        Make("KeyboardControls").With<GameControll>(k => k.enabled = false);
        GameObject lightMap = Make("LightMap");
        lightMap.With<MyLightMap>();
        // The reflection probe is a child of the light map object.
        Make("ReflectionProbe", null, lightMap).With<ReflectionProbe>();
        Make("Winds").With<PowerWindManagment>();
        Make("WindTurbine", null).At(400, 260, 300).With<PowerWind>();
        // Two wind turbines stand 50 apart on x, at the same height and z.
        Make("WindTurbine", null).At(450, 260, 300).With<PowerWind>();

        // Cameras: the main camera follows the car and carries the name markers and the navigation arrow.
        GameObject main = Make("Main Camera", "MainCamera");
        Camera mainCamera = main.With<Camera>();
        main.With<MyCamera>();
        PlayersUInames markers = main.With<PlayersUInames>();
        // Four name markers under the main camera, each holding a TextMesh child for a player's
        // name. They start inactive, so the screen lists none of them until they are shown.
        for (int i = 0; i < 4; i++)
        {
            markers.nameGOBJ[i] = Make("Marker" + i, null, main);
            markers.playersName[i] = Make("MarkerName" + i, null, markers.nameGOBJ[i]).With<TextMesh>();
            markers.nameGOBJ[i].SetActive(false);
        }
        // The arrow sits 4 ahead of the main camera and 1 below it; the distance text sits 1.5
        // below. Both renderers start disabled, and Commands.Screen skips a TextMesh whose
        // renderer is off, so neither is listed until it is turned on.
        GameObject navigation = Make("Navigation", null, main).At(0, -1, 4);
        Navigation arrow = navigation.With<Navigation>();
        Make("navigation", null, navigation).With<MeshRenderer>(r => r.enabled = false);
        GameObject distance = Make("Navigation Distance", null, main).At(0, -1.5f, 4);
        distance.With<MeshRenderer>(r => r.enabled = false);
        distance.With<TextMesh>();
        // Three disabled car-view cameras take indices 0 to 2 and the main camera takes index 3.
        // Every control button gets this same array.
        Camera[] views = new Camera[4];
        for (int i = 0; i < 3; i++) views[i] = Make("CarView" + i).With<Camera>(c => c.enabled = false);
        views[3] = mainCamera;
        GameObject mapCameraObject = Make("MapCamera", "map").At(1000, 260, 1000);
        // Pitched 90 degrees, the map camera looks straight down from 260 over x 1000, z 1000. It
        // starts disabled.
        mapCameraObject.transform.localEulerAngles = new Vector3(90, 0, 0);
        mapCameraObject.With<Camera>(c => c.enabled = false);
        Map map = mapCameraObject.With<Map>();

        // Controls.
        Canvas controls = Canvas("ControlCanvas", "uiControlCanvas");
        // The two pairs are ordered differently: engine index 0 is the "off" sprite, while esp
        // index 0 is the "on" sprite.
        Sprite[] engine = { Sprite("engine off"), Sprite("engine on") };
        Sprite[] esp = { Sprite("esp on"), Sprite("esp off") };
        Image touchArea = Image(controls, "TouchArea", "Untagged");
        CameraTouch touch = touchArea.gameObject.With<CameraTouch>();
        // Each control button gets a ControllTouchScreen that shares the same sprites,
        // camera-touch area and camera array. The tag list pairs each button with its tag, and
        // most are "Untagged".
        foreach (var (button, tag) in new[] { ("EngineStartStop", "uiEngine"), ("Gas", "uiGas"), ("Brake", "uiBreak"), ("Left", "uiLeft"),
            ("Right", "uiRight"), ("Garage", "uiGarage"), ("ESP", "esp"), ("Lights", "Untagged"), ("LeftSignal", "Untagged"),
            ("RightSignal", "Untagged"), ("Hazard", "Untagged"), ("HazardOff", "Untagged"), ("Fix", "Untagged"), ("CameraView", "Untagged"),
            ("Horn", "Untagged"), ("MenuButton", "Untagged"), ("MapButton", "Untagged") })
            Image(controls, button, tag).gameObject.With<ControllTouchScreen>(c =>
            {
                c.engineui = engine;
                c.espSprite = esp;
                c.touchRotating = touch;
                c.cameras = views;
            });
        Text(controls, "InGameMoney", "ingamemoney");
        Image steering = Image(controls, "SteeringWheel", "Untagged");
        steering.gameObject.With<SteeringWheel>(s => s.steeringWheel = steering);
        controls.gameObject.With<SteeringTiltDevice>(s =>
        {
            s.SteerigWheel = steering;
            // GameObject.Find looks these buttons up by name, so they must already exist, which
            // the loop above ensures.
            s.leftB = GameObject.Find("Left").GetComponent<Image>();
            s.rightB = GameObject.Find("Right").GetComponent<Image>();
        });
        Image(controls, "SpeedNeedle", "Untagged").gameObject.With<SpeedOmeter>();
        GameObject speedDash = Make("SpeedometerDash", "speedometerDash", controls.gameObject, true);
        // Two CarDashboard components live on separate objects. This one fills only
        // speedometerDash, and the one on FuelDash fills only fuelDash and signalDash.
        speedDash.With<CarDashboard>(d => d.speedometerDash = new[]
        {
            Image(speedDash.transform, "EspLight", "Untagged"), Image(speedDash.transform, "EngineLight", "Untagged"),
            Image(speedDash.transform, "LowBeamLight", "Untagged"), Image(speedDash.transform, "HighBeamLight", "Untagged")
        });
        GameObject fuelDash = Make("FuelDash", "fuelDash", controls.gameObject, true);
        fuelDash.With<CarDashboard>(d =>
        {
            d.fuelDash = Image(fuelDash.transform, "FuelLight", "Untagged");
            d.signalDash = new[] { Image(fuelDash.transform, "LeftSignalLight", "Untagged"), Image(fuelDash.transform, "RightSignalLight", "Untagged") };
        });
        // Every dashboard light starts switched off. The two dash objects themselves carry no
        // Image, so only the lights are affected.
        foreach (Image light in speedDash.GetComponentsInChildren<Image>()) light.enabled = false;
        foreach (Image light in fuelDash.GetComponentsInChildren<Image>()) light.enabled = false;
        Image(controls, "niddlefuel").gameObject.With<Fuel>();
        // The fuel-light sprites are ordered green, yellow, red.
        Image(controls, "fuelstatus").gameObject.With<FuelStatus>(f => f.fuelLight = new[] { Sprite("fuel green"), Sprite("fuel yellow"), Sprite("fuel red") });
        Image fuelScreen = Image(controls, "uiFuel");
        fuelScreen.gameObject.With<FuelUIScreen>();
        // The fuel button is a child of the fuel screen image, so hiding that screen also hides
        // the button.
        Image(fuelScreen, "FuelButton", "Untagged").gameObject.With<ControllTouchScreen>();
        Image(controls, "uipolice");
        Image(controls, "crasheffect").enabled = false;

        // Garage.
        Canvas garage = Canvas("GarageCanvas", "uiChangeCarGarage");
        foreach (string button in new[] { "uiLeftChangeCar", "uiRightChangeCar", "uiOkChangeCar", "uiExitChangeCar" })
            Image(garage, button).gameObject.With<ChangeCarControlScreen>();
        Image(garage, "uiChangeCarImage");
        Text(garage, "Carname", "Untagged");

        // Emergency fuel and the police ticket: each pay button carries its menu's script.
        Canvas recovery = Canvas("FuelRecoveryCanvas");
        Image payFuel = Image(recovery, "PayFuel", "fuelrecovery");
        // The recovery countdown text is placed on the control canvas, not on the recovery canvas,
        // so it stays visible while that canvas is hidden.
        payFuel.gameObject.With<FuelRecovery>(f => { f.pay = payFuel; f.fuelRecovery = recovery; f.time = Text(controls, "RecoveryTime", "Untagged"); });
        Canvas busted = Canvas("BustedCanvas");
        Image payTicket = Image(busted, "PayTicket", "bustedcanvas");
        payTicket.gameObject.With<PoliceBusted>(p => { p.pay = payTicket; p.menu = busted; });

        // In-game menu.
        Canvas menu = Canvas("GameMenu", "gamemenucanvas");
        Image panel = Image(menu, "MenuPanel", "Untagged");
        // Each With call below replaces menuScript, so it ends up holding the copy on the
        // LeaveRace button.
        InGameMenu menuScript = null;
        var buttons = new[] { "Resume", "ExitToMenu", "LeaveInfected", "LeaveDragRace", "LeaveRace" };
        Image[] menuImages = new Image[buttons.Length];
        for (int i = 0; i < buttons.Length; i++) menuImages[i] = Image(panel, buttons[i], "Untagged");
        // Six InGameMenu copies are created, one on the canvas and one on each of the five
        // buttons, all wired to the same canvas, panel and buttons. This lets each object receive
        // the handlers fired at it.
        foreach (GameObject holder in new[] { menu.gameObject, menuImages[0].gameObject, menuImages[1].gameObject, menuImages[2].gameObject, menuImages[3].gameObject, menuImages[4].gameObject })
            menuScript = holder.With<InGameMenu>(m =>
            {
                m.menu = menu;
                m.panel = panel;
                m.resume = menuImages[0];
                m.exitToMenu = menuImages[1];
                m.leaveInfected = menuImages[2];
                m.leaveDragRace = menuImages[3];
                m.leaverace = menuImages[4];
            });

        // Taxi.
        GameObject taxiCenter = Make("TaxiCenter", "taxicenter").At(900, 200.6f, 900);
        taxiCenter.With<TaxiManagement>();
        Sound(taxiCenter, "taxi offer", 1f);
        Sound(taxiCenter, "taxi door", 1f);
        Zone("Passenger", "passenger", taxiCenter);
        Zone("PassengerEndTrip", "taxiendtrip", taxiCenter);
        Canvas taxi = Canvas("TaxiCanvas", "taxiui");
        Image background = Image(taxi, "TaxiBackground", "Untagged");
        Image yes = Image(taxi, "Yes", "Untagged");
        Image no = Image(taxi, "No", "Untagged");
        Text payment = Text(taxi, "TaxiPayment", "Untagged");
        Text taxiTitle = Text(taxi, "TaxiTitle", "Untagged", "Taxi job");
        Text fare = Text(controls, "TaxiFare", "Untagged");
        Text fareDrop = Text(controls, "TaxiFareDrop", "Untagged", "-10 $");
        // TaxiCanvas is added to the canvas and to both answer buttons, with identical references.
        // The fare texts live on the control canvas so they can show while driving.
        foreach (GameObject holder in new[] { taxi.gameObject, yes.gameObject, no.gameObject })
            holder.With<TaxiCanvas>(t =>
            {
                t.payment = payment;
                t.title = taxiTitle;
                t.money = fare;
                t.moneyminus = fareDrop;
                t.yes = yes;
                t.no = no;
                t.background = background;
            });
        // Every taxi element starts hidden, so a fresh Game scene lists none of them.
        foreach (Behaviour b in new Behaviour[] { background, yes, no, payment, taxiTitle, fare, fareDrop }) b.enabled = false;

        // Map.
        Canvas mapCanvas = Canvas("MapCanvas");
        mapCanvas.enabled = false;
        Image set = Image(mapCanvas, "SetDestination", "Untagged"), cancel = Image(mapCanvas, "CancelDestination", "Untagged");
        Image ok = Image(mapCanvas, "MapOK", "Untagged"), exit = Image(mapCanvas, "MapExit", "Untagged");
        MapCanvas mapButtons = null;
        // Each of the four map buttons gets its own MapCanvas. mapButtons ends up as the copy on
        // MapExit, and that is the copy the destination and the map are given.
        foreach (Image holder in new[] { set, cancel, ok, exit })
            mapButtons = holder.gameObject.With<MapCanvas>(m => { m.map = map; m.set = set; m.cancel = cancel; m.ok = ok; m.exit = exit; m.mapCanvas = mapCanvas; });
        GameObject destination = Zone("Destination", "Untagged");
        destination.With<MapLocationToGetTo>(m => m.mapCanvas = mapButtons);
        // The destination trigger and the two map markers start inactive, placed 250 up until they
        // are used.
        destination.SetActive(false);
        GameObject marker = Make("DestinationMarker").At(0, 250, 0);
        marker.SetActive(false);
        GameObject follow = Make("PlayerOnMap").At(0, 250, 0);
        follow.SetActive(false);
        map.mapCanvas = mapButtons;
        map.controlcanvas = new[] { controls };
        map.navigation = arrow;
        map.locationToGetTo = destination;
        map.locationToGetToItem = marker;
        map.playerToFollow = follow;

        // Races against the clock.
        Canvas raceCanvas = Canvas("RaceCanvas", "racecanvas");
        Text(raceCanvas, "Countdown", "startracetime");
        Text(raceCanvas, "RaceTimer", "timer");
        Canvas results = Canvas("RaceResults", "racecontrolcanvas");
        Text(results, "RaceName", "racenameui");
        Text(results, "RaceMoney", "racemoneyui");
        Text(results, "RaceTime", "racetimeui");
        Image(results, "RaceOK", "okraceui").gameObject.With<RaceControl>();
        Image(controls, "EnterRace", "enterrace").gameObject.With<StartRace>();
        GameObject races = Make("Races");
        races.With<Races>();
        // Ten races are placed at x = 200 + 100r and z 600, so Race0 is at 200 and Race9 is at
        // 1100. Each race's four checkpoints lie 50 apart along local z, so Race3's third
        // checkpoint sits 100 ahead of Race3.
        for (int r = 0; r < 10; r++)
        {
            GameObject race = Make("Race" + r, null, races).At(200 + 100 * r, 200, 600);
            race.With<RaceControl>();
            for (int c = 0; c < 4; c++) Zone("Race" + r + "-" + c, "checkpoint", race).At(0, 0, 50 * c).With<CheckPoint>();
        }

        // Drag race.
        GameObject drag = Make("DragRace", "dragrace").At(1170, 200, 930);
        DragRaceManager dragManager = drag.With<DragRaceManager>();
        drag.With<DragRaceMessage>();
        // Both lanes, with their TextMesh labels and the EnterSection zones tagged player1 and
        // player2, hang under DragRace. Each lambda runs inside With before the loop moves on, so
        // each label reads its own lane's p.
        for (int p = 1; p <= 2; p++)
        {
            GameObject lane = Make("Player" + p, null, drag);
            Make("Player" + p + "Name", null, lane).With<TextMesh>(t => t.text = "player " + p);
            Make("Player" + p + "Time", null, lane).With<TextMesh>(t => t.text = "Time:");
            Make("Player" + p + "Result", null, lane).With<TextMesh>(t => t.text = "result");
            Zone("EnterSection", "player" + p, lane);
        }
        Zone("DragFinish", "finishdragrace").At(1100, 200, 800);
        Image(controls, "EnterDragRace", "enterdragrace").gameObject.With<DragRaceUI>(d => d.dragRaceData = dragManager);
        Text(controls, "DragCounter", "counterdragrace");
        Text(controls, "DragTimer", "dragraceTimer");
        Text(controls, "DragOnlineOnly", "isOnlineDrag", "Drag race is online only");

        // Online races.
        Canvas onlineRace = Canvas("OnlineRaceCanvas", "onlineracecanvas");
        GameObject table = Make("ResultsTable", null, onlineRace.gameObject, true);
        Text[] names = new Text[5], prizes = new Text[5], drivers = new Text[5];
        // The prizes are listed by place: first 3000, second 1500, third 500, and nothing for
        // fourth and fifth. The labels read "$ 3000" and so on.
        int[] prize = { 3000, 1500, 500, 0, 0 };
        for (int i = 0; i < 5; i++)
        {
            names[i] = Text(table.transform, "ResultName" + i, "Untagged");
            prizes[i] = Text(table.transform, "ResultPrize" + i, "Untagged", "$ " + prize[i]);
            drivers[i] = Text(onlineRace, "Driver" + i, "Untagged");
        }
        // The results table starts inactive, and every Text under it is hidden with it.
        table.SetActive(false);
        Image enterOnline = Image(onlineRace, "EnterOnlineRace", "Untagged"), startOnline = Image(onlineRace, "StartOnlineRace", "Untagged");
        Image okOnline = Image(table.transform, "OnlineRaceOK", "Untagged");
        Text hostText = Text(onlineRace, "RaceHost", "Untagged", "You are the host");
        Text playerText = Text(onlineRace, "RacePlayer", "Untagged", "Wait for the host to start");
        Text onlineTimer = Text(onlineRace, "OnlineTimer", "onlinetimer");
        Text(onlineRace, "OnlineCountdown", "onlinecountdown").enabled = false;
        // OnlineRaceCanvas is added to the canvas and its three buttons with the same references.
        // Buttons, host and player texts, the timer and the driver names then start hidden.
        foreach (GameObject holder in new[] { onlineRace.gameObject, enterOnline.gameObject, startOnline.gameObject, okOnline.gameObject })
            holder.With<OnlineRaceCanvas>(c =>
            {
                c.OKButton = okOnline;
                c.startButton = startOnline;
                c.enterRace = enterOnline;
                c.Host = hostText;
                c.Player = playerText;
                c.Timer = onlineTimer;
                c.playersName = drivers;
                c.tableresults = table;
                c.DriversNameResults = names;
                c.Prices = prizes;
            });
        foreach (Behaviour b in new Behaviour[] { enterOnline, startOnline, hostText, playerText, onlineTimer }) b.enabled = false;
        foreach (Text t in drivers) t.enabled = false;
        GameObject onlineRaces = Make("OnlineRaces");
        onlineRaces.With<OnlineRace>();
        // Three online races are placed at x 190, 490 and 790, each with a start zone at its
        // origin and checkpoints 1 to 3 at local z 60, 120 and 180.
        for (int r = 0; r < 3; r++)
        {
            GameObject race = Make("Race" + r, "onlineraces", onlineRaces).At(190 + 300 * r, 200, 770);
            // Each race control gets the same results table, name texts and prize texts that the
            // canvas uses.
            race.With<OnlineRaceControl>(c => { c.tableresults = table; c.DriversNameResults = names; c.Prices = prizes; });
            Zone("OnlineRace" + r + "-Start", "onlinerace", race);
            for (int c = 1; c < 4; c++) Zone("OnlineRace" + r + "-" + c, "onlinecheckpoint", race).At(0, 0, 60 * c);
        }

        // Infected.
        GameObject infected = Zone("InfectedZone", "infectedmode").At(1500, 200, 1500);
        infected.With<InfectedNetworkMessages>();
        Canvas infectedCanvas = Canvas("InfectedCanvas");
        // There are nine name slots, and the last one is preset as the "You are infected!"
        // message.
        Text[] slots = new Text[9];
        for (int i = 0; i < 9; i++) slots[i] = Text(infectedCanvas, "InfectedText" + i, "Untagged");
        slots[8].text = "You are infected!";
        Image enterInfected = Image(infectedCanvas, "EnterInfected", "Untagged"), startInfected = Image(infectedCanvas, "StartInfected", "Untagged");
        Image infectedEffect = Image(infectedCanvas, "InfectedEffect", "Untagged");
        infectedEffect.enabled = false;
        foreach (GameObject holder in new[] { infectedCanvas.gameObject, enterInfected.gameObject, startInfected.gameObject })
            holder.With<InfectedUI>(u => { u.playersNameUI = slots; u.enterButton = enterInfected; u.startButton = startInfected; u.infectedEffect = infectedEffect; });
        // The canvas's tag is set after creation because Canvas() above was called without one.
        infectedCanvas.tag = "infectedUI";
        Text(infectedCanvas, "InfectedOnlineOnly", "isOnlineInfected", "Infected is online only");
        Canvas infectedResults = Canvas("InfectedResults", "infectedresults");
        // Five survivor name slots come first, and the title is index 5.
        Text[] survivors = new Text[6];
        for (int i = 0; i < 5; i++) survivors[i] = Text(infectedResults, "Survivor" + i, "Untagged");
        survivors[5] = Text(infectedResults, "SurvivorsTitle", "Untagged", "Survivors");
        Image infectedOk = Image(infectedResults, "InfectedOK", "Untagged");
        Text gameOver = Text(infectedResults, "GameOver", "Untagged", "game over");
        foreach (GameObject holder in new[] { infectedResults.gameObject, infectedOk.gameObject })
            holder.With<InfectedResults>(r => { r.player = survivors; r.gameover = gameOver; r.okButton = infectedOk; r.infectedResult = infectedResults; });

        // Police: each police car watches its radar.
        for (int p = 1; p <= 3; p++)
        {
            // Police cars are placed at x 700, 1100 and 1500. Each car's radar sits 40 further
            // along x, and the shared number links the tags, so police2 goes with radar2.
            float x = 300 + 400 * p;
            GameObject police = Make("Police" + p, "police" + p).At(x, 200, 500);
            police.With<BoxCollider>();
            police.With<NavMeshAgent>();
            Sound(police, "siren", 1f, true);
            Sound(police, "police lost", 1f);
            police.With<PolicePatrol>();
            Zone("Radar" + p, "radar" + p).At(x + 40, 200, 500).With<Radar>();
        }

        // The world.
        Make("Road", "road").With<BoxCollider>();
        GameObject terrain = Make("Terrain", "terrain");
        terrain.With<BoxCollider>();
        // The terrain's id is set to "terrain", the same word as its tag.
        terrain.With<EasyRoads3DTerrainID>(t => t.terrainid = "terrain");
        Zone("Snow", "snow").At(300, 400, 1800);
        Make("OceanBorder", "oceanborder").With<BoxCollider>();
        Make("Wall").With<BoxCollider>();
        Zone("FuelStation", "fuel").At(1000, 200, 700);
        Zone("FuelStation2", "fuel").At(250, 200, 400);
        float[,] garages = { { 1440.4f, 220f, 1255f }, { 176f, 200.2f, 399f }, { 1688.4f, 200.2f, 535.9f }, { 1918f, 211.8f, 214.3f },
            { 1901.4f, 205f, 1788.8f }, { 1227f, 200.3f, 927f }, { 524.8f, 296.5f, 1245f }, { 174f, 200.3f, 63.5f }, { 120.5f, 202.4f, 1917f },
            { 693.2f, 204.8f, 81.3f }, { 870.9f, 200.2f, 275f }, { 1056f, 200.2f, 715.8f } };
        // Twelve garages are created: the first is named "garage", the rest "garage1" to
        // "garage11". Each one takes its row's x, y, z position and has a door zone tagged
        // "garage" at its origin.
        for (int i = 0; i < 12; i++)
        {
            string g = i == 0 ? "garage" : "garage" + i;
            Zone(g + "Door", "garage", Make(g).At(garages[i, 0], garages[i, 1], garages[i, 2]));
        }
    }
}
