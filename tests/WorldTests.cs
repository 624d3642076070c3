/*
 * Checks single-phone world features: taxi jobs from offer to payout, how the taxi chooses its
 * pickup and drop-off points, checkpoint races, radar speeding with the police chase and ticket,
 * setting a map destination, and time-of-day keys. Fare and Loc read numbers out of Session.Screen
 * lines, and some tests call scene components directly after setting Device.Current to phone 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Splitting on spaces puts the amount fourth: "text TaxiPayment: Payment: 1500$" gives
    /// "1500$", then 1500; Single throws unless exactly one such line is shown.
    /// </summary>
    static int Fare(Session s) { return int.Parse(s.Screen().Single(l => l.StartsWith("text TaxiPayment: Payment: ")).Split(' ')[3].TrimEnd('$')); }

    static float Loc(Session s)
    {
        // Takes the last word and drops the metre sign, so a line ending "loc: 312.5m" gives
        // 312.5.
        return float.Parse(s.Screen().Single(l => l.StartsWith("textmesh Main Camera/Navigation Distance: loc: ")).Split(' ').Last().TrimEnd('m'));
    }

    [Fact]
    public void TheTaxiOffersNavigatesPicksUpChargesAndPays()
    {
        // Starting with 1000, no offer shows by 4 s, but one has come by 5.1 s, with a fare from
        // 800 to 3999.
        var s = GameTests.SinglePlayer(0, Session.Player(money: 1000)).Run("wait 4");
        Assert.DoesNotContain("image Yes", s.Screen());
        s.Run("wait 1.1");
        Assert.Contains("sound taxi offer", s.Screen());
        int fare = Fare(s);
        Assert.InRange(fare, 800, 3999);
        s.Run("tap Yes AcceptJob", "wait 0.1");
        Assert.DoesNotContain("image Yes", s.Screen());
        Assert.Contains("text TaxiFare: " + fare + " $", s.Screen());
        // Accepting replaces the offer with the fare and a navigation distance to the pickup of
        // more than 20.
        Assert.True(Loc(s) > 20);

        // Picking up the passenger plays the door sound and moves navigation to a drop-off at
        // least 290 away.
        s.Run("enter Passenger", "wait 2.1");
        Assert.Contains("sound taxi door", s.Screen());
        Assert.True(Loc(s) >= 290);
        // After 5.5 s more a -10 drop is shown, and a second later the fare itself is 10 lower.
        s.Run("wait 5.5");
        Assert.Contains("text TaxiFareDrop: -10 $", s.Screen());
        s.Run("wait 1");
        Assert.Contains("text TaxiFare: " + (fare - 10) + " $", s.Screen());

        // At drop-off the fare is first shown as an addition, then after 2.3 s added and saved: a
        // fare of 1500 gives +1490 and 990 + 1500 = 2490.
        s.Run("enter PassengerEndTrip", "wait 2.1");
        Assert.Contains("text InGameMoney: $ 1000 +" + (fare - 10), s.Screen());
        Assert.DoesNotContain(s.Screen(), l => l.Contains("Navigation Distance"));
        s.Run("wait 2.3");
        Assert.Contains("text InGameMoney: $ " + (990 + fare), s.Screen());
        Assert.Equal(990 + fare, s.Saved("moneyData"));
        s.Run("wait 13");
        Assert.Contains("image Yes", s.Screen());

        // A rejected offer is followed by no offer for 14 s but a new one within 1.1 s more; an
        // accepted job cancelled from the map clears both navigation and fare.
        s.Run("tap No RejectJob", "wait 14");
        Assert.DoesNotContain("image Yes", s.Screen());
        s.Run("wait 1.1", "tap Yes AcceptJob", "tap MapButton upShowMap", "tap CancelDestination upCancel", "tap MapExit upExit", "wait 0.1");
        Assert.DoesNotContain(s.Screen(), l => l.Contains("Navigation Distance") || l.StartsWith("text TaxiFare"));
        s.Run("wait 15.1");
        Assert.Contains("image Yes", s.Screen());
    }

    [Fact]
    public void PickupIsTheNearestPointOverThirtyAwayAndTheDropOffIsAtLeastThreeHundred()
    {
        var s = GameTests.SinglePlayer().Run("wait 0.1");
        Device.Current = s.Game.Phone(1);
        TaxiManagement taxi = GameObject.FindGameObjectWithTag("taxicenter").GetComponent<TaxiManagement>();
        GameObject car = taxi.taxi;
        // The car is moved onto candidate point 50, whose stored position is local to the taxi
        // center and so goes through TransformPoint.
        car.transform.position = taxi.transform.TransformPoint(taxi.position[50]);
        taxi.passengerLocation(car);
        float picked = Vector3.Distance(car.transform.position, taxi.passenger.transform.position);
        Assert.True(picked > 30);
        // No candidate lies farther than 30 yet nearer than the chosen pickup; the 0.01 margin
        // keeps the pickup point itself from matching.
        Assert.DoesNotContain(taxi.position.Select(p => Vector3.Distance(car.transform.position, taxi.transform.TransformPoint(p))), d => d > 30 && d < picked - 0.01f);
        taxi.passengerDestination(car);
        Assert.True(taxi.passengerEndTrip.activeSelf);
        Assert.True(Vector3.Distance(car.transform.position, taxi.passengerEndTrip.transform.position) >= 300);
    }

    [Fact]
    public void ARaceCountsDownTimesCheckpointsInOrderAndPaysThePrize()
    {
        // Entering the race start with 1000 shows the enter button; entering places the car at the
        // start, heading 183, and counts down from 3 to go.
        var s = GameTests.SinglePlayer(0, Session.Player(money: 1000)).Run("enter Race0-0", "wait 0.1");
        Assert.Contains("image EnterRace", s.Screen());
        s.Run("tap EnterRace upEnterRace", "wait 0.1");
        Assert.Contains("text Countdown: 3", s.Screen());
        Assert.StartsWith("car TaxiCar(Clone) (mine) at 259.3 200.2 612.3 heading 183", s.MyCar());
        s.Run("wait 3");
        Assert.Contains("text Countdown: go", s.Screen());
        s.Run("wait 1.5");
        Assert.Contains(s.Screen(), l => l.StartsWith("text RaceTimer: 00:00:"));

        // The car leaves the start trigger first; passing checkpoint 1 hides it, shows checkpoint
        // 2 and plays the checkpoint sound.
        s.Run("leave Race0-0", "enter Race0-1", "wait 0.1");
        Device.Current = s.Game.Phone(1);
        Assert.False(GameObject.Find("Races").transform.Find("Race0/Race0-1").gameObject.activeSelf);
        Assert.True(GameObject.Find("Races").transform.Find("Race0/Race0-2").gameObject.activeSelf);
        Assert.Contains("sound checkpoint", s.Screen());
        // Checkpoint 3 finishes the race: results name the race and the 600 prize, and after OK
        // 1000 + 600 = 1600 is saved.
        s.Run("enter Race0-2", "wait 0.1", "enter Race0-3", "wait 0.1");
        var screen = s.Screen();
        Assert.Contains("canvas RaceResults", screen);
        Assert.Contains("text RaceName: Race Name: geneva", screen);
        Assert.Contains("text RaceMoney: Money: $ 600", screen);
        Assert.Contains(screen, l => l.StartsWith("text RaceTime: Time: 00:0"));
        s.Run("tap RaceOK confrimResult", "wait 2.5");
        Assert.DoesNotContain("canvas RaceResults", s.Screen());
        Assert.Equal(1600, s.Saved("moneyData"));
    }

    static Session Speeding()
    {
        // Adds the bugattiv entry to the standard player's saves, then starts the engine and holds
        // the gas.
        var saved = Session.Player(money: 1000).Append(("bugattiv", 1)).ToArray();
        return GameTests.SinglePlayer(5, saved).Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn");
    }

    [Fact]
    public void SpeedingPastARadarStartsTheChaseContactFinesAndDistanceLosesIt()
    {
        var s = Speeding();
        // Waits in 0.1 s steps, at most 100 of them, until speed reaches 16, then requires it to
        // be from 16 to 24.
        for (int i = 0; i < 100 && Session.After(s.MyCar(), "speed") < 16; i++) s.Run("wait 0.1");
        Assert.InRange(Session.After(s.MyCar(), "speed"), 16f, 24f);
        // Passing Radar1 at this speed starts no chase, while Radar3 does, with siren and police
        // icon.
        s.Run("enter Radar1", "wait 0.1");
        Assert.DoesNotContain("sound siren", s.Screen());
        s.Run("enter Radar3", "wait 0.1");
        Assert.Contains("sound siren", s.Screen());
        Assert.Contains("image uipolice", s.Screen());
        // Contact with the police car, then 3.1 s, shows the busted screen; paying the ticket ends
        // the chase and takes 100, leaving 900.
        s.Run("hit Police3", "wait 3.1");
        Assert.Contains("canvas BustedCanvas", s.Screen());
        s.Run("tap PayTicket upPay", "wait 0.1");
        Assert.DoesNotContain("canvas BustedCanvas", s.Screen());
        Assert.DoesNotContain("sound siren", s.Screen());
        Assert.Equal(900, s.Saved("moneyData"));

        // A new chase from Radar2 is left running for at most 300 steps of 0.1 s; it ends with the
        // lost sound, and exiting to the menu still leaves 900 saved.
        s.Run("wait 5", "enter Radar2", "wait 0.1");
        Assert.Contains("sound siren", s.Screen());
        for (int i = 0; i < 300 && s.Screen().Contains("sound siren"); i++) s.Run("wait 0.1");
        var screen = s.Screen();
        Assert.DoesNotContain("sound siren", screen);
        Assert.Contains("sound police lost", screen);
        Assert.DoesNotContain("image uipolice", screen);
        s.Run("tap MenuButton upMenu", "tap ExitToMenu upExitToMenu", "wait 0.5");
        Assert.Equal(900, s.Saved("moneyData"));
    }

    [Fact]
    public void TheTicketTakesAllTheMoneyUnderAHundred()
    {
        // With only 60, paying the ticket leaves 0.
        var saved = Session.Player(money: 60).Append(("bugattiv", 1)).ToArray();
        var s = GameTests.SinglePlayer(5, saved).Run("tap EngineStartStop turnOnOffCar", "wait 2", "tap Gas gasOn", "wait 5", "enter Radar1", "hit Police1", "wait 3.1", "tap PayTicket upPay");
        Assert.Equal(0, s.Saved("moneyData"));
    }

    [Fact]
    public void TheMapSetsReachesAndCancelsADestination()
    {
        // Opening the map swaps the main camera and controls for the map camera and canvas; the
        // set-destination button is red until a touch on the map places a point.
        var s = GameTests.SinglePlayer().Run("tap MapButton upShowMap", "wait 0.1");
        var screen = s.Screen();
        Assert.Equal("camera MapCamera", screen.Single(l => l.StartsWith("camera ")));
        Assert.Contains("canvas MapCanvas", screen);
        Assert.DoesNotContain("canvas ControlCanvas", screen);
        s.Run("tap SetDestination upSet");
        Assert.Contains("image SetDestination red", s.Screen());
        s.Run("touch 700 400", "wait 0.1", "untouch");
        Assert.Contains("image SetDestination green", s.Screen());
        Assert.True(Loc(s) > 0);
        s.Run("tap MapOK upOK", "wait 0.1");
        screen = s.Screen();
        Assert.Equal("camera Main Camera", screen.Single(l => l.StartsWith("camera ")));
        Assert.Contains("canvas ControlCanvas", screen);
        Assert.DoesNotContain("canvas MapCanvas", screen);
        // Reaching the destination removes the navigation distance.
        s.Run("enter Destination", "wait 0.1");
        Assert.DoesNotContain(s.Screen(), l => l.Contains("Navigation Distance"));

        // A second destination is cancelled, which resets the button and, once the map is closed,
        // removes navigation.
        s.Run("tap MapButton upShowMap", "tap SetDestination upSet", "touch 100 100", "wait 0.1", "untouch");
        Assert.True(Loc(s) > 0);
        s.Run("tap CancelDestination upCancel");
        Assert.Contains("image SetDestination", s.Screen());
        s.Run("tap MapExit upExit");
        Assert.DoesNotContain(s.Screen(), l => l.Contains("Navigation Distance"));
    }

    [Fact]
    public void TheGameStartsWithItsTimeOfDayAndKeysChangeIt()
    {
        var s = GameTests.SinglePlayer();
        // The game starts in one of three sky and time pairs, all with lightmap 0.
        Assert.Contains(s.Screen(), l => l == "sky sky08, Day lightmap 0" || l == "sky sky03, Noon lightmap 0" || l == "sky sky02, Night lightmap 0");
        // Pressing and releasing N, D and B in turn switches to Night, Day and Noon, each with its
        // own sky and reflection.
        foreach (var (key, sky, time) in new[] { ("N", "sky02", "Night"), ("D", "sky08", "Day"), ("B", "sky03", "Noon") })
        {
            s.Run("key " + key + " down", "wait 0.1", "key " + key + " up");
            var screen = s.Screen();
            Assert.Contains("sky " + sky + ", " + time + " lightmap 0", screen);
            Assert.Contains("reflection " + time + " reflection", screen);
        }
    }
}
