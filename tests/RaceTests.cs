/*
 * Runs races on the built circuit scenes through typed commands: wait advances time, tap presses
 * buttons, speed sets the player's speed and cross fires a trigger on a rider. The checks cover
 * the countdown, the clock under pause, camera cycling, rider animation, checkpoints, finish
 * prizes and records, wrong way and restart. Race sets the circuit number before opening the
 * scene, and RiderOf reads the rider as the bike's first child, where BuildCircuit puts it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RaceTests : GameTest
{
    /// <summary>
    /// Opens the circuit as circuit select does; the countdown ends about 5 s after the start.
    /// </summary>
    static CircuitController Race(int circuit)
    {
        GlobalVars.gameCircuit = circuit;
        Open("Circuito_" + circuit);
        return Screen<CircuitController>();
    }

    static Animator RiderOf(GameObject bike)
    {
        return bike.transform.GetChild(0).GetComponent<Animator>();
    }

    [Fact]
    public void RaceStartsAfterTheCountdown()
    {
        GlobalVars.playerBike = 3;
        CircuitController race = Race(1);
        // Bike 3 is the fourth of the six bodies, and only its body is shown.
        Assert.True(race.bikeBodys[3].activeSelf);
        Assert.False(race.bikeBodys[0].activeSelf);
        // The child path is rider, wheel2, wheel2Mesh. Its third material, the spokes slot, is
        // expected to be bike 3's radius material.
        Renderer wheel = race.ciclistaPlayer.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Renderer>();
        Assert.Same(race.bikeRadiusMaterialList[3], wheel.materials[2]);
        Assert.Equal("aplausosInicio", race.musicaFondo.clip.name);
        Assert.True(race.musicaFondo.isPlaying);

        // At 1.5 s no light is lit yet. Lights 1 to 3 then show, one per further second, while the
        // buttons and the computer bikes stay off.
        Play("wait 1.5");
        Assert.False(race.imgSemaforo.enabled);
        foreach (string light in new[] { "spSemaforo1", "spSemaforo2", "spSemaforo3" })
        {
            Play("wait 1");
            Assert.True(race.imgSemaforo.enabled);
            Assert.Equal(light, race.imgSemaforo.sprite.name);
            Assert.False(race.canvasAcelerador.GetComponent<AxisTouchButton>().enabled);
            Assert.False(race.IA_Control_1.GetComponent<CarAIControl>().enabled);
        }
        // By about 5.5 s the countdown is over: the lights are off, the controls and computer
        // bikes are on, and the music has switched to raceMusic.
        Play("wait 1");
        Assert.False(race.imgSemaforo.enabled);
        Assert.True(race.canvasDerecha.GetComponent<AxisTouchButton>().enabled);
        Assert.True(race.IA_Control_2.GetComponent<CarAIControl>().enabled);
        Assert.True(RiderOf(race.IA_Control_1).enabled);
        Assert.Equal("raceMusic", race.musicaFondo.clip.name);

        // With sound off, neither music source plays, even after the start.
        GlobalVars.tieneSonido = false;
        race = Race(1);
        Play("wait 6");
        Assert.True(race.canvasAcelerador.GetComponent<AxisTouchButton>().enabled);
        Assert.False(race.musicaFondo.isPlaying || race.musicaSemaforo.isPlaying);
    }

    [Fact]
    public void ClockStopsWhilePaused()
    {
        CircuitController race = Race(1);
        // 70.5 s minus the countdown of about 5 s leaves roughly 65.5 s of racing, shown as 01:05.
        Play("wait 70.5");
        Assert.Equal("01:05", race.txtTime.text);
        // Pausing sets timeScale to 0, so ten seconds of frames leave the clock at 01:05.
        Play("tap pulsoPause", "wait 10");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(race.musicaFondo.isPlaying);
        Assert.Equal("01:05", race.txtTime.text);
        // One more second after resuming gives about 66.5 s, shown as 01:06.
        Play("tap pulsoResume", "wait 1");
        Assert.Equal("01:06", race.txtTime.text);
        Assert.True(race.musicaFondo.isPlaying);
        // Escape while paused is expected to close the pause panel and resume, so the clock
        // reaches 01:07.
        Play("tap pulsoPause", "key escape", "wait 1");
        Assert.False(race.Paused.activeSelf);
        Assert.Equal("01:07", race.txtTime.text);
    }

    [Fact]
    public void CameraButtonCyclesCameras()
    {
        CircuitController race = Race(1);
        Play("tap pulsoCamera");
        // Starting from camera 0, one tap moves to camera 1, and two more wrap back to camera 0.
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(race.cameras, c => c.activeSelf));
        Play("tap pulsoCamera", "tap pulsoCamera");
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(race.cameras, c => c.activeSelf));
    }

    [Fact]
    public void RiderPedalsAtSpeedAndLeansWhenSteering()
    {
        CircuitController race = Race(1);
        Animator rider = RiderOf(race.ciclistaPlayer);
        // Before the start, pedalling alone does not animate the rider, but speed does: 1 turns
        // the animation on and 0.5 turns it off. After the countdown, pedalling animates the
        // rider.
        race.pulsoPedalear(true);
        Assert.False(rider.enabled);
        Play("speed 1");
        Assert.True(rider.enabled);
        Play("speed 0.5");
        Assert.False(rider.enabled);
        Play("wait 6");
        race.pulsoPedalear(true);
        Assert.True(rider.enabled);

        // Animator controller 1 is the left lean, 0 is straight and 2 is the right lean.
        Play("tap pulsoGiroIzquierda true");
        Assert.Same(race.bikeAnimatorsControlerList[1], rider.runtimeAnimatorController);
        Play("tap pulsoGiroIzquierda false");
        Assert.Same(race.bikeAnimatorsControlerList[0], rider.runtimeAnimatorController);
        Play("tap pulsoGiroDerecha true");
        Assert.Same(race.bikeAnimatorsControlerList[2], rider.runtimeAnimatorController);
    }

    [Fact]
    public void CheckPointShowsTheNext()
    {
        CircuitController race = Race(1);
        // Only checkpoint 0 is active, so its trigger is the one crossed. Its marker hides, and
        // checkpoint 1 becomes the only one shown.
        Play("cross CheckPoint");
        Assert.False(race.checkPointList[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(race.checkPointList[0].activeSelf);
        Assert.True(race.checkPointList[1].activeSelf);
        Assert.False(race.checkPointList[2].activeSelf);
    }

    [Fact]
    public void FinishPaysPrizeAndSavesRecords()
    {
        PlayerPrefs.SetInt("Money", 100);
        CircuitController race = Race(2);
        // The first computer bike finishes at 70.5 s, and only its AI and tracker stop.
        Play("wait 70.5", "cross Finish IA_Control_1");
        Assert.False(race.IA_Control_1.GetComponent<CarAIControl>().enabled);
        Assert.False(race.IA_Control_1.GetComponent<WaypointProgressTracker>().enabled);
        Assert.True(race.IA_Control_2.GetComponent<CarAIControl>().enabled);
        // The player finishes second: the 100 already saved plus a 300 prize gives 400, which is
        // saved, and circuit 2's records then appear in circuit select.
        Play("cross Finish");
        Assert.True(race.GameOver.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("2", race.txtPositionFinal.text);
        Assert.Equal("01:05", race.txtTiempoFinal.text);
        Assert.Equal("300$", race.txtRecompensa.text);
        Assert.Equal("400$", race.txtMoney.text);
        PlayerPrefs.UseFile(prefsFile);
        Assert.Equal(400, PlayerPrefs.GetInt("Money", 0));

        Open("SelectCircuit");
        Assert.Equal("01:05", Screen<SelectCircuitController>().txtBestTime2.text);
        Assert.Equal("2", Screen<SelectCircuitController>().txtPosition2.text);
    }

    [Fact]
    public void WrongWayStopsTheRace()
    {
        CircuitController race = Race(1);
        // Crossing BadWay is expected to open the Success panel and freeze time.
        Play("cross BadWay");
        Assert.True(race.Success.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheCircuitAndExitOpensMenu()
    {
        Race(3);
        // Restart must undo the finish, checkpoint and position that this race changed. The scene
        // is rebuilt, so its controller has to be fetched again.
        Play("cross CheckPoint", "cross Finish IA_Control_2", "cross Finish", "tap pulsoRestart");
        Assert.Equal("Circuito_3", Scene);
        Assert.False(GlobalVars.FINISH);
        Assert.Equal(new[] { 0, 1 }, new[] { GlobalVars.lastCheckPoint, GlobalVars.playerPosition });
        CircuitController race = Screen<CircuitController>();
        Assert.False(race.GameOver.activeSelf);
        Assert.True(race.checkPointList[0].activeSelf);
        Play("tap pulsoExit");
        Assert.Equal("MenuPrincipal", Scene);
    }

    [Fact]
    public void RecordsKeepOnlyBetterResults()
    {
        PlayerPrefs.SetInt("C1_BestTimeInSeconds", 50);
        PlayerPrefs.SetString("C1_BestTime", "00:50");
        PlayerPrefs.SetString("C1_BestPosition", "1");
        Race(1);
        // 65 s does not beat the stored 50 s, and second place does not beat first, so both
        // records stay.
        Play("wait 70.5", "cross Finish IA_Control_1", "cross Finish");
        Assert.Equal("00:50", PlayerPrefs.GetString("C1_BestTime", ""));
        Assert.Equal("1", PlayerPrefs.GetString("C1_BestPosition", ""));

        // With 100 s and third place stored, the same race beats both, so the records become 01:05
        // and 2.
        PlayerPrefs.SetInt("C1_BestTimeInSeconds", 100);
        PlayerPrefs.SetString("C1_BestPosition", "3");
        Play("tap pulsoRestart", "wait 70.5", "cross Finish IA_Control_1", "cross Finish");
        Assert.Equal("01:05", PlayerPrefs.GetString("C1_BestTime", ""));
        Assert.Equal("2", PlayerPrefs.GetString("C1_BestPosition", ""));
    }

    [Fact]
    public void EscapeDoesNotCloseResults()
    {
        CircuitController race = Race(1);
        // Escape is ignored on both end panels, and time stays frozen.
        Play("cross Finish", "key escape");
        Assert.True(race.GameOver.activeSelf);
        Play("tap pulsoRestart");
        race = Screen<CircuitController>();
        Play("cross BadWay", "key escape");
        Assert.True(race.Success.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }
}
