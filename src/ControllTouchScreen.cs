/*
 * Routes on-screen button presses to the local player's car. Paired handlers set or clear a flag
 * on the car's InputCar and tint the button. Others toggle the engine, ESP, lights, signals, horn,
 * refuelling, garage entry and camera views. Start and every Update call getDataFromLocalPlayer,
 * which looks up and caches the car's components and the tagged UI objects only while
 * controlCenter is null; every other member relies on that lookup. Each frame then shows the
 * garage button from GarageEnter and drives engine sound start and pitch from the car's speed and
 * gear.
 */
using UnityEngine;
using UnityEngine.UI;
public class ControllTouchScreen : MonoBehaviour
{
    /// <summary>
    /// Index 0 is shown while the engine is off, index 1 while it is on.
    /// </summary>
    public Sprite[] engineui;
    /// <summary>
    /// Index 0 is shown with ESP on, index 1 with ESP off.
    /// </summary>
    public Sprite[] espSprite;
    private Image gas;
    private Image breakCars;
    private Image left;
    private Image right;
    private Image garage;
    private Image engine;
    private Image esp;
    private Canvas controlcanvas;
    private Canvas garagecanvas;
    /// <summary>
    /// Filled from GarageEnter.parentName when enterGarage runs.
    /// </summary>
    public string garageName = string.Empty;
    private AudioSource horn;

    /// <summary>
    /// All AudioSources on the car, in component order: index 0 plays when the engine is switched
    /// on, 1 is started once 0 has finished, and 2 plays on switch-off.
    /// </summary>
    private AudioSource[] soundOfCar;
    private AdManager ads;
    private InGameMenu menu;
    public CameraTouch touchRotating;

    private Text moneyText;
    private Database userdata;
    private int money;
    private MyCamera camera;
    private InputCar data;
    private GearBox gearBox;
    private GarageEnter garageEnter;
    private CarDashboard lights;
    private CarDashboard signals;
    private GameObject controlCenter;
    private Car engineData;
    private FuelSystem fuel;
    /// <summary>
    /// Makes the running sound start only once per engine start; cleared whenever the engine is
    /// turned off.
    /// </summary>
    private bool ontime;
    private ReFuel checkCollider;
    /// <summary>
    /// Current view in backCameraUp's four-step cycle; starts at 0 as a byte default.
    /// </summary>
    private byte cameraAngles;
    public Camera[] cameras;
    private void Awake()
    {
        // Awake runs before any Start, so the garage canvas stays hidden from the first frame
        // until enterGarage enables it.
        garagecanvas = GameObject.FindGameObjectWithTag("uiChangeCarGarage").GetComponent<Canvas>();
        garagecanvas.enabled = false;
    }
    private void Start()
    {
        getDataFromLocalPlayer();
    }
    private void Update()
    {
        getDataFromLocalPlayer();
        // Re-evaluated every frame, so the garage button follows IsInGarage as the car drives in
        // and out.
        showHideGarageButton(garageEnter.IsInGarage);
        SoundMethodOrder();
        SoundGas(engineData.speed, gearBox.gearMoment);
    }
    public void upMenu()
    {
        menu.showGameMenu();
    }
    public void downMenu()
    {

    }
    /// <summary>
    /// Waits for the start sound (index 0) to finish before playing the running sound; without
    /// ontime it would be restarted every frame while the engine stays on.
    /// </summary>
    private void SoundMethodOrder()
    {
        if (data.onOffengine && !soundOfCar[0].isPlaying && !ontime)
        {
            soundOfCar[1].Play();
            ontime = true;
        }

    }
    /// <summary>
    /// Pitch rises by 0.1 per speed unit above each gear's lower bound, plus a per-gear offset, so
    /// it climbs within a gear and steps up across gears. Gear 2 at speed 15 gives 1 + (5 × 0.1 +
    /// 0.3) = 1.8; gear 1 at speed 9 gives 1.9. Gear values outside 1 to 6 leave the pitch as it
    /// was.
    /// </summary>
    private void SoundGas(float speed, float gear)
    {
        float mul = 0.1f;
        switch ((int)gear)
        {
            case 1:
                soundOfCar[1].pitch = 1.0f + speed * mul;
                break;
            case 2:
                soundOfCar[1].pitch = 1.0f + ((speed - 10) * mul + 0.3f);
                break;
            case 3:
                soundOfCar[1].pitch = 1.0f + ((speed - 20) * mul + 0.7f);
                break;
            case 4:
                soundOfCar[1].pitch = 1.0f + ((speed - 30) * mul + 1.0f);
                break;
            case 5:
                soundOfCar[1].pitch = 1.0f + ((speed - 40) * mul + 1.4f);
                break;
            case 6:
                soundOfCar[1].pitch = 1.0f + ((speed - 50) * mul + 1.8f);
                break;
        }

    }
    public void fuelOn()
    {
        
            // Copies the stored balance into the fuel system before fueling starts, so spending is
            // taken from the current amount.
            fuel.money = userdata.getMoney();
        
        fuel.setFuelStart(true);

    }
    public void fuelOff()
    {
        // Stops fueling, then saves the fuel and money reached and resets the ReFuel flag.
        fuel.setFuelStart(false);
        fuel.saveToDatabaseFuelMoney();
        checkCollider.onetime = true;
    }
    public void carHorn()
    {
        controlCenter.GetComponent<HornCarOnline>().SendRequestToHorn();

    }
    public void fixCar()
    {
        // GearBox acts on this flag on its next Update and clears it.
        gearBox.fix = true;
    }
    /// <summary>
    /// Switching off also clears ontime and stops the start and running sounds, so the next start
    /// replays the full sequence.
    /// </summary>
    public void turnOnOffCar()
    {
        if (data.onOffengine)
        {
            data.onOffengine = false;
            engine.sprite = engineui[0];
            ontime = false;
            soundOfCar[1].Stop();

            soundOfCar[0].Stop();
            soundOfCar[2].Play();
        }
        else if (!data.onOffengine)
        {
            data.onOffengine = true;
            engine.sprite = engineui[1];
            soundOfCar[0].Play();
        }
    }
    /// <summary>
    /// Each On/Off pair matches press and release, so the flag holds only while the button is held;
    /// grey marks it pressed.
    /// </summary>
    public void turnLeftOn()
    {
        data.left = true;
        left.color = Color.grey;
    }
    public void turnLeftOff()
    {
        data.left = false;
        left.color = Color.white;

    }
    public void turnRightOn()
    {
        data.right = true;

        right.color = Color.gray;
    }
    public void turnRightOff()
    {
        data.right = false;

        right.color = Color.white;
    }
    public void gasOn()
    {
        data.up = true;
        gas.color = Color.gray;
    }
    public void gasOff()
    {
        data.up = false;

        gas.color = Color.white;

    }
    public void breakCarOn()
    {
        data.down = true;

        breakCars.color = Color.gray;

    }
    public void breakCarOff()
    {
        data.down = false;

        breakCars.color = Color.white;

    }

    /// <summary>
    /// Both branches assign the same value, so the button is enabled exactly when sh is true.
    /// </summary>
    private void showHideGarageButton(bool sh)
    {
        if (sh)
        {

            garage.enabled = sh;
        }
        else
        {

            garage.enabled = sh;
        }
    }



    /// <summary>
    /// Cycles views 0→1→2→3→0, disabling the current camera and enabling the next. Leaving view 0
    /// switches off touch rotation and finger rotation, disables cameras[3] and enables cameras[0].
    /// Returning to 0 re-enables CameraTouch and cameras[3]. The array needs at least four cameras.
    /// </summary>
    public void backCameraUp()
    {
        switch (cameraAngles)
        {
            case 0:
                touchRotating.enabled = false;
                camera.fingerRotation = false;
                cameras[3].enabled = false;
                cameras[0].enabled = true;
                cameraAngles = 1;
                break;
            case 1:
                cameras[0].enabled = false;
                cameras[1].enabled = true;
                cameraAngles = 2;
                break;
            case 2:
                cameras[1].enabled = false;
                cameras[2].enabled = true;
                cameraAngles = 3;
                break;
            case 3:
                touchRotating.enabled = true;
                cameras[2].enabled = false;
                cameras[3].enabled = true;
                cameraAngles = 0;
                break;
        }
    }
    /// <summary>
    /// The body runs only while controlCenter is null. If FindLocalCar has not found the car yet,
    /// controlCenter stays null and the lookup is tried again on the next Update.
    /// </summary>
    private void getDataFromLocalPlayer()
    {

        if (controlCenter == null)
        {
            controlCenter = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            checkCollider = controlCenter.GetComponent<ReFuel>();
            data = controlCenter.GetComponent<InputCar>();
            gearBox = controlCenter.GetComponent<GearBox>();
            garageEnter = controlCenter.GetComponent<GarageEnter>();
            fuel = controlCenter.GetComponent<FuelSystem>();
            soundOfCar = controlCenter.GetComponents<AudioSource>();
            engineData = controlCenter.GetComponent<Car>();
            horn = controlCenter.transform.Find("CenterOffMass").Find("Horn").GetComponent<AudioSource>();
            lights = GameObject.FindGameObjectWithTag("speedometerDash").GetComponent<CarDashboard>();
            signals = GameObject.FindGameObjectWithTag("fuelDash").GetComponent<CarDashboard>();
            camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MyCamera>();
            engine = GameObject.FindGameObjectWithTag("uiEngine").GetComponent<Image>();
            gas = GameObject.FindGameObjectWithTag("uiGas").GetComponent<Image>();
            breakCars = GameObject.FindGameObjectWithTag("uiBreak").GetComponent<Image>();
            left = GameObject.FindGameObjectWithTag("uiLeft").GetComponent<Image>();
            right = GameObject.FindGameObjectWithTag("uiRight").GetComponent<Image>();
            garage = GameObject.FindGameObjectWithTag("uiGarage").GetComponent<Image>();
            esp = GameObject.FindGameObjectWithTag("esp").GetComponent<Image>();
            controlcanvas = GameObject.FindGameObjectWithTag("uiControlCanvas").GetComponent<Canvas>();
            userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();

            // The balance is written here once at lookup; FuelSystem writes the same Text
            // afterwards.
            moneyText = GameObject.FindGameObjectWithTag("ingamemoney").GetComponent<Text>();
            moneyText.text = "$ " + userdata.getMoney().ToString();
            menu = GameObject.FindGameObjectWithTag("gamemenucanvas").GetComponent<InGameMenu>();
            ads = GameObject.FindGameObjectWithTag("database").GetComponent<AdManager>();
            // These name checks give extra setup only to the instance on the object with that
            // name: EngineStartStop starts with the engine off, and ESP starts with the ESP-on
            // sprite.
            if (gameObject.name == "EngineStartStop")
                turnOffEngineOnStart();
            if (gameObject.name == "ESP")
                esp.sprite = espSprite[0];
                

        }
    }

    public void enterGarage()
    {

        // Saves current fuel before swapping canvases and counts the visit in the ad manager's
        // interstitial counter.
        userdata.setFuel(fuel.getFuel());
        garageName = garageEnter.parentName;
        controlcanvas.enabled = false;
        garagecanvas.enabled = true;
        ads.interstitialcounter++;

    }
    /// <summary>
    /// FuelSystem also calls this when fuel falls to its floor of 45; unlike turnOnOffCar, it plays
    /// no stop sound.
    /// </summary>
    public void turnOffEngineOnStart()
    {
        data.onOffengine = false;
        ontime = false;
        soundOfCar[1].Stop();
        engine.sprite = engineui[0];
    }

    /// <summary>
    /// Toggles Car.ESP and passes the new state to turnOnOffESP; sprite 0 marks ESP on.
    /// </summary>
    public void turnOnOrOnEspOfCar()
    {
        if (engineData.ESP)
        {
            engineData.ESP = false;
            engineData.turnOnOffESP(false);
            esp.sprite = espSprite[1];
        }
        else if (!engineData.ESP)
        {
            engineData.ESP = true;
            engineData.turnOnOffESP(true);
            esp.sprite = espSprite[0];
        }
    }

    public void lightsFunctions()
    {
        lights.ChangeLightsState();
    }
    /// <summary>
    /// The signal handlers pass codes 0, 1, 2 and 4 to one method of the CarDashboard found under
    /// the fuelDash tag.
    /// </summary>
    public void leftSignal()
    {
        signals.hazzardSignal(0);
    }
    public void rightSignal()
    {
        signals.hazzardSignal(1);
    }
    public void hazzardSignal()
    {
        signals.hazzardSignal(2);
    }
    public void turnOffHazzard()
    {
        signals.hazzardSignal(4);
    }

    public void upShowMap()
    {
        // Looks the map up by tag on each call rather than caching it.
        GameObject.FindGameObjectWithTag("map").GetComponent<Map>().showMap();
    }
}
