// The start's command loop: a typed stand-in for the touch screen, keys, tilt and physics contacts,
// and the screen that prints what a device shows. Program feeds it standard input; tests feed it lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Turns text lines into the inputs a player would give on a phone and prints what each phone
/// shows. Run picks the target device, sets it as Device.Current and hands the words to Do. A
/// failing command is written to standard error and does not stop the loop. Ended becomes true
/// after quit, or once every device has stopped.
/// </summary>
public sealed class Commands
{
    readonly TextWriter output;

    public bool Ended { get; private set; }

    /// <summary>Starts the devices on the Menu scene, each with its PlayerPrefs under the data folder.</summary>
    public Commands(int devices, string dataFolder, TextWriter output)
    {
        // Device.ResetAll comes first so that the new devices fill Device.All from index 0, which
        // is where Phone and the "@K" prefix look for them.
        this.output = output;
        Device.ResetAll();
        // The scene builders have to be registered before LoadScene("Menu") below can build the
        // Menu scene.
        Scenes.Register();
        for (int i = 1; i <= devices; i++) new Device(i, dataFolder).LoadScene("Menu");
        // This is the same call the wait command makes, here with zero as its number.
        Device.Run(0);
    }

    /// <summary>
    /// Devices are numbered from 1: Phone(1) is Device.All[0], and a number outside 1..Count
    /// throws.
    /// </summary>
    public Device Phone(int number) { return Device.All[number - 1]; }

    /// <summary>Runs one command line; "@K" before it aims it at device K.</summary>
    public void Run(string line)
    {
        line = line.Trim();
        // Blank lines, lines starting with "#", and any line after the run has ended are ignored.
        if (line.Length == 0 || line.StartsWith("#") || Ended) return;
        // With no "@K" prefix, the command goes to device 1.
        Device device = Device.All[0];
        if (line.StartsWith("@"))
        {
            int space = line.IndexOf(' ');
            // For "@2 tap Gas down", the space is at index 2, so Substring(1, 1) gives "2" and the
            // target is Device.All[1]; the line becomes "tap Gas down".
            device = Device.All[int.Parse(line.Substring(1, space - 1)) - 1];
            line = line.Substring(space + 1).Trim();
        }
        // Device.Current is set before Do runs because Find reads the current device's scene
        // objects.
        Device.Current = device;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest holds every word after the command, joined by single spaces, so "enter  Fuel
        // Station" gives "Fuel Station".
        string rest = string.Join(" ", words.Skip(1));
        try { Do(device, words, rest); }
        catch (Exception e) { Console.Error.WriteLine("command '" + line + "': " + e.Message); }
        // When every device has stopped, for example after Application.Quit, the loop ends without
        // an explicit quit.
        if (Device.All.All(d => d.stopped)) Ended = true;
    }

    void Do(Device device, string[] words, string rest)
    {
        switch (words[0])
        {
            case "tap":
                // The last word is the message and the words in between are the object's name.
                // "tap Main Camera Foo" sends "Foo" to the object named "Main Camera".
                Find(string.Join(" ", words.Skip(1).Take(words.Length - 2))).SendMessage(words[words.Length - 1]);
                break;
            case "type":
                // Only words[1] is used as the name, so the field's name must be one word;
                // everything after it becomes the field's text.
                Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
                break;
            case "slide":
                Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                break;
            case "key":
                // The Game scene builds its keyboard controls disabled, so the first key command
                // turns them on. "down" presses the key; any other third word releases it.
                foreach (GameControll keyboard in UnityEngine.Object.FindObjectsOfType<GameControll>()) keyboard.enabled = true;
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[2] == "down");
                break;
            case "tilt":
                // Only x is set, so a tilt steers sideways and leaves y and z at zero.
                device.acceleration = new Vector3(Number(words[1]), 0, 0);
                break;
            case "touch":
                Input.SetTouch(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "untouch":
                Input.SetTouch(null);
                break;
            case "enter":
                // The car is moved to the zone's position before the enter event fires, so code
                // that checks position sees it inside.
                GameObject car = LocalCar(), zone = Find(rest);
                car.transform.position = zone.transform.position;
                UnityEngine.Physics.Enter(car, zone);
                break;
            case "leave":
                UnityEngine.Physics.Leave(LocalCar(), Find(rest));
                break;
            case "hit":
                GameObject mine = LocalCar();
                // Your own car is left out of the search, so "hit car" finds another car by its
                // tag instead of matching yours.
                UnityEngine.Physics.Hit(mine, Find(rest, mine));
                break;
            case "ground":
                UnityEngine.Physics.Ground(LocalCar().GetComponent<Rigidbody>(), Find(rest).GetComponent<Collider>());
                break;
            case "wait":
                Device.Run(Number(words[1]));
                break;
            case "screen":
                // The output is flushed so that a reader of the piped output sees the screen at
                // once.
                foreach (string shown in Screen(device)) output.WriteLine(shown);
                output.Flush();
                break;
            case "quit":
                // Device.Current is switched before each Application.Quit so that the quit applies
                // to that phone; phones that have already stopped are skipped.
                foreach (Device phone in Device.All.Where(d => !d.stopped))
                {
                    Device.Current = phone;
                    Application.Quit();
                }
                Ended = true;
                break;
            default:
                // Run catches this exception and reports the line as an unknown command.
                throw new ArgumentException("unknown command");
        }
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" is read the same way whatever the machine's
    /// locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>An object of the aimed device by its name, else by its tag; active ones first; never the one left out.</summary>
    static GameObject Find(string nameOrTag, GameObject leftOut = null)
    {
        // OrderBy is stable, so the scene order is kept within the active objects and within the
        // inactive ones. A name match anywhere still wins over a tag match: an inactive object
        // named X is chosen before an active object tagged X.
        List<GameObject> all = Device.Current.SceneObjects().Where(g => g != leftOut).OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
        return all.FirstOrDefault(g => g.name == nameOrTag) ?? all.FirstOrDefault(g => g.tag == nameOrTag)
            ?? throw new ArgumentException("no object " + nameOrTag);
    }

    static GameObject LocalCar()
    {
        // The local car is the first car whose NetworkIdentity reports isLocalPlayer.
        return GameObject.FindGameObjectsWithTag("car").FirstOrDefault(c => c.GetComponent<NetworkIdentity>().isLocalPlayer)
            ?? throw new ArgumentException("no local car");
    }

    /// <summary>What the device shows, a line a thing.</summary>
    public static List<string> Screen(Device device)
    {
        // Device.Current is set so that the tag lookup for cars below reads this device's objects.
        Device.Current = device;
        var lines = new List<string> { "scene " + device.sceneName };
        // Each component is tested against the chain in order and adds at most one line.
        // Components of no listed kind, or hidden ones, add nothing.
        foreach (GameObject g in device.ActiveObjects().ToList())
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is Camera cam && cam.enabled) lines.Add("camera " + g.name);
                else if (c is Canvas canvas && Shown(canvas)) lines.Add("canvas " + g.name);
                else if (c is Text text && Shown(text)) lines.Add("text " + g.name + ": " + text.text.Replace("\n", " "));
                else if (c is Image image && Shown(image)) lines.Add(Describe(image));
                else if (c is InputField field && Shown(field)) lines.Add("input " + g.name + ": " + field.text);
                else if (c is TextMesh mesh && (g.GetComponent<MeshRenderer>() == null || g.GetComponent<MeshRenderer>().enabled))
                    lines.Add("textmesh " + Path(g) + ": " + mesh.text + (mesh.color.ToString() == "white" ? "" : " (" + mesh.color + ")"));
                else if (c is AudioSource sound && sound.isPlaying) lines.Add(Describe(sound));
                else if (c is LensFlare flare && flare.enabled) lines.Add("flare " + Path(g) + " " + flare.brightness.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is ParticleSystem smoke && smoke.isPlaying) lines.Add("smoke " + Path(g));
                else if (c is ReflectionProbe probe && probe.customBakedTexture != null) lines.Add("reflection " + probe.customBakedTexture.name);
            }
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("car"))
        {
            Vector3 at = car.transform.position;
            Vector3 turn = car.transform.eulerAngles;
            // For example: "car Taxi (mine) at 900.0 200.6 900.0 heading 90 roll 0 speed 12.5".
            // Heading is the Y euler angle, roll is the Z angle, and speed is the length of the
            // Rigidbody's velocity.
            lines.Add(string.Format(CultureInfo.InvariantCulture, "car {0}{1} at {2:0.0} {3:0.0} {4:0.0} heading {5:0} roll {6:0} speed {7:0.0}", car.name,
                car.GetComponent<NetworkIdentity>().isLocalPlayer ? " (mine)" : "", at.x, at.y, at.z, turn.y, turn.z, car.GetComponent<Rigidbody>().velocity.magnitude));
        }
        // The sky line names the first lightmap, so a device that has a skybox must also have at
        // least one lightmap.
        if (device.skybox != null) lines.Add("sky " + device.skybox.name + ", " + device.lightmaps[0].lightmapColor.name);
        lines.AddRange(device.ads.Select(a => "ad " + a));
        return lines;
    }

    static string Path(GameObject g)
    {
        Transform root = g.transform.root;
        // Only the root and the object itself are named, with no levels in between: MarkerName0,
        // which sits under Marker0 under Main Camera, prints as "Main Camera/MarkerName0".
        return root == g.transform ? g.name : root.gameObject.name + "/" + g.name;
    }

    static string Describe(AudioSource sound)
    {
        string line = "sound " + sound.clip.name;
        // Pitch and volume are shown only when they differ from 1, so a plain sound prints as just
        // its clip name.
        if (sound.pitch != 1) line += " pitch=" + sound.pitch.ToString("0.00", CultureInfo.InvariantCulture);
        if (sound.volume != 1) line += " volume=" + sound.volume.ToString("0.00", CultureInfo.InvariantCulture);
        return line;
    }

    static string Describe(Image image)
    {
        string line = "image " + image.gameObject.name;
        if (image.color.ToString() != "white") line += " " + image.color;
        if (image.sprite != null) line += " sprite=" + image.sprite.name;
        float z = image.transform.eulerAngles.z;
        // Angles within 0.05 of 0 or of 360 count as unrotated: 359.97 prints nothing, while 90
        // prints " z=90.0".
        if (Math.Abs(z) > 0.05f && Math.Abs(z - 360) > 0.05f) line += " z=" + z.ToString("0.0", CultureInfo.InvariantCulture);
        return line;
    }

    /// <summary>A UI element shows when it and every canvas above it are enabled, and no list above it is parked off screen.</summary>
    static bool Shown(Behaviour b)
    {
        if (!b.enabled) return false;
        bool underCanvas = false;
        for (Transform t = b.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.gameObject.GetComponent<Canvas>();
            // The walk goes up to the root, so a disabled canvas at any level hides the element.
            if (canvas != null && !canvas.enabled) return false;
            underCanvas |= canvas != null;
            // Any RectTransform on the path with |local y| of 600 or more hides the element; a
            // panel parked at y = -800 hides all of its children.
            if (t is RectTransform && Math.Abs(t.localPosition.y) >= 600) return false;
        }
        // An element with no Canvas above it is never reported as shown, even when it is enabled.
        return underCanvas;
    }
}
