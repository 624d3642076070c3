/*
 * Covers driving. It checks engine start and stop sounds, the four control schemes (buttons, keys,
 * steering wheel, tilt), how gas and steering settle once released, and the held top speed. It
 * also calls GearBox and Car methods directly on a loaded car. Session.Turn gives a signed heading
 * change, positive for a right turn and negative for a left, as the assertions use it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests
{
    /// <summary>
    /// Keeps the saved player but with a single control entry and bugattiv = 1, then starts with
    /// five right steps through the car list. Control values follow the settings menu: 1 buttons, 2
    /// wheel, 3 tilt.
    /// </summary>
    static Session Bugatti(int control = 1)
    {
        var saved = Session.Player().Where(p => p.Item1 != "control").Append(("control", control)).Append(("bugattiv", 1)).ToArray();
        return GameTests.SinglePlayer(5, saved);
    }

    [Fact]
    public void TheEngineStartsAndTheButtonsKeysWheelAndTiltDriveTheCar()
    {
        var s = GameTests.SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 0.5");
        Assert.Contains("sound engine start", s.Screen());
        s.Run("wait 1.5");
        Assert.Contains("sound engine", s.Screen());
        string before = s.MyCar();
        s.Run("tap Gas gasOn", "wait 3");
        var screen = s.Screen();
        string moving = s.MyCar();
        Assert.InRange(Session.After(moving, "speed"), 5f, 40f);
        Assert.Contains(screen, l => l.StartsWith("sound engine pitch="));
        // Speed is read from the car line, and the speed needle image must have rotated away from
        // z=32.2.
        Assert.Contains(screen, l => l.StartsWith("image SpeedNeedle z=") && !l.EndsWith("z=32.2"));
        s.Run("tap Right turnRightOn", "wait 1", "tap Right turnRightOff");
        Assert.True(Session.Turn(Session.After(moving, "heading"), Session.After(s.MyCar(), "heading")) > 5);
        s.Run("tap Gas gasOff", "tap EngineStartStop turnOnOffCar");
        Assert.Contains("sound engine off", s.Screen());

        // Keyboard session, with no taps: E and UpArrow alone start and accelerate the car, and
        // LeftArrow turns it left.
        var keys = GameTests.SinglePlayer().Run("key E down", "key UpArrow down", "wait 3");
        Assert.InRange(Session.After(keys.MyCar(), "speed"), 5f, 40f);
        float heading = Session.After(keys.MyCar(), "heading");
        keys.Run("key LeftArrow down", "wait 1");
        Assert.True(Session.Turn(heading, Session.After(keys.MyCar(), "heading")) < -5);

        var wheel = Bugatti(control: 2).Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 2");
        heading = Session.After(wheel.MyCar(), "heading");
        // Touching at 100,100 while holding the steering wheel rotates its image to z=315 and
        // turns the car right. Releasing leaves the plain wheel image.
        wheel.Run("touch 100 100", "tap SteeringWheel downSteering", "wait 1");
        Assert.Contains(wheel.Screen(), l => l.StartsWith("image SteeringWheel z=315"));
        Assert.True(Session.Turn(heading, Session.After(wheel.MyCar(), "heading")) > 5);
        wheel.Run("untouch", "tap SteeringWheel upSteering", "wait 0.1");
        Assert.Contains("image SteeringWheel", wheel.Screen());

        var tilt = Bugatti(control: 3).Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 2");
        heading = Session.After(tilt.MyCar(), "heading");
        // A tilt of -0.5 turns the car left, and the tilt scheme shows no steering wheel at all.
        tilt.Run("tilt -0.5", "wait 1");
        Assert.True(Session.Turn(heading, Session.After(tilt.MyCar(), "heading")) < -5);
        Assert.DoesNotContain("image SteeringWheel", tilt.Screen());
    }

    [Fact]
    public void ReleasedGasAndSteeringSettleAndTheRearWheelsStopDriving()
    {
        var s = GameTests.SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 2", "tap Right turnRightOn", "wait 1",
            "tap Right turnRightOff", "tap Gas gasOff", "wait 1");
        Car car = s.OnMyCar<Car>();
        Assert.Equal(0f, car.input.gas);
        // After release steer settles at -0.001 rather than 0, and neither rear wheel (2 and 3)
        // keeps any motor torque.
        Assert.Equal(-0.001f, car.input.steer);
        Assert.Equal(0f, car.wheels[2].motorTorque);
        Assert.Equal(0f, car.wheels[3].motorTorque);
    }

    [Fact]
    public void TheTopSpeedHolds()
    {
        var s = Bugatti().Run("key E down", "key UpArrow down", "wait 40");
        // Speed stays within 58 to 63 both after 40 s and ten seconds later.
        Assert.InRange(Session.After(s.MyCar(), "speed"), 58f, 63f);
        s.Run("wait 10");
        Assert.InRange(Session.After(s.MyCar(), "speed"), 58f, 63f);
    }

    [Fact]
    public void GearsFollowTheSpeedBands()
    {
        var box = GameTests.SinglePlayer().Run("wait 0.1").OnMyCar<GearBox>();
        (float speed, int gear, float mass)[] bands = { (5, 1, 600), (15, 2, 800), (25, 3, 1200), (35, 4, 1200), (45, 5, 1200), (55, 6, 1200) };
        // Each band pairs a speed with the gear and Rigidbody mass that gear() should give: 600 in
        // first, 800 in second, 1200 from third up. After the sixth band finalGas is 60.
        foreach (var band in bands)
        {
            box.gear(band.speed);
            Assert.Equal(band.gear, box.gearMoment);
            Assert.Equal(band.mass, box.GetComponent<Rigidbody>().mass);
        }
        Assert.Equal(60f, box.GetComponent<Car>().finalGas);
        // A call at speed 20 right after sixth gear still reports 6. A call at 5 leaves horsePower
        // at 440.
        box.gear(20);
        Assert.Equal(6, box.gearMoment);
        box.gear(5);
        Assert.Equal(440f, box.horsePower);
    }

    [Fact]
    public void BrakingAgainstTheRollIsNotReversing()
    {
        var car = GameTests.SinglePlayer().Run("wait 0.1").OnMyCar<Car>();
        // In these calls opposite argument signs set braking without reverse. Both negative sets
        // reverse and lowers maxGas to finalGas - 100. Both positive clears both flags.
        car.BrakingABS(-1, 10);
        Assert.True(car.isBreaking);
        Assert.False(car.isReverse);
        car.BrakingABS(1, -10);
        Assert.True(car.isBreaking);
        car.BrakingABS(-1, -10);
        Assert.True(car.isReverse);
        Assert.Equal(car.finalGas - 100, car.maxGas);
        car.BrakingABS(1, 10);
        Assert.False(car.isBreaking || car.isReverse);

        // limitSpeed(70) sets maxGas to 0 while gas is forward, but leaves it at finalGas while
        // gas is reversed.
        car.input.gas = 1;
        car.limitSpeed(70);
        Assert.Equal(0f, car.maxGas);
        car.input.gas = -1;
        car.limitSpeed(70);
        Assert.Equal(car.finalGas, car.maxGas);
    }
}
