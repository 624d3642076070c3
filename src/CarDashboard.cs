/*
 * Drives the dashboard icons and the local car's lens-flare lights and signals. Two instances are
 * told apart by their tag: speedometerDash handles the ESP warning blink and the light cycle, and
 * fuelDash handles the signal icons and lights and the turn and hazard signals. Both play a timed
 * startup display when the engine starts. Update watches the ESP flag and the engine switch and
 * acts only when they change, using onetime and onetimeCar as change flags. Blinking is done by
 * coroutines that restart themselves while a flag stays set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CarDashboard : MonoBehaviour
{

    public Image[] speedometerDash;
    public Image[] signalDash; // left - right
    public Image fuelDash;
    public bool isEspOnSignal = true;

    private bool isSignalOn = false;


    /// <summary>
    /// Filled from the local car's flares in the order found. Flares tagged hazzardcar go here and
    /// the rest go to carLights, with four slots each.
    /// </summary>
    private LensFlare[] carSignals = new LensFlare[4];
    private LensFlare[] carLights = new LensFlare[4];
    /// <summary>
    /// 2 means lights off, 0 lights at brightness 0.4 and 1 lights at 0.55. ChangeLightsState steps
    /// through them.
    /// </summary>
    private byte lightState = 2;
    /// <summary>
    /// Active signal 0, 1 or 2, with 4 meaning none. It starts at 5, which hazzardSignal also
    /// treats as none.
    /// </summary>
    private byte signalState = 5;

    private GameObject localPlayer;

    private Coroutine espBlink;
    private Coroutine signalBlink;

    private bool onetime = false;
    private bool onetimeCar = false;


    // Use this for initialization
    void Start()
    {
        // Start and Update share this lookup. If the local car has not spawned yet, Update keeps
        // retrying every frame.
        if (localPlayer == null)
        {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            if (localPlayer == null)
            {
                return;
            }
            LensFlare[] flares = localPlayer.GetComponentsInChildren<LensFlare>();
            int signal = 0;
            int light = 0;
            for (int i = 0; i < flares.Length; i++)
            {
                if (flares[i].tag == "hazzardcar")
                {
                    carSignals[signal] = flares[i];
                    signal = signal + 1;
                }
                else
                {
                    carLights[light] = flares[i];
                    light = light + 1;
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (localPlayer == null)
        {
            localPlayer = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            if (localPlayer == null)
            {
                return;
            }
            LensFlare[] flares = localPlayer.GetComponentsInChildren<LensFlare>();
            int signal = 0;
            int light = 0;
            for (int i = 0; i < flares.Length; i++)
            {
                if (flares[i].tag == "hazzardcar")
                {
                    carSignals[signal] = flares[i];
                    signal = signal + 1;
                }
                else
                {
                    carLights[light] = flares[i];
                    light = light + 1;
                }
            }
        }


        // onetime stays set while ESP is off, so the blink starts once when ESP turns off and
        // stops once when it turns back on.
        if (localPlayer.GetComponent<Car>().ESP == false && !onetime)
        {
            espONsignal();
            onetime = true;
        }
        if (localPlayer.GetComponent<Car>().ESP == true && onetime)
        {
            espOFFsignal();
            onetime = false;
        }

        // On engine start, the speedometer hides the two light icons and the fuel dash turns on
        // car lights 2 and 3. Both then play the startup display.
        if (localPlayer.GetComponent<InputCar>().onOffengine && !onetimeCar)
        {

            if (this.gameObject.tag == "speedometerDash")
            {
                speedometerDash[2].enabled = false;
                speedometerDash[3].enabled = false;
            }

            if (this.gameObject.tag == "fuelDash")
            {
                carLights[2].enabled = true;
                carLights[3].enabled = true;
            }


            carProccesDash();
            onetimeCar = true;
        }
        if (!localPlayer.GetComponent<InputCar>().onOffengine && onetimeCar)
        {

            // On engine stop, the light cycle returns to off, every car light goes out and the
            // signal loop is told to end after its current blink.
            if (this.gameObject.tag == "speedometerDash")
            {
                speedometerDash[2].enabled = false;
                speedometerDash[3].enabled = false;
                lightState = 2;
            }

            if (this.gameObject.tag == "fuelDash")
            {
                carLights[0].enabled = false;
                carLights[1].enabled = false;
                carLights[2].enabled = false;
                carLights[3].enabled = false;
            }


            isSignalOn = false;
            signalState = 4;
            onetimeCar = false;

        }
    }

    public void carProccesDash()
    {
        // Shows the icons at once and hides them 2.4 seconds later, using two independent timed
        // coroutines.
        StartCoroutine(carTurnedOnOffTime(0f, true));
        StartCoroutine(carTurnedOnOffTime(2.4f, false));
    }

    public void espONsignal()
    {
        if (this.gameObject.tag == "speedometerDash")
        {
            // Stops any running blink before starting a new one so only one loop blinks. It then
            // clears isEspOnSignal so the loop keeps running.
            if (espBlink != null)
            {
                StopCoroutine(espBlink);
            }
            espBlink = StartCoroutine(espSignal());
            isEspOnSignal = false;
        }

    }

    public void espOFFsignal()
    {
        if (this.gameObject.tag == "speedometerDash")
        {
            // Setting the flag ends the blink after its current cycle, which leaves the icon off.
            isEspOnSignal = true;
        }
    }

    IEnumerator carTurnedOnOffTime(float time, bool state)
    {
        yield return new WaitForSeconds(time);

        if (this.gameObject.tag == "speedometerDash")
        {
            // The last speedometer image is left out of the startup display.
            for (int i = 0; i < speedometerDash.Length - 1; i++)
            {
                speedometerDash[i].enabled = state;
            }
        }
        else if (this.gameObject.tag == "fuelDash")
        {
            fuelDash.enabled = state;
            for (int i = 0; i < signalDash.Length; i++)
                signalDash[i].enabled = state;
        }
    }

    IEnumerator espSignal()
    {
        // One cycle is 0.5 seconds on and 0.5 seconds off. The next cycle is a new coroutine
        // stored in espBlink so espONsignal can stop it.
        speedometerDash[0].enabled = true;
        yield return new WaitForSeconds(.5f);
        speedometerDash[0].enabled = false;
        yield return new WaitForSeconds(.5f);
        if (isEspOnSignal == false)
        {
            espBlink = StartCoroutine(espSignal());
        }
    }

    public void ChangeLightsState()
    {
        if (this.gameObject.tag == "speedometerDash")
        {
            // Each call moves one step around off (2), dim (0, icon 2), bright (1, icon 3) and
            // back to off.
            switch (lightState)
            {
                case 0:
                    speedometerDash[2].enabled = false;
                    speedometerDash[3].enabled = true;
                    lightState = 1;

                    carLights[0].enabled = true;
                    carLights[1].enabled = true;
                    carLights[0].brightness = .55f;
                    carLights[1].brightness = .55f;

                    break;
                case 1:
                    speedometerDash[2].enabled = false;
                    speedometerDash[3].enabled = false;
                    lightState = 2;
                    carLights[0].enabled = false;
                    carLights[1].enabled = false;
                    break;
                case 2:
                    speedometerDash[2].enabled = true;
                    speedometerDash[3].enabled = false;
                    lightState = 0;
                    carLights[0].enabled = true;
                    carLights[1].enabled = true;
                    carLights[0].brightness = .4f;
                    carLights[1].brightness = .4f;

                    break;
            }

        }
    }

    public void hazzardSignal(byte switchSignal)
    {
        if (this.gameObject.tag == "fuelDash")
        {
            // 0 and 1 light one side each and 2 lights both sides. Calling with the active signal
            // turns it off. Calling with a different signal while one is on also only turns it
            // off, so switching from 0 to 1 takes two calls. Turning off only clears the flag, so
            // the loop finishes its current blink and does not restart.
            if (signalState == switchSignal)
            {
                isSignalOn = false;
                signalState = 4;
            }
            else if (signalState < 3 && signalState != switchSignal)
            {
                isSignalOn = false;
                signalState = 4;
            }
            else
            {
                // An earlier loop still waiting for its next check is stopped, so only the new
                // coroutine blinks.
                isSignalOn = false;
                if (signalBlink != null)
                {
                    StopCoroutine(signalBlink);
                }
                signalBlink = StartCoroutine(hazzardSignalLogic(switchSignal));
                isSignalOn = true;
                signalState = switchSignal;
            }
        }

    }

    IEnumerator hazzardSignalLogic(byte signals)
    {

        // Case 0 lights flares 0 and 2, case 1 lights flares 1 and 3, and case 2 lights all of
        // them. Each cycle is 0.4 seconds on and 0.4 seconds off, then isSignalOn decides whether
        // it restarts.
        switch (signals)
        {
            case 0:
                signalDash[0].enabled = true;
                signalDash[1].enabled = false;
                carSignals[0].enabled = true;
                carSignals[2].enabled = true;
                break;
            case 1:
                signalDash[1].enabled = true;
                signalDash[0].enabled = false;
                carSignals[1].enabled = true;
                carSignals[3].enabled = true;
                break;
            case 2:
                signalDash[1].enabled = true;
                signalDash[0].enabled = true;
                for (int i = 0; i < carSignals.Length; i++)
                {
                    carSignals[i].enabled = true;
                }
                break;
        }

        yield return new WaitForSeconds(.4f);

        signalDash[1].enabled = false;
        signalDash[0].enabled = false;
        for (int i = 0; i < carSignals.Length; i++)
        {
            carSignals[i].enabled = false;
        }

        yield return new WaitForSeconds(.4f);

        if (isSignalOn)
        {

            signalBlink = StartCoroutine(hazzardSignalLogic(signals));

        }

    }
}
