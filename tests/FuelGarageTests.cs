/*
 * Follows fuel and the garage through saved data. Fuel burns while the engine runs and shows the
 * reserve warning at 46. At 45 the engine shuts off until a paid emergency refill or a station
 * pump restores fuel, and each change is checked in the saved values. The garage tests swap cars
 * and check where they spawn. The expected values imply a burn of about 0.1 fuel per second of
 * engine time, from a default of 186.
 */
using System.Linq;
using Xunit;

public class FuelGarageTests
{
    /// <summary>
    /// Returns the default player with the given money and its fuel entry replaced, so exactly one
    /// fuel value is saved.
    /// </summary>
    static (string, object)[] With(float fuel, int money)
    {
        return Session.Player(money).Where(p => p.Item1 != "fuel").Append(("fuel", fuel)).ToArray();
    }

    [Fact]
    public void FuelBurnsWarnsStopsTheEngineAndIsRefilledByEmergencyAndAtAStation()
    {
        // Starting at 46 shows the yellow reserve state. Ten seconds burn it to 45, where the
        // engine shuts off, a restart tap does nothing and the recovery canvas opens.
        var s = GameTests.SinglePlayer(0, With(46, 1150)).Run("tap EngineStartStop turnOnOffCar", "wait 0.2");
        var screen = s.Screen();
        Assert.Contains("image fuelstatus sprite=fuel yellow", screen);
        Assert.Contains("sound fuel reserve", screen);
        Assert.Contains("image niddlefuel z=314.0", screen);
        s.Run("wait 10");
        screen = s.Screen();
        Assert.Contains("image fuelstatus sprite=fuel red", screen);
        Assert.Contains("sound fuel empty", screen);
        Assert.Contains("image EngineStartStop sprite=engine off", screen);
        Assert.Contains("canvas FuelRecoveryCanvas", screen);
        Assert.InRange((float)s.Saved("fuel"), 44.99f, 45f);
        s.Run("tap EngineStartStop turnOnOffCar", "wait 1");
        Assert.Contains("image EngineStartStop sprite=engine off", s.Screen());
        Assert.Equal(45f, s.OnMyCar<FuelSystem>().fuel);

        // Paying closes the canvas and shows a five second countdown. When it ends fuel is 75 (45
        // + 30) and money 1050 (1150 - 100).
        s.Run("tap PayFuel upPay", "wait 5");
        screen = s.Screen();
        Assert.DoesNotContain("canvas FuelRecoveryCanvas", screen);
        Assert.Contains("text RecoveryTime: 5 seconds", screen);
        s.Run("wait 5.1");
        Assert.InRange((float)s.Saved("fuel"), 74.99f, 75f);
        Assert.Equal(1050, s.Saved("moneyData"));
        Assert.Contains("text InGameMoney: $ 1050", s.Screen());

        s.Run("enter FuelStation", "wait 0.1");
        Assert.Contains("image uiFuel", s.Screen());
        // Two seconds at the pump add about 50 fuel, from 75 to about 125, and take about 50
        // money, from 1050 to about 1000.
        s.Run("tap FuelButton fuelOn", "wait 2");
        Assert.Contains("sound fuelling", s.Screen());
        s.Run("tap FuelButton fuelOff", "wait 0.1");
        Assert.DoesNotContain("sound fuelling", s.Screen());
        Assert.InRange((float)s.Saved("fuel"), 124f, 126f);
        Assert.InRange((int)s.Saved("moneyData"), 999, 1001);
        s.Run("leave FuelStation", "wait 0.1");
        Assert.DoesNotContain("image uiFuel", s.Screen());

        // Ten more seconds of engine time burn about 1 fuel, and quit saves the result.
        s.Run("tap EngineStartStop turnOnOffCar", "wait 10", "quit");
        Assert.InRange((float)s.Saved("fuel"), 123.9f, 124.1f);
    }

    [Fact]
    public void TheEmergencyFeeTakesAllTheMoneyUnderAHundred()
    {
        // At 45 fuel the recovery canvas shows at once. With only 60 money the fee leaves 0 while
        // still adding 30 fuel.
        var s = GameTests.SinglePlayer(0, With(45, 60)).Run("wait 0.1");
        Assert.Contains("canvas FuelRecoveryCanvas", s.Screen());
        s.Run("tap PayFuel upPay", "wait 10.1");
        Assert.Equal(0, s.Saved("moneyData"));
        Assert.InRange((float)s.Saved("fuel"), 74.99f, 75f);
    }

    [Fact]
    public void QuittingBesideAnotherPlayersCarSavesTheOwnCarsFuel()
    {
        // Phone 1 runs its engine for 20 s, from 186 to 184, and quit saves that value for its own
        // car.
        var s = MultiplayerTests.Joined().Run("@1 tap EngineStartStop turnOnOffCar", "wait 20", "quit");
        Assert.InRange((float)s.Saved("fuel"), 183.9f, 184.1f);
    }

    [Fact]
    public void TheGarageSwapsTheCarAtThatGarage()
    {
        var s = GameTests.SinglePlayer().Run("enter garage3Door", "wait 0.1");
        Assert.Contains("image Garage", s.Screen());
        s.Run("tap Garage enterGarage");
        var screen = s.Screen();
        Assert.Contains("canvas GarageCanvas", screen);
        Assert.DoesNotContain("canvas ControlCanvas", screen);
        // No engine time has passed, so the saved fuel is still the default 186.
        Assert.Equal(186f, s.Saved("fuel"));
        s.Run("tap uiRightChangeCar rightChange");
        Assert.Contains("text Carname: VW Polo", s.Screen());
        Assert.Contains("image uiChangeCarImage sprite=polopng", s.Screen());
        s.Run("tap uiRightChangeCar rightChange", "tap uiOkChangeCar onOkClick", "tap uiOkChangeCar upOkClick", "wait 0.5");
        screen = s.Screen();
        Assert.Contains("canvas ControlCanvas", screen);
        Assert.DoesNotContain("canvas GarageCanvas", screen);
        // The new VW Polo appears at garage3's point, which is also SpawnPoints[3] in GameTests.
        Assert.StartsWith("car VWPolo(Clone) (mine) at 1918.0 211.8 214.3 heading 284", Assert.Single(screen, l => l.StartsWith("car ")));
        s.Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 2");
        Assert.True(Session.After(s.MyCar(), "speed") > 3);
        Assert.Empty(s.Exceptions());

        // At garageDoor one left step brings back the TaxiCar, placed at SpawnPoints[0].
        s.Run("enter garageDoor", "wait 0.1", "tap Garage enterGarage", "tap uiLeftChangeCar leftChange", "tap uiOkChangeCar onOkClick", "tap uiOkChangeCar upOkClick", "wait 0.5");
        Assert.StartsWith("car TaxiCar(Clone) (mine) at 1440.4 220.0 1255.0 heading 236", s.MyCar());
    }

    [Fact]
    public void NoGarageDuringARace()
    {
        var s = GameTests.SinglePlayer().Run("wait 0.1");
        // Marking the car as in a race makes the garage door show no Garage button.
        s.OnMyCar<CarCollidersCheck>().inRace = true;
        s.Run("enter garage5Door", "wait 0.1");
        Assert.DoesNotContain("image Garage", s.Screen());
    }
}
