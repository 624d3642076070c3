/*
 * Drives two or three simulated phones through one shared online game and checks what each screen
 * shows: car name tags and markers for far players, the horn, drag races, online races paid by
 * place, and the Infected mode. Each test builds its session with Joined, then alternates
 * Session.Run command scripts with Session.Screen snapshots, whose lines read kind, object path,
 * colon and text. Any direct scene lookup is preceded by setting Device.Current to the phone whose
 * scene is meant, as Session.OnMyCar also does.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    /// <summary>Ann hosts an online game and Bob (phone 2), then Cid (phone 3) if there is one, join it.</summary>
    internal static Session Joined(int devices = 2)
    {
        // Phone 1 hosts with the requested number of phones; only a third phone is renamed, to
        // Cid, before anyone joins.
        var s = LobbyTests.Hosting("onlineMultiplayer", devices);
        if (devices > 2) s.Run("@3 tap uisettings upSettingsButton", "@3 type inputfieldsettings Cid", "@3 tap oksettings upOkButton");
        // Guests join one after another, phone 2 first: the 0.1 s wait comes before tapping the
        // listed server and the 1 s wait after joining, so each phone is in the game before the
        // next one starts.
        for (int d = 2; d <= devices; d++)
            s.Run("@" + d + " tap uimultiplayer upMultiplayer", "wait 0.1", "@" + d + " tap Server(Clone) up", "@" + d + " tap uijoingame joinGameUp", "wait 1");
        return s;
    }

    [Fact]
    public void EveryCarCarriesItsPlayersNameAndMarkersPointAtFarPlayers()
    {
        var s = Joined();
        var host = s.Screen(1);
        var guest = s.Screen(2);
        // Each phone labels the other player's car with that player's name, but the host's own car
        // carries no visible name tag on the host's screen.
        Assert.Contains("textmesh TaxiCar(Clone)/Name: Bob", host);
        Assert.Contains("textmesh TaxiCar(Clone)/Name: Ann", guest);
        Assert.DoesNotContain("textmesh TaxiCar(Clone)/Name: Ann", host);
        // With the cars sent to two different fuel stations and 10.1 s passed, each player is far
        // from the other, so the main camera shows a marker named after the other player.
        s.Run("@1 enter FuelStation", "@2 enter FuelStation2", "wait 10.1");
        Assert.Contains("textmesh Main Camera/MarkerName0: Bob", s.Screen(1));
        Assert.Contains("textmesh Main Camera/MarkerName0: Ann", s.Screen(2));
        // Once Bob is at Ann's station the two are close again, and Ann's marker for him
        // disappears.
        s.Run("@2 enter FuelStation", "wait 0.1");
        Assert.DoesNotContain(s.Screen(1), l => l.StartsWith("textmesh Main Camera/MarkerName0"));

        // A fresh three-phone session checks name tags between two guests as well, and that no
        // exception line reached standard error.
        var three = Joined(3);
        Assert.Contains("textmesh TaxiCar(Clone)/Name: Cid", three.Screen(2));
        Assert.Contains("textmesh TaxiCar(Clone)/Name: Bob", three.Screen(3));
        Assert.Empty(three.Exceptions());
    }

    [Fact]
    public void AHornIsHeardOnEveryPhone()
    {
        // The horn is tapped on the guest only, so the sound on phone 1 proves it is played on the
        // other phone too.
        var s = Joined().Run("@2 tap Horn carHorn", "wait 0.1");
        Assert.Contains("sound horn", s.Screen(1));
        Assert.Contains("sound horn", s.Screen(2));
    }

    [Fact]
    public void ADragRaceCountsTimesAndNamesTheWinner()
    {
        var s = Joined().Run("@1 enter player1", "@2 enter player2", "wait 0.1");
        Assert.Contains("image EnterDragRace", s.Screen(1));
        // Ann registers alone: Bob already sees her in slot 1, but no counter starts until both
        // slots are taken.
        s.Run("@1 tap EnterDragRace upEnterDragRace", "wait 0.1");
        Assert.Contains("textmesh DragRace/Player1Name: Ann", s.Screen(2));
        Assert.DoesNotContain(s.Screen(1), l => l.StartsWith("text DragCounter"));
        s.Run("@2 tap EnterDragRace upEnterDragRace", "wait 0.1");
        // The second registration starts the countdown at 3; 3.5 s later it is over and the timer
        // is running.
        Assert.Contains("text DragCounter: 3", s.Screen(1));
        s.Run("wait 3.5");
        Assert.Contains(s.Screen(2), l => l.StartsWith("text DragTimer: "));
        // Bob, player 2, crosses the finish 1 s before Ann, so both boards mark player 1 loser in
        // red and player 2 winner in green.
        s.Run("@2 enter DragFinish", "wait 1", "@1 enter DragFinish", "wait 0.2");
        foreach (int d in new[] { 1, 2 })
        {
            var board = s.Screen(d);
            Assert.Contains("textmesh DragRace/Player1Result: loser :( (red)", board);
            Assert.Contains("textmesh DragRace/Player2Result: winner :) (green)", board);
        }

        // Ann registers again and opens the menu, which then offers leaving the drag race.
        s.Run("@1 enter player1", "@1 tap EnterDragRace upEnterDragRace", "@1 tap MenuButton upMenu");
        Assert.Contains("image LeaveDragRace", s.Screen(1));
        s.Run("@1 tap LeaveDragRace upLeaveDragRace", "wait 0.2");
        // After she leaves, Bob's scene shows the player 1 enter section active again, so her slot
        // was freed on the other phone.
        Device.Current = s.Game.Phone(2);
        Assert.True(GameObject.Find("DragRace").transform.Find("Player1/EnterSection").gameObject.activeSelf);
    }

    [Fact]
    public void EqualDragTimesAreEqual()
    {
        var s = Joined();
        Device.Current = s.Game.Phone(1);
        // The board on the host's scene is given equal times of 5.5 and marked finished directly,
        // without driving a race; one frame later both results read equal.
        DragRaceManager board = GameObject.Find("DragRace").GetComponent<DragRaceManager>();
        board.p1Time = 5.5f;
        board.p2Time = 5.5f;
        board.resultFinished = true;
        s.Run("wait 0.1");
        Assert.Contains("textmesh DragRace/Player1Result: equal", s.Screen(1));
        Assert.Contains("textmesh DragRace/Player2Result: equal", s.Screen(1));
    }

    [Fact]
    public void AnOnlineRaceRegistersStartsFinishesAndPaysByPlace()
    {
        // Ann registers first and is told she is the host, but the start button stays hidden while
        // she is the only driver.
        var s = Joined().Run("@1 enter OnlineRace0-Start", "@2 enter OnlineRace0-Start", "wait 0.1", "@1 tap EnterOnlineRace upEnterRace", "wait 0.2");
        Assert.Contains("text RaceHost: You are the host", s.Screen(1));
        Assert.DoesNotContain("image StartOnlineRace", s.Screen(1));
        s.Run("@2 tap EnterOnlineRace upEnterRace", "wait 0.2");
        var host = s.Screen(1);
        Assert.Contains("text Driver0: Ann", host);
        Assert.Contains("text Driver1: Bob", host);
        // Once Bob registers, the host lists drivers in registration order and gets the start
        // button, while Bob is asked to wait and his car is placed at the given start position.
        Assert.Contains("image StartOnlineRace", host);
        Assert.Contains("text RacePlayer: Wait for the host to start", s.Screen(2));
        Assert.StartsWith("car TaxiCar(Clone) (mine) at 190.0 202.7 771.5", s.MyCar(2));

        s.Run("@1 tap StartOnlineRace upStartRace", "wait 0.2");
        Assert.Contains("text OnlineCountdown: 3", s.Screen(2));
        // After the countdown, Bob passes checkpoints 1 to 3 in order and finishes first: from
        // 1000 he is shown +3000, and Ann, second, is shown +1500.
        s.Run("wait 4", "@2 enter OnlineRace0-1", "@2 enter OnlineRace0-2", "@2 enter OnlineRace0-3", "wait 1");
        Assert.Contains("text ResultName0: 1: Bob", s.Screen(2));
        Assert.Contains("text InGameMoney: $ 1000 +3000", s.Screen(2));
        s.Run("@1 enter OnlineRace0-1", "@1 enter OnlineRace0-2", "@1 enter OnlineRace0-3", "wait 1");
        Assert.Contains("text ResultName1: 2: Ann", s.Screen(1));
        Assert.Contains("text InGameMoney: $ 1000 +1500", s.Screen(1));
        // Ann's tap on OK ends her results; both saves hold the prizes, 1000 + 1500 = 2500 and
        // 1000 + 3000 = 4000, though Bob never tapped OK.
        s.Run("wait 3", "@1 tap OnlineRaceOK OKUP");
        Assert.Equal(2500, s.Saved("moneyData", 1));
        Assert.Equal(4000, s.Saved("moneyData", 2));
        Assert.DoesNotContain(s.Screen(1), l => l.StartsWith("text ResultName"));

        // A second race is registered by leaving and re-entering the start zone; after 60 s with
        // no checkpoints passed, Ann is still in the race.
        s.Run("@1 leave OnlineRace0-Start", "@2 leave OnlineRace0-Start", "@1 enter OnlineRace0-Start", "@2 enter OnlineRace0-Start", "wait 0.1",
            "@1 tap EnterOnlineRace upEnterRace", "wait 0.2", "@2 tap EnterOnlineRace upEnterRace", "wait 0.2", "@1 tap StartOnlineRace upStartRace", "wait 60");
        Assert.True(s.OnMyCar<CarInRaceOnline>(1).isInRace);
    }

    [Fact]
    public void WhenTheRaceHostLeavesTheNextToRegisterHosts()
    {
        var s = Joined().Run("@1 enter OnlineRace0-Start", "@2 enter OnlineRace0-Start", "wait 0.1",
            "@1 tap EnterOnlineRace upEnterRace", "wait 0.2", "@2 tap EnterOnlineRace upEnterRace", "wait 0.2");
        // With both registered and Ann hosting, her menu offers leaving the race, and leaving
        // takes her out of it.
        s.Run("@1 tap MenuButton upMenu");
        Assert.Contains("image LeaveRace", s.Screen(1));
        s.Run("@1 tap LeaveRace upLeaveRace", "wait 0.2");
        Assert.False(s.OnMyCar<CarInRaceOnline>(1).isInRace);
        // When Ann re-registers she is the host and Bob is not.
        s.Run("@1 leave OnlineRace0-Start", "@1 enter OnlineRace0-Start", "wait 0.1", "@1 tap EnterOnlineRace upEnterRace", "wait 0.2");
        Assert.True(s.OnMyCar<CarInRaceOnline>(1).isHost);
        Assert.False(s.OnMyCar<CarInRaceOnline>(2).isHost);
    }

    [Fact]
    public void InfectedJoinsStartsInfectsAndEnds()
    {
        var s = Joined().Run("@1 enter InfectedZone", "@2 enter InfectedZone", "wait 0.1");
        Assert.Contains("image EnterInfected", s.Screen(1));
        s.Run("@1 tap EnterInfected UpEnterGame", "wait 0.2");
        // A lone player is told to wait for others; after Bob joins, only the host gets the start
        // button and the guest is told to wait for the host.
        Assert.Contains("text InfectedText7: Please wait other players to join!", s.Screen(1));
        s.Run("@2 tap EnterInfected UpEnterGame", "wait 0.2");
        Assert.Contains("image StartInfected", s.Screen(1));
        Assert.Contains("text InfectedText7: Please wait for the Host to start the Game!", s.Screen(2));
        s.Run("@1 tap StartInfected UpStartGame", "wait 0.2");
        Assert.Contains("text InfectedText5: 3", s.Screen(2));
        s.Run("wait 4");
        // The game picks the infected player itself, so the test reads Ann's screen to learn who
        // it is; 3 - infected gives the other phone, 1 becomes 2 and 2 becomes 1.
        int infected = s.Screen(1).Contains("text InfectedText8: You are infected!") ? 1 : 2;
        int healthy = 3 - infected;
        Assert.DoesNotContain("text InfectedText8: You are infected!", s.Screen(healthy));
        // The healthy player sees the infected player's name tag coloured red.
        Assert.Contains("textmesh TaxiCar(Clone)/Name: " + (infected == 1 ? "Ann" : "Bob") + " (red)", s.Screen(healthy));
        // A hit from the healthy player does not end the game; a hit from the infected player
        // does, and both phones then show the results with game over.
        s.Run("@" + healthy + " hit car", "wait 0.2");
        Assert.DoesNotContain(s.Screen(healthy), l => l.StartsWith("text GameOver"));
        s.Run("@" + infected + " hit car", "wait 0.5");
        foreach (int d in new[] { 1, 2 })
        {
            Assert.Contains("canvas InfectedResults", s.Screen(d));
            Assert.Contains("text GameOver: game over", s.Screen(d));
        }
    }

    [Fact]
    public void TheSurvivorsWinWhenTheTimerEndsAndLeavingFreesTheZone()
    {
        var s = Joined().Run("@1 enter InfectedZone", "@2 enter InfectedZone", "wait 0.1", "@1 tap EnterInfected UpEnterGame", "wait 0.2",
            "@2 tap EnterInfected UpEnterGame", "wait 0.2", "@1 tap StartInfected UpStartGame", "wait 4");
        int healthy = s.Screen(1).Contains("text InfectedText8: You are infected!") ? 2 : 1;
        Assert.DoesNotContain("canvas InfectedResults", s.Screen(healthy));
        // After 4 + 297 s with no infection, the timer has run out and the healthy player is
        // listed as the first survivor.
        s.Run("wait 297");
        var screen = s.Screen(healthy);
        Assert.Contains("canvas InfectedResults", screen);
        Assert.Contains("text Survivor0: " + (healthy == 1 ? "Ann" : "Bob"), screen);

        // A second session has Ann leave from the menu before the game starts; she is then out of
        // the game, and entering again makes her the host.
        var left = Joined().Run("@1 enter InfectedZone", "@2 enter InfectedZone", "wait 0.1", "@1 tap EnterInfected UpEnterGame", "wait 0.2",
            "@2 tap EnterInfected UpEnterGame", "wait 0.2", "@1 tap MenuButton upMenu");
        Assert.Contains("image LeaveInfected", left.Screen(1));
        left.Run("@1 tap LeaveInfected upLeaveInfected", "wait 0.2");
        Assert.False(left.OnMyCar<InfectedPlayer>(1).isInGame);
        left.Run("@1 tap EnterInfected UpEnterGame", "wait 0.2");
        Assert.True(left.OnMyCar<InfectedPlayer>(1).isHost);
    }
}
