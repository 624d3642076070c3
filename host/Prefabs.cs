// The engine host's prefabs and assets, built in code and registered under their Resources paths:
// the 16 cars, the online and local list rows, blank car pictures, lightmaps, reflections, skyboxes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Holds the assets the game loads by path, built in code instead of from asset files; until
/// Register runs, every Resources.Load of these paths gives null.
/// </summary>
static class Prefabs
{
    /// <summary>Resources paths of the cars, in car order.</summary>
    public static readonly string[] CarPaths =
    {
        "Cars/Taxi/TaxiCar", "Cars/VW Polo/VWPolo", "Cars/AudiA4/AudiA4", "Cars/AudiA42013/AudiA42016", "Cars/BMW M5/BMWM5",
        "Cars/Bugatti/BugattiVeyron", "Cars/Golf6/Golf6", "Cars/MercedesGTAMG/MercedesGT", "Cars/Jaugar F Type/Jaguar F Type",
        "Cars/Mercedes E class Coupe/Mercedes Coupe E Class", "Cars/Ferrari 458 Italia/Ferrari 458", "Cars/BMW X5/BMW X5",
        "Cars/Pegani Zonda/PeganiZonda", "Cars/Mini Cooper/MiniCooper", "Cars/Golf2/GolfMk2", "Cars/F1 Car/F1"
    };

    /// <summary>
    /// Sprite names under SelectCar/, matched to CarPaths by index, so Register needs this array at
    /// least as long as CarPaths and in the same car order.
    /// </summary>
    static readonly string[] Pictures =
    {
        "taxipng", "polopng", "audi2010png", "audi2015png", "bmwm5png", "buggatipng", "golf6png", "mercedesamgpng", "jaguarpng",
        "mercedescoupepng", "ferrariitaliapng", "bmwx5png", "peganizondapng", "minicooperpng", "golf2png", "f1png"
    };

    /// <summary>
    /// Filled by Register in CarPaths order, so Cars[i] is the object registered under CarPaths[i];
    /// it is empty before the first call.
    /// </summary>
    public static readonly List<GameObject> Cars = new List<GameObject>();

    /// <summary>Builds the assets once for the process; they belong to no device's scene.</summary>
    public static void Register()
    {
        // A filled list marks a finished earlier call, so later calls return at once and nothing
        // is registered twice.
        if (Cars.Count > 0) return;
        // Cleared before building and not restored, so Device.Current is null when the first call
        // returns.
        Device.Current = null;
        for (int i = 0; i < CarPaths.Length; i++)
        {
            // The object's name is the path after its last slash: "Cars/VW Polo/VWPolo" gives
            // "VWPolo".
            Cars.Add(Car(CarPaths[i].Substring(CarPaths[i].LastIndexOf('/') + 1)));
            Resources.Register(CarPaths[i], Cars[i]);
            Resources.Register("SelectCar/" + Pictures[i], Sprite(Pictures[i]));
        }
        Resources.Register("OnlineGame/Server", ServerRow());
        Resources.Register("OnlineGame/LocalServer", LocalServerRow());
        // Each time of day gets one reflection cubemap and 33 lightmaps, Lightmap-0 through
        // Lightmap-32, so the three times give 102 assets.
        foreach (string time in new[] { "Day", "Noon", "Night" })
        {
            Resources.Register("Lightmaps/" + time + "/ReflectionProbe-1", new Cubemap { name = time + " reflection" });
            for (int i = 0; i < 33; i++)
                Resources.Register("Lightmaps/" + time + "/Lightmap-" + i + "_comp_light", new Texture2D { name = time + " lightmap " + i });
        }
        // Resources keys match case exactly, so sky08 is found only under "SkyBox", while sky03
        // and sky02 are found only under "Skybox".
        Resources.Register("Lightmaps/SkyBox/sky08", new Material { name = "sky08" });
        Resources.Register("Lightmaps/Skybox/sky03", new Material { name = "sky03" });
        Resources.Register("Lightmaps/Skybox/sky02", new Material { name = "sky02" });
    }

    /// <summary>A car: its scripts and body on the root, its sounds in the order the scripts index them, wheels, name tag, horn, fuel sounds, lights and smoke.</summary>
    static GameObject Car(string name)
    {
        GameObject car = Make(name, "car");
        car.With<Rigidbody>(r => { r.mass = 1000f; r.centerOfMass = new Vector3(0, 0.5f, 0); });
        car.With<BoxCollider>();
        car.With<NetworkIdentity>();
        car.With<NetworkTransform>();
        car.With<Car>();
        car.With<InputCar>();
        car.With<GearBox>();
        car.With<FuelSystem>();
        car.With<PlayerInfoOnline>();
        car.With<InfectedPlayer>();
        car.With<CarCollidersCheck>();
        car.With<CarInRace>();
        car.With<CarInRaceOnline>();
        car.With<HornCarOnline>();
        car.With<ReFuel>();
        car.With<GarageEnter>();
        car.With<SyncPlayerName>();
        car.With<MultiplayerBasicSetup>();
        car.With<CarBakedLight>();
        car.With<HeadLights>();
        // These seven go on the root in a fixed order; putting a new sound before one of them
        // moves that sound's position in the list.
        Sound(car, "engine start", 1.5f);
        Sound(car, "engine", 1f, true);
        Sound(car, "engine off", 1f);
        Sound(car, "crash", 1f);
        Sound(car, "off-road", 1f, true);
        Sound(car, "checkpoint", 1f);
        Sound(car, "burnout", 1f, true);

        GameObject center = Make("CenterOffMass", null, car);
        for (int i = 0; i < 4; i++)
        {
            bool front = i < 2;
            // Even i gets x -0.8 and odd i gets x 0.8; i 0 and 1 are the front pair at z 1.3, and
            // i 2 and 3 are the rear pair at z -1.3.
            GameObject wheel = Make("wheel" + i, null, center).At(i % 2 == 0 ? -0.8f : 0.8f, 0, front ? 1.3f : -1.3f);
            wheel.With<WheelCollider>(w =>
            {
                // Rear wheels get stiffer friction, 3 forward and 1.4 sideways, against 1 and 1 at
                // the front; only stiffness is set, so every other curve field stays zero.
                w.forwardFriction = new WheelFrictionCurve { stiffness = front ? 1f : 3f };
                w.sidewaysFriction = new WheelFrictionCurve { stiffness = front ? 1f : 1.4f };
            });
            wheel.With<CarTerrainSound>();
            Make("Wheel", null, wheel);
            // Only the rear wheels, i 2 and 3, get a Smoke child.
            if (!front) Make("Smoke", null, wheel).With<ParticleSystem>();
        }
        GameObject follow = Make("CameraFollow", "camerafollow", center).At(0, 1.5f, 0);
        GameObject nameTag = Make("PlayerName", null, follow).At(0, 1f, 0);
        nameTag.With<PlayersName>();
        Make("Name", null, nameTag).With<TextMesh>(t => t.text = "Player");
        Sound(Make("Horn", null, center), "horn", 1f);
        GameObject fuel = Make("FuelSound", null, center);
        Sound(fuel, "fuelling", 1f, true);
        Sound(fuel, "fuel reserve", 1f);
        Sound(fuel, "fuel empty", 1f);
        // All eight flares start disabled; only the four signals are made with "hazzardcar".
        foreach (string light in new[] { "HeadLightLeft", "HeadLightRight", "TailLightLeft", "TailLightRight" })
            Make(light, null, center).With<LensFlare>(f => f.enabled = false);
        foreach (string signal in new[] { "SignalFrontLeft", "SignalFrontRight", "SignalRearLeft", "SignalRearRight" })
            Make(signal, "hazzardcar", center).With<LensFlare>(f => f.enabled = false);
        return car;
    }

    static GameObject ServerRow()
    {
        GameObject row = Make("Server", "gameontheline", null, true);
        row.With<Image>();
        row.With<ListGame>();
        Text(row.transform, "NameofServer", "Untagged");
        Text(row.transform, "PlayerOnServer", "Untagged");
        return row;
    }

    static GameObject LocalServerRow()
    {
        GameObject row = Make("LocalServer", "localprefabserver", null, true);
        row.With<Image>();
        Text name = Text(row.transform, "ServerName", "Untagged");
        // The ServerName text is made first so the lambda can hand it to LocalGame's servername
        // field.
        row.With<LocalGame>(l => l.servername = name);
        return row;
    }
}
