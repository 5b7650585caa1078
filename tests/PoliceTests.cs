/*
 * Checks the police chase: running over an NPC with the van, the police car and timer that this
 * brings, ejection from the van and death, the timer running out, and the respawn. RunOverNPC
 * drives the van straight on for 150 frames from the driver's seat, far enough to run over the
 * static NPC. Car is the first PoliceCar under policeCars and becomes null once that car is
 * destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoliceTests : GameTest
{
    PoliceCar Car => scene.policeCars.transform.GetComponentInChildren<PoliceCar>();
    GameObject DeathPanel => scene.deathScreen.transform.GetChild(0).gameObject;

    void RunOverNPC()
    {
        GetInVan();
        Do("W 150");
    }

    [Fact]
    public void RunningOverAnNPCKillsItAndCallsOnePoliceCarWithItsOwnTimer()
    {
        RunOverNPC();
        // The dead NPC loses its tag and gets isDead 1. Exactly one car and one timer appear, and
        // the timer points at that car.
        Assert.Equal("Untagged", scene.staticNPC.tag);
        Assert.Equal(1, scene.staticNPC.GetComponent<Animator>().GetFloat("isDead"));
        Assert.Single(scene.policeCars.transform.Cast<Transform>());
        Assert.Equal(Car.gameObject, Assert.Single(scene.policeTimers.transform.Cast<Transform>()).GetComponent<PoliceTimer>().car);
    }

    [Fact]
    public void APoliceCarEjectsTheDriverForASecondThenKillsThePlayerOnFoot()
    {
        RunOverNPC();
        GameObject warning = scene.ejectedFromVehicle.transform.GetChild(0).gameObject;
        // Frames run until the car has pulled the player out. The warning hides within 50 more
        // frames, and after that the player on foot is killed.
        RunUntil(() => warning.activeSelf);
        Assert.Null(Player.parent);
        Assert.False(Status.dead);
        Do("wait 50");
        Assert.False(warning.activeSelf);
        RunUntil(() => Status.dead);
        Assert.True(DeathPanel.activeSelf);
    }

    [Fact]
    public void WhenItsTimerRunsOutTheCarDrivesBackAndIsRemoved()
    {
        RunOverNPC();
        Do("E");
        // The player leaves the van and stands far off at x 1000, so the car does not reach them
        // while its timer runs.
        Place(1000, -30);
        UnityEngine.UI.Slider slider = scene.policeTimers.transform.GetComponentInChildren<UnityEngine.UI.Slider>();
        float left = slider.value;
        Do("wait 1500");
        // Fifteen hundred frames take 0.5 off the slider. After a further 1500 the timer is gone,
        // and the car heads back to its spawn and is then destroyed.
        Assert.Equal(left - 0.5f, slider.value, 2);
        Do("wait 1500");
        Assert.Empty(scene.policeTimers.transform.Cast<Transform>());
        Assert.True(Car.returnToSpawn);
        RunUntil(() => !Car);
        Assert.False(Status.dead);
    }

    [Fact]
    public void DeathCountsDownThenRespawnsWithHalfTheMoneyAndEndsTheChase()
    {
        Money = "15";
        scene.policeCarSpawner.GetComponent<PoliceCarSpawner>().SpawnCar();
        Place(-50, -67);
        // From -50, -67, backing up for 20 frames is enough for the spawned car to kill the
        // player.
        Do("S 20");
        Assert.True(Status.dead);
        // The death panel's text counts down from 10. After 500 frames the player is back at the
        // respawn point with half of 15, shown as "7.5", and the car is heading back.
        Assert.Equal("respawning in 10", DeathPanel.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().text);
        Do("wait 500");
        Assert.False(Status.dead);
        Assert.False(DeathPanel.activeSelf);
        Assert.Equal(new Vector3(-35.5f, 0, -123.5f).ToString(), Player.position.ToString());
        Assert.Equal("7.5", Money);
        Assert.Empty(scene.policeTimers.transform.Cast<Transform>());
        Assert.True(Car.returnToSpawn);
    }

    [Fact]
    public void ASecondKillWhileDeadDoesNothing()
    {
        Money = "20";
        Status.Kill();
        Do("wait 100");
        Status.Kill();
        // A second Kill 100 frames into death must not halve the money again: 20 ends at 10, not
        // 5.
        Do("wait 600");
        Assert.Equal("10", Money);
    }

    [Fact]
    public void AnOrderAfterARespawnWithAnOddBalanceIsPaid()
    {
        Money = "15";
        Status.Kill();
        Do("wait 510");
        Place(-42, -60);
        DeliverySpot spot = StartDelivery();
        int needed = spot.amountNeeded;
        Deliver(spot);
        // The order must add 5 per donut to the odd balance, for example 7.5 + 5 × 2 = 17.5. It
        // must also close its spot, so that Dave can give another.
        Assert.Equal((7.5 + 5 * needed).ToString(), Money);
        Assert.Null(OpenSpot);
        Place(-42, -60);
        Do("mouse 0 10", "wait 30");
        Assert.NotNull(StartDelivery());
    }
}
