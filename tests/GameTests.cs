/*
 * Starts sessions in the Game scene and checks the first load, the in-game menu and offline
 * interstitial ads. SinglePlayer is the shared entry point for the other test classes. It opens
 * the choose menu, taps right rightSteps times to pick a car, starts single player and waits half
 * a second for the load. With zero steps the car is the TaxiCar.
 */
using System.Linq;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Twelve positions a freshly loaded car may appear at, written as they appear in the car
    /// screen line.
    /// </summary>
    static readonly string[] SpawnPoints =
    {
        "1440.4 220.0 1255.0", "176.0 200.2 399.0", "1688.4 200.2 535.9", "1918.0 211.8 214.3", "1901.4 205.0 1788.8", "1227.0 200.3 927.0",
        "524.8 296.5 1245.0", "174.0 200.3 63.5", "120.5 202.4 1917.0", "693.2 204.8 81.3", "870.9 200.2 275.0", "1056.0 200.2 715.8"
    };

    /// <summary>A saved player in the Game scene, driving the chosen car.</summary>
    internal static Session SinglePlayer(int rightSteps = 0, params (string, object)[] saved)
    {
        // An empty saved list falls back to the default player.
        var s = new Session(saved: saved.Length > 0 ? saved : Session.Player()).Run("tap uistart upStartGame");
        for (int i = 0; i < rightSteps; i++) s.Run("tap uichooseright upRightChange");
        return s.Run("tap uistartgame upStartSinglePlayer", "wait 0.5");
    }

    [Fact]
    public void SinglePlayerLoadsTheGameWithTheChosenCarAtASpawnPoint()
    {
        var s = new Session(saved: Session.Player()).Run("tap uistart upStartGame", "tap uichooseright upRightChange", "tap uistartgame upStartSinglePlayer");
        Assert.Contains("canvas LoadingScreen", s.Screen());
        s.Run("wait 0.5");
        var screen = s.Screen();
        Assert.Equal("scene Game", screen[0]);
        Assert.Contains("text InGameMoney: $ 867725562", screen);
        // Exactly one car line exists, and its position must match one SpawnPoints entry.
        string car = Assert.Single(screen, l => l.StartsWith("car "));
        Assert.StartsWith("car VWPolo(Clone) (mine) at ", car);
        Assert.Contains(SpawnPoints, p => car.Contains(" at " + p + " "));
        Assert.Empty(s.Exceptions());
    }

    [Fact]
    public void TheInGameMenuResumesAndExitsToTheChooseMenuSavingFuelAndMoney()
    {
        var s = SinglePlayer().Run("tap EngineStartStop turnOnOffCar", "wait 10", "tap MenuButton upMenu");
        var screen = s.Screen();
        Assert.Contains("canvas GameMenu", screen);
        Assert.Contains("image ExitToMenu", screen);
        Assert.DoesNotContain("image LeaveRace", screen);
        s.Run("tap Resume upResume");
        Assert.DoesNotContain("canvas GameMenu", s.Screen());

        s.Run("tap MenuButton upMenu", "tap ExitToMenu upExitToMenu", "wait 0.5");
        screen = s.Screen();
        Assert.Equal("scene Menu", screen[0]);
        Assert.Contains("canvas ChooseMenu", screen);
        Assert.DoesNotContain("canvas StartGame", screen);
        // Ten seconds of engine time burn 186 fuel down to about 185. Exiting to the menu saves
        // it, with money now 867725568.
        float fuel = (float)s.Saved("fuel");
        Assert.InRange(fuel, 184.9f, 185.1f);
        Assert.Equal(867725568, s.Saved("moneyData"));
    }

    [Fact]
    public void EveryThirdGarageEntryShowsAnInterstitialOffline()
    {
        var s = SinglePlayer().Run("enter garage1Door", "wait 0.1");
        // The first two garage entries are closed by the exit tap and show no ad.
        for (int i = 0; i < 2; i++) s.Run("tap Garage enterGarage", "tap uiExitChangeCar exitChangeCarMenu", "wait 0.1");
        Assert.DoesNotContain("ad interstitial", s.Screen());
        // The third entry shows an interstitial 0.03 s later that is gone after another 0.1 s.
        // Offline, no banner appears either.
        s.Run("tap Garage enterGarage", "wait 0.03");
        Assert.Contains("ad interstitial", s.Screen());
        s.Run("wait 0.1");
        Assert.DoesNotContain("ad interstitial", s.Screen());
        Assert.DoesNotContain("ad banner", s.Screen());

        // Six more rounds of three entries, each ending on an interstitial. The first exit tap of
        // a round closes the garage that the previous ad entry left open.
        for (int shown = 2; shown <= 7; shown++)
        {
            s.Run("tap uiExitChangeCar exitChangeCarMenu");
            for (int i = 0; i < 2; i++) s.Run("tap Garage enterGarage", "tap uiExitChangeCar exitChangeCarMenu", "wait 0.1");
            s.Run("tap Garage enterGarage", "wait 0.03");
            Assert.Contains("ad interstitial", s.Screen());
            s.Run("wait 0.1");
        }
    }
}
