/*
 * Drives two or more simulated phones through the multiplayer menus. It covers hosting with its
 * name and mode checks, finding and joining online and local games, handing over the host role,
 * ads while online, and local broadcast discovery. Commands prefixed with @n go to phone n, and
 * Screen(n) reads that phone's screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class LobbyTests
{
    /// <summary>Two phones of saved players at their choose menus.</summary>
    internal static Session TwoPhones(int devices = 2)
    {
        // Every device shares the saved player with 1000 money and taps start. Phone 2 then saves
        // the name Bob in settings, so the two players differ.
        var s = new Session(devices, null, Session.Player(1000));
        for (int d = 1; d <= devices; d++) s.Run("@" + d + " tap uistart upStartGame");
        s.Run("@2 tap uisettings upSettingsButton", "@2 type inputfieldsettings Bob", "@2 tap oksettings upOkButton");
        return s;
    }

    internal static Session Hosting(string mode, int devices = 2)
    {
        // mode names both the mode button and its handler, either onlineMultiplayer or
        // localMultiplayer. The server is named Arena, and the one second wait lets phone 1 reach
        // the Game scene.
        return TwoPhones(devices).Run("@1 tap uimultiplayer upMultiplayer", "wait 0.1", "@1 tap uistartserver upStartServer", "@1 type sinputfield Arena",
            "@1 tap " + mode + " " + mode, "@1 tap sstartserver startServerUp", "wait 1");
    }

    [Fact]
    public void HostingChecksTheNameAndModeThenStartsAnOnlineOrLocalGame()
    {
        // Starting with no name, and then with no mode, each leaves a log message instead of
        // starting a game.
        var s = TwoPhones().Run("@1 tap uimultiplayer upMultiplayer", "@1 tap uistartserver upStartServer", "@1 tap sstartserver startServerUp");
        Assert.Contains("text smessage: Log: Please Enter Server Name!", s.Screen());
        s.Run("@1 type sinputfield Arena", "@1 tap sstartserver startServerUp");
        Assert.Contains("text smessage: Log: Please select multiplayer mode!", s.Screen());
        // sright steps the host's car to VW Polo, which is the car it drives once the game starts.
        s.Run("@1 tap sright rightUp");
        Assert.Contains("text scarname: VW Polo", s.Screen());
        s.Run("@1 tap onlineMultiplayer onlineMultiplayer");
        Assert.Contains("text smessage: Over the Internet!", s.Screen());
        s.Run("@1 tap sstartserver startServerUp", "wait 1");
        Assert.Equal("scene Game", s.Screen()[0]);
        Assert.StartsWith("car VWPolo(Clone) (mine)", s.MyCar());
        s.Run("@2 tap uimultiplayer upMultiplayer", "wait 0.1");
        var screen = s.Screen(2);
        Assert.Contains("text NameofServer: Arena", screen);
        // Phone 2 lists the online game with one of five players.
        Assert.Contains("text PlayerOnServer: 1/5", screen);
        Assert.Empty(s.Exceptions());

        // Phone 2 finds the local host after a two second wait and can join through the local
        // list.
        var local = Hosting("localMultiplayer").Run("@2 tap uimultiplayer upMultiplayer", "wait 2", "@2 tap localbtn clickLocalServers");
        Assert.Equal("scene Game", local.Screen()[0]);
        Assert.Contains("text ServerName: Arena", local.Screen(2));
    }

    [Fact]
    public void AnotherPhoneFindsAndJoinsTheOnlineGame()
    {
        var s = Hosting("onlineMultiplayer").Run("@2 tap uimultiplayer upMultiplayer", "@2 tap localbtn clickLocalServers", "@2 tap uisingleplayer upSinglePlayer",
            "@2 tap uimultiplayer upMultiplayer", "@2 tap uijoingame joinGameUp");
        Assert.Contains("text logmessage: Log: Please Select a game to join!", s.Screen(2));
        // Searching for zzz finds nothing, while the lower-case query are still matches Arena.
        s.Run("@2 type textlist zzz", "@2 tap searchlist searchUp", "wait 0.1");
        Assert.Contains("text NameofServer: No Game Online", s.Screen(2));
        s.Run("@2 type textlist are", "@2 tap searchlist searchUp", "wait 0.1");
        Assert.Contains("text NameofServer: Arena", s.Screen(2));
        s.Run("@2 tap refreshlist refreshUp", "wait 0.1", "@2 tap Server(Clone) up");
        Assert.Contains("text gamenameserver: Arena", s.Screen(2));
        s.Run("@2 tap uijoingame joinGameUp");
        Assert.Contains("canvas LoadingScreen", s.Screen(2));
        s.Run("wait 1");
        // After joining, both phones show two cars, exactly one of them their own.
        foreach (int d in new[] { 1, 2 })
        {
            var cars = s.Screen(d).Where(l => l.StartsWith("car ")).ToList();
            Assert.Equal(2, cars.Count);
            Assert.Single(cars, l => l.Contains("(mine)"));
        }
        Assert.Equal("scene Game", s.Screen(2)[0]);
    }

    [Fact]
    public void AnotherPhoneJoinsALocalGameByItsBroadcastName()
    {
        var s = Hosting("localMultiplayer").Run("@2 tap uimultiplayer upMultiplayer", "wait 2", "@2 tap localbtn clickLocalServers", "@2 tap uijoingame joinGameUp");
        // Joining before picking a local server only logs a message. Refresh lists Arena, and
        // selecting it shows the name that the join button uses.
        Assert.Contains("text logmessage: Log: Please Select a game to join!", s.Screen(2));
        s.Run("@2 tap localrefresh upRefresh", "wait 0.1");
        Assert.Contains("text ServerName: Arena", s.Screen(2));
        s.Run("@2 tap LocalServer(Clone) upLocalServer");
        Assert.Contains("text displaylocalname: Arena", s.Screen(2));
        s.Run("@2 tap uijoingame joinGameUp", "wait 1");
        Assert.Equal("scene Game", s.Screen(2)[0]);
        Assert.Equal(2, s.Screen(1).Count(l => l.StartsWith("car ")));
        Assert.Equal(2, s.Screen(2).Count(l => l.StartsWith("car ")));
    }

    /// <summary>
    /// Phone 1 hosts a local game and phone 2 joins it through the local list.
    /// </summary>
    static Session JoinedLocal()
    {
        return Hosting("localMultiplayer").Run("@2 tap uimultiplayer upMultiplayer", "wait 2", "@2 tap localbtn clickLocalServers", "wait 0.1",
            "@2 tap LocalServer(Clone) upLocalServer", "@2 tap uijoingame joinGameUp", "wait 1");
    }

    [Fact]
    public void KeyMOrTheHostLeavingMakesTheJoinedPhoneTheNewHost()
    {
        var s = JoinedLocal();
        // Device.Current is set to phone 2 before each read of NetworkServer.active, so the check
        // concerns that phone. Before key M it is not a server; afterwards it is, and phone 1's
        // horn is heard there.
        Device.Current = s.Game.Phone(2);
        Assert.False(NetworkServer.active);
        s.Run("@2 key M down", "wait 0.1");
        Device.Current = s.Game.Phone(2);
        Assert.True(NetworkServer.active);
        s.Run("@1 tap Horn carHorn", "wait 0.1");
        Assert.Contains("sound horn", s.Screen(2));

        // When the host exits to its menu, phone 2 stays in the Game scene with only its own car,
        // becomes the server, and its horn still plays.
        var left = JoinedLocal().Run("@1 tap MenuButton upMenu", "@1 tap ExitToMenu upExitToMenu", "wait 1");
        Assert.Equal("scene Menu", left.Screen(1)[0]);
        var screen = left.Screen(2);
        Assert.Equal("scene Game", screen[0]);
        Assert.Contains("(mine)", Assert.Single(screen, l => l.StartsWith("car ")));
        Device.Current = left.Game.Phone(2);
        Assert.True(NetworkServer.active);
        left.Run("@2 tap Horn carHorn", "wait 0.1");
        Assert.Contains("sound horn", left.Screen(2));
        Assert.Empty(left.Exceptions());
    }

    [Fact]
    public void OnlineTheBannerShowsAndNoInterstitial()
    {
        // Online, a banner shows after 10.5 s. Three garage entries, which offline would bring an
        // interstitial, add none to phone 1's ad list.
        var s = Hosting("onlineMultiplayer").Run("wait 10.5");
        Assert.Contains("ad banner", s.Screen());
        s.Run("enter garage1Door", "wait 0.1");
        for (int i = 0; i < 3; i++) s.Run("tap Garage enterGarage", "tap uiExitChangeCar exitChangeCarMenu", "wait 0.04");
        Assert.DoesNotContain("ad interstitial", s.Screen());
        Assert.Equal(0, s.Game.Phone(1).ads.Count(a => a == "interstitial"));
    }

    [Fact]
    public void LocalDiscoveryKeepsFourteenHostsOnceEach()
    {
        var s = TwoPhones();
        Device.Current = s.Game.Phone(1);
        ClientLocalServers found = GameObject.Find("Broadcaster").GetComponent<ClientLocalServers>();
        // findLocalPlayers runs before any broadcast arrives. Then sixteen hosts each broadcast
        // twice.
        found.findLocalPlayers();
        for (int i = 0; i < 16; i++)
        {
            found.OnReceivedBroadcast("phone" + i, "Host" + i);
            found.OnReceivedBroadcast("phone" + i, "Host" + i);
        }
        // Only 14 hosts are kept, each once and in arrival order, so Host13 is the last name and
        // Host14 and Host15 are dropped.
        Assert.Equal(14, found.counter);
        Assert.Equal(14, found.addreses.Distinct().Count());
        Assert.Equal("Host13", found.names[13]);
    }
}
