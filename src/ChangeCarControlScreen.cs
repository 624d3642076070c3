/*
 * Drives the in-game car-change menu. Start loads sixteen CarModels from Resources paths. It then
 * finds the UI and scene objects by tag and filters Database car states down to unlocked ones. The
 * arrow buttons step a cursor through that filtered list, updating the car image and name.
 * Pressing OK picks the spawn pose for the current garage. Releasing OK asks the local player's
 * PlayerInfoOnline to spawn the chosen car there and swaps back to the control canvas. Press
 * handlers grey a button, and the release handlers restore white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeCarControlScreen : MonoBehaviour
{

    /// <summary>
    /// Indexed by car order 0–15, the same index as carfolder, imagefolder and namesofcars.
    /// </summary>
    CarModel[] cars;
    string[] carfolder;
    string[] imagefolder;
    Image left;
    Image right;
    Image ok;
    Image exit;
    Image car;
    Text carname;
    /// <summary>
    /// Car order sent on OK; it is read from controlsLeftRight and stays 0 until an arrow moves the
    /// cursor.
    /// </summary>
    public int choosencar;
    /// <summary>
    /// The instance on the object tagged uiRightChangeCar. All arrow handlers read and write its
    /// cursor, arrays and choice, so every copy of this script shares one selection.
    /// </summary>
    ChangeCarControlScreen controlsLeftRight;
    /// <summary>
    /// Index into onlineCars, not a car order; it ranges from 0 to onlineCars.Length-1.
    /// </summary>
    public int maintainOrder;
    Canvas thisCanvas;
    Canvas conrtolCanvas;
    public GameObject player;
    Database userdata;
    /// <summary>
    /// Unlocked cars only, in the order Database returns them.
    /// </summary>
    ModelCar[] onlineCars;

    MyNetworkManager onlinecar;
    ControllTouchScreen garageDetails;
    /// <summary>
    /// Set by checkGarageLocation on OK press. It stays a zero vector if no garage name has matched
    /// yet.
    /// </summary>
    private Vector3 changePosition;
    private Vector3 changeRotation;
    string[] namesofcars ={ "Taxi", "VW Polo", "Audi A4 2010", "Audi A4 2015", "BMW M5", "Buggati Veyron", "Volkswagen Golf Mk6", "Mercedes AMG GT", "Jaguar F Type", "Mercedes Coupe", "Ferrari 458 Italia", "BMW X5", "Pegani Zonda", "Mini Cooper", "Golf Mk2", "F1 CAR" };
   
    void Start()
    {
        // Order matters: checkOnlineCar uses userdata, which getInstanceOfUiElements assigns.
        referenceCarFolder();
        getInstanceOfUiElements();
        checkOnlineCar(userdata.getStateCars());
        


    }
    void LateUpdate()
    {

        if (player == null)
        {
            // The local player may not exist when Start runs, so the lookup repeats each frame
            // until it is found.
            player = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        }
    }
    void getInstanceOfUiElements()
    {
        left = GameObject.FindGameObjectWithTag("uiLeftChangeCar").GetComponent<Image>();
        right = GameObject.FindGameObjectWithTag("uiRightChangeCar").GetComponent<Image>();
        ok = GameObject.FindGameObjectWithTag("uiOkChangeCar").GetComponent<Image>();
        exit = GameObject.FindGameObjectWithTag("uiExitChangeCar").GetComponent<Image>();
        car = GameObject.FindGameObjectWithTag("uiChangeCarImage").GetComponent<Image>();
        thisCanvas = GameObject.FindGameObjectWithTag("uiChangeCarGarage").GetComponent<Canvas>();
        conrtolCanvas = GameObject.FindGameObjectWithTag("uiControlCanvas").GetComponent<Canvas>();
        // FindGameObjectWithTag returns a single object, so exactly one instance becomes the
        // shared cursor.
        controlsLeftRight = GameObject.FindGameObjectWithTag("uiRightChangeCar").GetComponent<ChangeCarControlScreen>();
        onlinecar = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
        player = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
        userdata = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        // Found by object name, not by tag.
        carname = GameObject.Find("Carname").GetComponent<Text>();
        garageDetails = GameObject.FindGameObjectWithTag("uiGarage").GetComponent<ControllTouchScreen>();
    }

    void referenceCarFolder()
    {

         cars = new CarModel[16];
        carfolder = new string[16];
        imagefolder = new string[16];
        carfolder[0] = "Cars/Taxi/TaxiCar";
        imagefolder[0] = "SelectCar/taxipng";
        carfolder[1] = "Cars/VW Polo/VWPolo";
        imagefolder[1] = "SelectCar/polopng";
        carfolder[2] = "Cars/AudiA4/AudiA4";
        imagefolder[2] = "SelectCar/audi2010png";
        carfolder[3] = "Cars/AudiA42013/AudiA42016";
        imagefolder[3] = "SelectCar/audi2015png";
        carfolder[4] = "Cars/BMW M5/BMWM5";
        imagefolder[4] = "SelectCar/bmwm5png";
        carfolder[5] = "Cars/Bugatti/BugattiVeyron";
        imagefolder[5] = "SelectCar/buggatipng";
        carfolder[6] = "Cars/Golf6/Golf6";
        imagefolder[6] = "SelectCar/golf6png";
        carfolder[7] = "Cars/MercedesGTAMG/MercedesGT";
        imagefolder[7] = "SelectCar/mercedesamgpng";
        carfolder[8] = "Cars/Jaugar F Type/Jaguar F Type";
        imagefolder[8] = "SelectCar/jaguarpng";
        carfolder[9] = "Cars/Mercedes E class Coupe/Mercedes Coupe E Class";
        imagefolder[9] = "SelectCar/mercedescoupepng";
        carfolder[10] = "Cars/Ferrari 458 Italia/Ferrari 458";
        imagefolder[10] = "SelectCar/ferrariitaliapng";
        carfolder[11] = "Cars/BMW X5/BMW X5";
        imagefolder[11] = "SelectCar/bmwx5png";
        carfolder[12] = "Cars/Pegani Zonda/PeganiZonda";
        imagefolder[12] = "SelectCar/peganizondapng";
        carfolder[13] = "Cars/Mini Cooper/MiniCooper";
        imagefolder[13] = "SelectCar/minicooperpng";
        carfolder[14] = "Cars/Golf2/GolfMk2";
        imagefolder[14] = "SelectCar/golf2png";
        carfolder[15] = "Cars/F1 Car/F1";
        imagefolder[15] = "SelectCar/f1png";

        for (int i = 0; i < cars.Length; i++)
        {
            // Paths are relative to a Resources folder. Every model is marked unlocked here; the
            // menu's filtering comes from Database through onlineCars instead.
            cars[i] = new CarModel(Resources.Load<GameObject>(carfolder[i]),Resources.Load<Sprite>(imagefolder[i]),true);

        }

    }
    
    public void leftChange() {

        left.color = Color.white;
     
        // Example: a cursor of 2 becomes 1, and the sprite and name come from the car order stored
        // in onlineCars[1]. At 0 nothing changes except the button colour.
        if (controlsLeftRight.maintainOrder > 0)
        {
            controlsLeftRight.maintainOrder--;

                car.sprite = controlsLeftRight.cars[controlsLeftRight.onlineCars[controlsLeftRight.maintainOrder].getOrder()].getSpriteCar();
                carname.text = namesofcars[controlsLeftRight.onlineCars[controlsLeftRight.maintainOrder].getOrder()];
                controlsLeftRight.choosencar = controlsLeftRight.onlineCars[controlsLeftRight.maintainOrder].getOrder();
            
           
              
        }
       
    }
    public void rightChange()
    {
        right.color = Color.white;
        
        // With no unlocked cars, Length-1 is -1, so the cursor never moves.
        if (controlsLeftRight.maintainOrder < controlsLeftRight.onlineCars.Length-1 )
        {
            controlsLeftRight.maintainOrder++;

            car.sprite = controlsLeftRight.cars[controlsLeftRight.onlineCars[controlsLeftRight.maintainOrder].getOrder()].getSpriteCar();
            carname.text = namesofcars[controlsLeftRight.onlineCars[controlsLeftRight.maintainOrder].getOrder()];
            controlsLeftRight.choosencar = controlsLeftRight.onlineCars[controlsLeftRight.maintainOrder].getOrder();
            


        }
        
    }
    public void exitChangeCarMenu() {
        exit.color = Color.white;
        // Hiding this canvas and enabling the control canvas returns to driving controls without
        // spawning.
        thisCanvas.enabled = false;
        conrtolCanvas.enabled = true;

       
    }

    public void onLeftClick() {
        left.color = Color.grey;
        
    
    }
    public void onRightClick()
    {
        right.color = Color.grey;
    }
    public void onExitClick()
    {
        exit.color = Color.grey;
    }
    public void upOkClick()
    {
        ok.color = Color.white;
        // Uses the pose set by onOkClick on pointer-down, so the press must come before this
        // release handler.
        player.GetComponent<PlayerInfoOnline>().CmdspawnCar(player, controlsLeftRight.choosencar,changePosition,changeRotation);
        thisCanvas.enabled = false;
        conrtolCanvas.enabled = true;
    }
    public void onOkClick()
    {
        ok.color = Color.grey;
        checkGarageLocation();
    }

    /// <summary>
    /// Two passes: count entries whose getUnlocked() is exactly 1, allocate an array of that size,
    /// then copy those entries in order. Example: unlocked flags [1,0,1] give a two-entry array
    /// holding the orders of entries 0 and 2.
    /// </summary>
    public void checkOnlineCar(ModelCar[] carStates)
    {

        int ctr = 0;
        for (int i = 0; i < carStates.Length; i++)
        {

            if (carStates[i].getUnlocked() == 1) { ctr++; }
           


        }


        onlineCars = new ModelCar[ctr];

        int ctr2 = 0;
        for (int i = 0; i < carStates.Length; i++)
        {

            if (carStates[i].getUnlocked() == 1)
            {


                // Copies each state into a new ModelCar with the same order and unlocked value.
                onlineCars[ctr2] = new ModelCar(carStates[i].getOrder(), carStates[i].getUnlocked());

                ctr2++;
            }
          
        }


    }
    /// <summary>
    /// Maps the current garage name to a fixed spawn position and Euler rotation by exact string
    /// match. An unknown name leaves the previous pose in place.
    /// </summary>
    private void checkGarageLocation()
    {
        if (garageDetails.garageName == "garage") { changePosition = new Vector3(1440.4f, 220.0f, 1255f); changeRotation = new Vector3(-2.4f, -124.0f, 1.39f); }
        if (garageDetails.garageName == "garage1") { changePosition = new Vector3(176.0f, 200.210f, 399.0f); changeRotation = new Vector3(0.0f, 123.7f, 0.04f); }
        if (garageDetails.garageName == "garage2") { changePosition = new Vector3(1688.4f, 200.2f, 535.9f); changeRotation = new Vector3(0f, -18.7f, 0f); }
        if (garageDetails.garageName == "garage3") { changePosition = new Vector3(1918f, 211.8f, 214.3f); changeRotation = new Vector3(-3.2f, -75.7f, -0.57f); }
        if (garageDetails.garageName == "garage4") { changePosition = new Vector3(1901.4f, 205f, 1788.8f); changeRotation = new Vector3(0f, 100.0f, 2.1f); }
        if (garageDetails.garageName == "garage5") { changePosition = new Vector3(1227.0f, 200.3f, 927.0f); changeRotation = new Vector3(0, -152.0f, 0.0f); }
        if (garageDetails.garageName == "garage6") { changePosition = new Vector3(524.8f, 296.5f, 1245.0f); changeRotation = new Vector3(-0.9f, -92.7f, 0f); }
        if (garageDetails.garageName == "garage7") { changePosition = new Vector3(174.0f, 200.28f, 63.5f); changeRotation = new Vector3(-1.46f, -174.9f, 0f); }
        if (garageDetails.garageName == "garage8") { changePosition = new Vector3(120.5f, 202.4f, 1917.0f); changeRotation = new Vector3(-2.0f, 157.7f, 2.0f); }
        if (garageDetails.garageName == "garage9") { changePosition = new Vector3(693.2f, 204.8f, 81.3f); changeRotation = new Vector3(-1.286f, 8.1f, 1.62f); }
        if (garageDetails.garageName == "garage10") { changePosition = new Vector3(870.9f, 200.18f, 275.0f); changeRotation = new Vector3(0f, -82.0f, 0f); }
        if (garageDetails.garageName == "garage11") { changePosition = new Vector3(1056.0f, 200.2f, 715.79f); changeRotation = new Vector3(-1.29f, 10.38f, 0.0f); }
    }
}
