/*
 * Covers the menu scene: the first-run name prompt and later direct start, the car shop and its
 * money check, the settings screen, the game mode menu and quitting. A fresh Session has no saved
 * data, and Session.Player() supplies an existing player. A Session built from another's Data
 * continues with what that session saved.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstRunCreatesThePlayerAndALaterStartGoesStraightToTheChooseMenu()
    {
        // With no saved data, start opens the first-time canvas. Entering a name goes to the
        // choose menu with the starting money 867725562 and saves the name.
        var s = new Session().Run("tap uistart upStartGame");
        Assert.Contains("canvas FirstTime", s.Screen());
        s.Run("type inputfieldfirstime Bob", "tap next upNextButton");
        var screen = s.Screen();
        Assert.DoesNotContain("canvas FirstTime", screen);
        Assert.Contains("canvas ChooseMenu", screen);
        Assert.Contains("text uiuser: Bob", screen);
        Assert.Contains("text money: $ 867725562", screen);
        Assert.Equal("Bob", s.Saved("user"));

        // A new session over the first one's Data skips both the start canvas and the first-time
        // prompt.
        var later = new Session(data: s.Data).Run("tap uistart upStartGame");
        screen = later.Screen();
        Assert.Contains("canvas ChooseMenu", screen);
        Assert.DoesNotContain("canvas StartGame", screen);
        Assert.DoesNotContain("canvas FirstTime", screen);
    }

    [Fact]
    public void TheShopStepsThroughTheCarsAndBuysOneTheMoneyCovers()
    {
        var s = new Session(saved: Session.Player()).Run("tap uistart upStartGame", "tap uichooseright upRightChange");
        var screen = s.Screen();
        // One right step from the first car shows the VW POLO, already unlocked.
        Assert.Contains("text uicarname: VW POLO", screen);
        Assert.DoesNotContain("image locked", screen);

        s.Run("tap uichooseright upRightChange");
        screen = s.Screen();
        // The second step shows the locked Audi priced 12200. Buying subtracts the price,
        // 867725562 - 12200 = 867713362, and saves audia42010 as 1.
        Assert.Contains("text uicarname: AUDI A4 2010", screen);
        Assert.Contains("image selectcar sprite=audi2010png", screen);
        Assert.Contains("text moneycost: $ 12200", screen);
        Assert.Contains("image locked", screen);

        s.Run("tap buy upBuyCar");
        screen = s.Screen();
        Assert.DoesNotContain("image locked", screen);
        Assert.Contains("text money: $ 867713362", screen);
        Assert.Equal(867713362, s.Saved("moneyData"));
        Assert.Equal(1, s.Saved("audia42010"));

        // Twenty taps each way end on F1 CAR to the right and TAXI to the left.
        for (int i = 0; i < 20; i++) s.Run("tap uichooseright upRightChange");
        Assert.Contains("text uicarname: F1 CAR", s.Screen());
        for (int i = 0; i < 20; i++) s.Run("tap uichooseleft upLeftChange");
        Assert.Contains("text uicarname: TAXI", s.Screen());
    }

    [Fact]
    public void BuyingWithTooLittleSavedMoneyIsRefused()
    {
        // 12199 is one short of the Audi's 12200, so the purchase is refused, the car stays locked
        // and nothing is saved for it.
        var s = new Session(saved: Session.Player(money: 12199))
            .Run("tap uistart upStartGame", "tap uichooseright upRightChange", "tap uichooseright upRightChange", "tap buy upBuyCar");
        var screen = s.Screen();
        Assert.Contains("text logmessage: Log: You don't have enough money!", screen);
        Assert.Contains("image locked", screen);
        Assert.Equal(12199, s.Saved("moneyData"));
        Assert.Null(s.Saved("audia42010"));
    }

    [Fact]
    public void SettingsShowAndSaveTheNameVolumeAndControl()
    {
        var s = new Session(saved: Session.Player()).Run("tap uistart upStartGame", "tap uisettings upSettingsButton");
        var screen = s.Screen();
        Assert.Contains("canvas Settings", screen);
        Assert.Contains("input inputfieldsettings: Ann", screen);
        Assert.Contains("text volumetext: 100", screen);

        // The slider's 0.456 is saved as given, and on the next visit the label shows it rounded
        // to 46.
        s.Run("type inputfieldsettings Carl", "slide volumeslider 0.456", "tap oksettings upOkButton");
        Assert.Contains("text uiuser: Carl", s.Screen());
        Assert.Equal("Carl", s.Saved("user"));
        Assert.Equal(0.456f, s.Saved("volume"));

        s.Run("tap steeringwheel upSteeringWheel", "tap uisettings upSettingsButton");
        screen = s.Screen();
        // Control is saved as 2 for the wheel, 3 for tilt and 1 for buttons. The chosen option's
        // image appears without black, and a deselected one with it.
        Assert.Equal(2, s.Saved("control"));
        Assert.Contains("image steeringwheel", screen);
        Assert.Contains("image butonnsteering black", screen);
        Assert.Contains("text volumetext: 46", screen);
        s.Run("tap tiltsteering upTiltDevice");
        Assert.Equal(3, s.Saved("control"));
        Assert.Contains("image tiltsteering", s.Screen());
        s.Run("tap butonnsteering upButtonSteering");
        Assert.Equal(1, s.Saved("control"));
        Assert.Contains("image steeringwheel black", s.Screen());
    }

    [Fact]
    public void TheGameModeMenuOpensAndGoesBack()
    {
        var s = new Session(saved: Session.Player()).Run("tap uistart upStartGame", "tap GameMode upGameModeButton");
        var screen = s.Screen();
        Assert.Contains("canvas GameModeMenu", screen);
        Assert.Contains("image GameModeBack", screen);
        Assert.DoesNotContain("canvas ChooseMenu", screen);
        // Back returns from the game mode menu to the choose menu without throwing.
        s.Run("tap GameModeBack upBackButton");
        screen = s.Screen();
        Assert.Contains("canvas ChooseMenu", screen);
        Assert.DoesNotContain("canvas GameModeMenu", screen);
        Assert.Empty(s.Exceptions());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // Quit both ends the game and stops phone 1.
        var s = new Session(saved: Session.Player()).Run("tap uistart upStartGame", "tap uiquit upQuitGame");
        Assert.True(s.Game.Ended);
        Assert.True(s.Game.Phone(1).stopped);
    }
}
