/*
 * Keeps the player profile in PlayerPrefs and mirrors it into fields. Awake keeps one persistent
 * copy across scenes, sizes the car arrays from ChangeCarMainMenu's car count and loads saved data
 * once a profile exists. The profile getters reload every value from PlayerPrefs before returning,
 * and most setters write, save and reload. Car unlocks are stored as one int per key in cars, and
 * getStateCars wraps each one in a ModelCar with its index and unlock value.
 */
using UnityEngine;

public class Database : MonoBehaviour
{
    public readonly float fuelCapacity = 186f;
    /// <summary>
    /// PlayerPrefs keys for each car's unlock flag; the array index is the car's order value.
    /// </summary>
    private string[] cars = new string[]
    {
            "taxi",
            "vwpolo",
            "audia42010",
            "audia42015",
            "bmwm5",
            "bugattiv",
            "golf6",
            "mercedesgtamg",
            "jaguarftype",
            "mercedescoupe",
            "ferrari458italia",
            "bmwx5",
            "peganizonda",
            "minicooper",
            "golf2",
            "f1car"
    };
    public bool gameStarted;
    public bool startedServer;
    private string name;
    private float fuel;
    private int money, control;
    private float volume;
    private int[] carsUnlocked;
    private ModelCar[] carstate;
    private short timeOfTheDay;
    public byte adToShow;
    public bool isOnline;
  
    private ChangeCarMainMenu carsInGame;
    public void Awake()
    {
        // Keeps a single database object alive across scene loads and removes a second copy if one
        // is found.
        GameObject[] databases = GameObject.FindGameObjectsWithTag("database");
        if (databases.Length > 1)
        {
            Destroy(databases[1]);
        }
        DontDestroyOnLoad(this.gameObject);
        carsInGame = GameObject.FindGameObjectWithTag("selectcar").GetComponent<ChangeCarMainMenu>();
        // Both arrays take their length from ChangeCarMainMenu, and getDataFromDatabase reads cars
        // at the same indices, so that count can be at most the 16 keys above.
        carstate = new ModelCar[carsInGame.numberOfCars];
        carsUnlocked = new int[carsInGame.numberOfCars];
        // checkUserData becomes 1 only through setDataPlayer; until then the fields keep their
        // defaults and carstate entries stay null.
        if (checkIsFirstTime() != 0)
        {
            getDataFromDatabase();
        }
        Random.InitState(System.DateTime.Now.Millisecond);
        // Integer Random.Range excludes its maximum, so the time of day is 0, 1 or 2.
        timeOfTheDay = (short)Random.Range(0, 3);
    }
    /// <summary>
    /// Writes a starting profile: the first two cars unlocked, full fuel, and the checkUserData
    /// flag that makes later Awake calls load from PlayerPrefs.
    /// </summary>
    public void setDataPlayer()
    {
        PlayerPrefs.SetString("user", "Player");
        PlayerPrefs.SetInt("moneyData",867725562);
        PlayerPrefs.SetFloat("fuel", fuelCapacity);
        PlayerPrefs.SetInt("taxi", 1);
        PlayerPrefs.SetInt("vwpolo", 1);
        PlayerPrefs.SetInt("control", 1);
        PlayerPrefs.SetFloat("volume", 1);
        PlayerPrefs.SetInt("checkUserData", 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Saves without reloading the fields; they refresh on the next getter call.
    /// </summary>
    public void syncDataToUser(float fuel, int money)
    {
        PlayerPrefs.SetInt("moneyData", money);
        PlayerPrefs.SetFloat("fuel",fuel);
        PlayerPrefs.Save();
    }
    public void getDataFromDatabase()
    {
        name = PlayerPrefs.GetString("user");
        money = PlayerPrefs.GetInt("moneyData");
        fuel = PlayerPrefs.GetFloat("fuel");
        control = PlayerPrefs.GetInt("control");
        volume = PlayerPrefs.GetFloat("volume");
        // A missing key reads as 0, so cars with no saved entry count as locked; every reload also
        // builds a new ModelCar for each car.
        for (var i = 0; i < carsUnlocked.Length; i++)
        {
            carsUnlocked[i] = PlayerPrefs.GetInt(cars[i], 0);
            carstate[i] = new ModelCar(i, carsUnlocked[i]);
        }
    }
    public ModelCar[] getStateCars()
    {
        getDataFromDatabase();
        return carstate;
    }
    public int checkIsFirstTime()
    {
        return PlayerPrefs.GetInt("checkUserData");
    }

    ///Functions to get
    public int[] getUnlockedCars()
    {
        getDataFromDatabase();
        return carsUnlocked;
    }
    public int getCar(int numCar)
    {
        getDataFromDatabase();
        return carsUnlocked[numCar];
    }
    public int getMoney()
    {
        getDataFromDatabase();
        return money;
    }
    public string getName()
    {
        getDataFromDatabase();
        return name;
    }
    public float getFuel()
    {
        getDataFromDatabase();
        return fuel;
    }
    public int getControl()
    {
        getDataFromDatabase();
        return control;
    }
    public float getVolume()
    {
        getDataFromDatabase();
        return volume;
    }
    //Functions to set
    public void setVolume(float vol)
    {
        PlayerPrefs.SetFloat("volume", vol);
        PlayerPrefs.Save();
    }
    public void setControl(int controlnum)
    {
        PlayerPrefs.SetInt("control", controlnum);
        PlayerPrefs.Save();
    }
    public void setFuel(float numfuel)
    {
        PlayerPrefs.SetFloat("fuel", numfuel);
        PlayerPrefs.Save();
        getDataFromDatabase();
    }
    public void setName(string nameOfUser)
    {
        PlayerPrefs.SetString("user", nameOfUser);
        PlayerPrefs.Save();
        getDataFromDatabase();
    }
    public void setMoney(int thismoney)
    {
        PlayerPrefs.SetInt("moneyData", thismoney);
        PlayerPrefs.Save();
        getDataFromDatabase();
    }
    /// <summary>
    /// num indexes the key array, so it is the car's order value.
    /// </summary>
    public void buyCar(int num)
    {
        PlayerPrefs.SetInt(cars[num], 1);
        PlayerPrefs.Save();
        getDataFromDatabase();
    }

    public short getLightData()
    {
        return timeOfTheDay;
    }
    public void setIsOnline(bool b)
    {
        isOnline = b;
    }
    public bool getIsOnline()
    {
        return isOnline;
    }
}
