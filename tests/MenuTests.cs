/*
 * Drives the menu scenes with the same commands a player types, then checks scene changes, the
 * reset of race state, the settings icons, bike locks, money and circuit records. Each test opens
 * a scene with Open, sends commands through Play and reads the scene's controller from Screen.
 * Saved values are checked by rereading prefsFile with PlayerPrefs.UseFile, which clears memory
 * first, so it proves that Save ran.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TitleStartOpensMainMenu()
    {
        Open("Inicio");
        Play("tap pulsoStart");
        Assert.Equal("MenuPrincipal", Scene);
    }

    [Fact]
    public void MainMenuResetsRaceStateAndOpensItsScreens()
    {
        // Opening the menu is expected to clear the race flags and set bike 0, circuit 1,
        // checkpoint 0 and position 1, whatever the previous race left.
        GlobalVars.FINISH = GlobalVars.GAME_OVER = GlobalVars.checkPointActivated = true;
        GlobalVars.playerBike = 4;
        GlobalVars.gameCircuit = 3;
        GlobalVars.lastCheckPoint = 2;
        GlobalVars.playerPosition = 3;
        Open("MenuPrincipal");
        Assert.False(GlobalVars.FINISH || GlobalVars.GAME_OVER || GlobalVars.checkPointActivated);
        Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { GlobalVars.playerBike, GlobalVars.gameCircuit, GlobalVars.lastCheckPoint, GlobalVars.playerPosition });

        Play("tap pulsoNewGame");
        Assert.Equal("SelectBike", Scene);
        // Each button is tried from a freshly opened menu, because every successful tap leaves the
        // menu scene.
        Open("MenuPrincipal");
        Play("tap pulsoSettings");
        Assert.Equal("Settings", Scene);
        Open("MenuPrincipal");
        Play("tap pulsoControls");
        Assert.Equal("Controls", Scene);
        Open("MenuPrincipal");
        Play("key escape");
        Assert.Equal("Inicio", Scene);
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationIcons()
    {
        Open("Settings");
        SettingsController settings = Screen<SettingsController>();
        // Sprites are blank objects named after the controller's fields, so the sprite's name
        // tells which icon is shown.
        Assert.Equal("spSoundOn", settings.imgSound.sprite.name);
        Play("tap pulsoSound");
        Assert.False(GlobalVars.tieneSonido);
        Assert.Equal("spSoundOff", settings.imgSound.sprite.name);
        Play("tap pulsoVibration");
        Assert.False(GlobalVars.tieneVibracion);
        Assert.Equal("spVibrationOff", settings.imgVibration.sprite.name);
        // Tapping each toggle a second time turns it back on.
        Play("tap pulsoSound", "tap pulsoVibration");
        Assert.Equal("spSoundOn", settings.imgSound.sprite.name);
        Assert.Equal("spVibrationOn", settings.imgVibration.sprite.name);

        Play("tap pulsoBack");
        Assert.Equal("MenuPrincipal", Scene);
        Open("Settings");
        Play("key escape");
        Assert.Equal("MenuPrincipal", Scene);
    }

    [Fact]
    public void ControlsReturnToMenu()
    {
        Open("Controls");
        Play("tap pulsoBack");
        Assert.Equal("MenuPrincipal", Scene);
        Open("Controls");
        Play("key escape");
        Assert.Equal("MenuPrincipal", Scene);
    }

    [Fact]
    public void BikeSelectBrowsesLocksAndKeepsTheBike()
    {
        // Setting Bike_3_Lock to 1 unlocks the third bike before the screen opens, while the
        // second bike stays locked.
        PlayerPrefs.SetInt("Bike_3_Lock", 1);
        Open("SelectBike");
        SelectBikeController bikes = Screen<SelectBikeController>();
        // Left from the first bike wraps round to the sixth, which is locked, so the lock shows
        // and OK is hidden.
        Play("tap pulsoFlechaIzquierda");
        Assert.Equal("spBike6", bikes.imgBici.sprite.name);
        Assert.True(bikes.goBikeLock.activeSelf);
        Assert.False(bikes.goBtnOk.activeSelf);
        Play("tap pulsoFlechaDerecha");
        Assert.Equal("spBike1", bikes.imgBici.sprite.name);
        Assert.False(bikes.goBikeLock.activeSelf);

        // Here escape only closes the unlock dialog, and the scene stays the same.
        Play("tap pulsoFlechaDerecha", "tap pulsoUnlockBike", "key escape");
        Assert.False(bikes.goUnlockBike.activeSelf);
        Assert.Equal("SelectBike", Scene);

        Play("tap pulsoFlechaDerecha");
        Assert.Equal("spBike3", bikes.imgBici.sprite.name);
        Assert.True(bikes.goBtnOk.activeSelf);
        Play("tap pulsoOk");
        // The third bike is stored as index 2.
        Assert.Equal(2, GlobalVars.playerBike);
        Assert.Equal("SelectCircuit", Scene);

        Open("SelectBike");
        Play("key escape");
        Assert.Equal("MenuPrincipal", Scene);
    }

    [Fact]
    public void UnlockingCostsThousandOrOffersMoney()
    {
        // 1200 minus the 1000 price leaves 200, and rereading the file shows that both Money and
        // Bike_2_Lock were saved.
        PlayerPrefs.SetInt("Money", 1200);
        Open("SelectBike");
        SelectBikeController bikes = Screen<SelectBikeController>();
        Play("tap pulsoFlechaDerecha", "tap pulsoUnlockBike", "tap pulsoYesUnlock");
        Assert.Equal("200$", bikes.txtMoney.text);
        Assert.False(bikes.goUnlockBike.activeSelf);
        Assert.False(bikes.goBikeLock.activeSelf);
        Assert.True(bikes.goBtnOk.activeSelf);
        PlayerPrefs.UseFile(prefsFile);
        Assert.Equal(200, PlayerPrefs.GetInt("Money", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Bike_2_Lock", 0));

        // The third bike is locked in this test, and 200 is below the 1000 price. Offline, only
        // the not-enough-money message appears.
        Play("tap pulsoFlechaDerecha", "tap pulsoUnlockBike", "tap pulsoYesUnlock");
        Assert.True(bikes.goNotEnoughMoney.activeSelf);
        Assert.False(bikes.goVideoReward.activeSelf);
        Play("tap pulsoOkNoMoney");
        Assert.False(bikes.goNotEnoughMoney.activeSelf);

        // Online, the video offer appears instead, and the money stays at 200 until a video is
        // watched.
        Play("net on", "tap pulsoUnlockBike", "tap pulsoYesUnlock");
        Assert.True(bikes.goVideoReward.activeSelf);
        Assert.Equal(200, PlayerPrefs.GetInt("Money", 0));
        Play("tap pulsoCancelVideo", "tap pulsoUnlockBike", "tap pulsoNoUnlock");
        Assert.False(bikes.goVideoReward.activeSelf);
        Assert.False(bikes.goUnlockBike.activeSelf);
        // Left returns to bike 2, which is now unlocked.
        Play("tap pulsoFlechaIzquierda");
        Assert.Equal("spBike2", bikes.imgBici.sprite.name);
    }

    [Fact]
    public void RewardedVideoPaysOnceOnlyOnline()
    {
        Open("SelectBike");
        SelectBikeController bikes = Screen<SelectBikeController>();
        // Offline, the video pays nothing.
        Play("tap pulsoVerVideo");
        Assert.Equal(0, PlayerPrefs.GetInt("Money", 0));

        Play("net on", "tap pulsoVerVideo");
        Assert.Equal(150, PlayerPrefs.GetInt("Money", 0));
        Assert.Equal("150 $", bikes.txtMoney.text);
        // Calling doReward a second time for the same video adds nothing, so the money stays at
        // 150.
        bikes.doReward();
        Assert.Equal(150, PlayerPrefs.GetInt("Money", 0));

        AdMobVideoRewardScript ad = GameObject.Find("AdMobVideoReward").GetComponent<AdMobVideoRewardScript>();
        // A newly loaded video is used up by watching it and pays another 150, so 300 is saved.
        ad.LoadVideo();
        Play("tap pulsoVerVideo");
        Assert.False(ad.isVideoLoaded());
        Assert.Equal(300, PlayerPrefs.GetInt("Money", 0));
        PlayerPrefs.UseFile(prefsFile);
        Assert.Equal(300, PlayerPrefs.GetInt("Money", 0));
    }

    [Fact]
    public void CircuitSelectShowsRecordsAndLoadsCircuit()
    {
        PlayerPrefs.SetString("C2_BestTime", "01:05");
        PlayerPrefs.SetString("C2_BestPosition", "1");
        Open("SelectCircuit");
        SelectCircuitController circuits = Screen<SelectCircuitController>();
        // Circuit 1 has no record and shows placeholders, while circuit 2 shows the stored ones.
        Assert.Equal("--:--", circuits.txtBestTime1.text);
        Assert.Equal("-", circuits.txtPosition1.text);
        Assert.Equal("01:05", circuits.txtBestTime2.text);
        Assert.Equal("1", circuits.txtPosition2.text);

        // The wheel angle is read after one frame and compared after the escape frame, so the
        // wheel must turn while loading is shown.
        Engine.Frame();
        float angle = circuits.goRuedaLoading.transform.rotation.eulerAngles.z;
        circuits.pulsoCircuito(3);
        Assert.True(circuits.goLoading.activeSelf);
        // Back and escape after pulsoCircuito(3) are expected to have no effect: the circuit still
        // loads, and gameCircuit is 3.
        circuits.pulsoBack();
        Play("key escape");
        Assert.NotEqual(angle, circuits.goRuedaLoading.transform.rotation.eulerAngles.z);
        Assert.Equal("Circuito_3", Scene);
        Assert.Equal(3, GlobalVars.gameCircuit);
    }
}
