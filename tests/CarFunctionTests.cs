/*
 * Exercises a single-player TaxiCar's dashboard functions and road conditions. Each test runs
 * scripted taps, waits and world events through a Session, then checks the rendered screen lines
 * and the car's components. The first test steps through lights, signals, hazard, ESP, Fix, camera
 * views and horn in one session, so each step starts from the state the previous step left. The
 * second covers off-road slowdown, crashes, snow grip and a burnout in a second session. The third
 * shows that one wheel off the terrain keeps off-road mode from starting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarFunctionTests
{
    [Fact]
    public void LightsSignalsEspFixCameraAndHorn()
    {
        // The engine is started and given three seconds before the first light tap. That tap
        // selects low beam, which shows the left headlight flare at 0.40 and the low-beam
        // indicator.
        var s = GameTests.SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 3", "tap Lights lightsFunctions");
        var screen = s.Screen();
        Assert.Contains("flare TaxiCar(Clone)/HeadLightLeft 0.40", screen);
        Assert.Contains("image LowBeamLight", screen);
        // A second tap switches to high beam, with the right flare at 0.55. A third tap removes
        // every headlight flare and beam indicator.
        s.Run("tap Lights lightsFunctions");
        screen = s.Screen();
        Assert.Contains("flare TaxiCar(Clone)/HeadLightRight 0.55", screen);
        Assert.Contains("image HighBeamLight", screen);
        s.Run("tap Lights lightsFunctions");
        Assert.DoesNotContain(s.Screen(), l => l.Contains("HeadLight") || l.Contains("BeamLight"));

        s.Run("tap LeftSignal leftSignal", "wait 0.2");
        screen = s.Screen();
        Assert.Contains("flare TaxiCar(Clone)/SignalFrontLeft 1.00", screen);
        Assert.Contains("flare TaxiCar(Clone)/SignalRearLeft 1.00", screen);
        Assert.DoesNotContain("flare TaxiCar(Clone)/SignalFrontRight 1.00", screen);
        Assert.Contains("image LeftSignalLight", screen);
        s.Run("wait 0.4");
        // The filter skips the LeftSignal and RightSignal button images themselves, so only signal
        // flares and indicator lights count. The signal is lit at 0.2 s, dark at 0.6 s and lit
        // again at 1.0 s.
        Assert.DoesNotContain(s.Screen(), l => l.Contains("Signal") && !l.StartsWith("image LeftSignal ") && l != "image LeftSignal" && l != "image RightSignal");
        s.Run("wait 0.4");
        Assert.Contains("image LeftSignalLight", s.Screen());
        s.Run("tap LeftSignal leftSignal", "wait 1", "tap Hazard hazzardSignal", "wait 1");
        // With hazard on, all four signal flares are on screen at once.
        Assert.Equal(4, s.Screen().Count(l => l.StartsWith("flare TaxiCar(Clone)/Signal")));
        s.Run("tap HazardOff turnOffHazzard", "wait 1");
        Assert.DoesNotContain(s.Screen(), l => l.Contains("Signal") && !l.StartsWith("image LeftSignal ") && l != "image LeftSignal" && l != "image RightSignal");

        // Tapping ESP turns it off and sets rear wheel 2's forward stiffness to 1. The ESP
        // indicator image is gone half a second later.
        s.Run("tap ESP turnOnOrOnEspOfCar", "wait 0.1");
        Assert.Contains("image ESP sprite=esp off", s.Screen());
        Assert.Contains("image EspLight", s.Screen());
        Assert.Equal(1f, s.OnMyCar<Car>().wheels[2].forwardFriction.stiffness);
        s.Run("wait 0.5");
        Assert.DoesNotContain("image EspLight", s.Screen());
        // The second tap turns ESP back on, which restores forward stiffness 3 and sideways
        // stiffness 1.4.
        s.Run("tap ESP turnOnOrOnEspOfCar", "wait 1.1");
        Assert.Contains("image ESP sprite=esp on", s.Screen());
        Assert.DoesNotContain("image EspLight", s.Screen());
        Assert.Equal(3f, s.OnMyCar<Car>().wheels[2].forwardFriction.stiffness);
        Assert.Equal(1.4f, s.OnMyCar<Car>().wheels[2].sidewaysFriction.stiffness);

        // The car is tipped over before Fix. Afterwards roll is 0 and heading is unchanged. Field
        // 5 of the car line, the y coordinate, is exactly 2 higher, for example 220.0 before and
        // 222.0 after.
        s.OnMyCar<Transform>().eulerAngles = new Vector3(0, 90, 70);
        string before = s.MyCar();
        s.Run("tap Fix fixCar", "wait 0.05");
        string after = s.MyCar();
        Assert.Equal(0f, Session.After(after, "roll"));
        Assert.Equal(Session.After(before, "heading"), Session.After(after, "heading"));
        Assert.Equal(before.Split(' ')[5], (float.Parse(after.Split(' ')[5], System.Globalization.CultureInfo.InvariantCulture) - 2).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));

        // Each CameraView tap moves to the next view in this order, and exactly one camera line is
        // on screen each time.
        foreach (string view in new[] { "CarView0", "CarView1", "CarView2", "Main Camera" })
        {
            s.Run("tap CameraView backCameraUp");
            Assert.Equal("camera " + view, s.Screen().Single(l => l.StartsWith("camera ")));
        }
        s.Run("tap Horn carHorn", "wait 0.05");
        Assert.Contains("sound horn", s.Screen());
    }

    [Fact]
    public void TerrainSnowCrashesAndBurnouts()
    {
        var s = GameTests.SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 0.5");
        // With ESP at its starting state, accelerating from rest makes no smoke and no burnout
        // sound.
        Assert.DoesNotContain(s.Screen(), l => l.StartsWith("smoke") || l == "sound burnout");
        // Twenty seconds on terrain bring the off-road sound and keep speed within 15 to 21.5. Ten
        // seconds back on the road stop the sound and take speed past 25.
        s.Run("ground Terrain", "wait 20");
        Assert.Contains("sound off-road", s.Screen());
        Assert.InRange(Session.After(s.MyCar(), "speed"), 15f, 21.5f);
        s.Run("ground Road", "wait 10");
        Assert.DoesNotContain("sound off-road", s.Screen());
        Assert.True(Session.After(s.MyCar(), "speed") > 25);

        s.Run("hit Wall", "wait 0.1");
        var screen = s.Screen();
        Assert.Contains("image crasheffect", screen);
        Assert.Contains(screen, l => l.StartsWith("sound crash volume=0.5") || l.StartsWith("sound crash volume=0.68"));
        s.Run("wait 5");
        Assert.DoesNotContain("image crasheffect", s.Screen());
        // Hitting OceanBorder plays a crash sound without the crash image that a wall hit shows
        // and clears within five seconds.
        s.Run("hit OceanBorder", "wait 0.1");
        Assert.DoesNotContain("image crasheffect", s.Screen());
        Assert.Contains(s.Screen(), l => l.StartsWith("sound crash"));

        // Entering snow drops rear wheel 3's forward stiffness from 3 to 1, and leaving restores
        // it.
        s.Run("enter Snow", "wait 0.1");
        Assert.Equal(1f, s.OnMyCar<Car>().wheels[3].forwardFriction.stiffness);
        s.Run("leave Snow", "wait 0.1");
        Assert.Equal(3f, s.OnMyCar<Car>().wheels[3].forwardFriction.stiffness);

        // Here ESP is tapped off before the gas, so the same start smokes and plays the burnout
        // sound until the car is on terrain.
        var burnout = GameTests.SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap ESP turnOnOrOnEspOfCar", "tap Gas gasOn", "wait 0.5");
        Assert.Contains("smoke TaxiCar(Clone)/Smoke", burnout.Screen());
        Assert.Contains("sound burnout", burnout.Screen());
        burnout.Run("ground Terrain", "wait 0.5");
        Assert.DoesNotContain("sound burnout", burnout.Screen());
    }

    [Fact]
    public void OffRoadNeedsAllFourWheelsOnTerrain()
    {
        var s = GameTests.SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 1");
        // Wheel 1's terrain component is disabled with its terrain flag forced false. While that
        // holds there is no off-road sound and topSpeed stays 62; once the wheel is re-enabled,
        // topSpeed drops to 21 within 0.1 s.
        CarTerrainSound wheel = s.OnMyCar<Car>().wheels[1].GetComponent<CarTerrainSound>();
        wheel.enabled = false;
        wheel.terrainGround = false;
        s.Run("ground Terrain", "wait 1");
        Assert.DoesNotContain("sound off-road", s.Screen());
        Assert.Equal(62f, s.OnMyCar<Car>().topSpeed);
        wheel.enabled = true;
        s.Run("wait 0.1");
        Assert.Equal(21f, s.OnMyCar<Car>().topSpeed);
    }
}
