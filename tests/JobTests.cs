/*
 * Checks the delivery job, the minimap, the van's doors and the van's driving and load on the
 * scene that GameTest builds fresh for each test, by typing commands and then reading the scene's
 * objects. Most tests start with StartDelivery, which opens one spot and lands its boxes. TakeBox,
 * Deliver and GetInVan then put the player at fixed points before pressing F, so these positions
 * only hold for this scene's layout. The money sound is looked for in Console output, which is
 * redirected before the job starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void DaveOpensARandomSpotWithOneBoxPerDonutAndNoSecondJob()
    {
        DeliverySpot spot = StartDelivery();
        Assert.True(spot.GetComponent<Collider>().enabled);
        // One box is spawned per donut that the order needs.
        Assert.Equal(spot.amountNeeded, Boxes.Length);
        // Taking the job turns off Dave's first child.
        Assert.False(scene.dave.transform.GetChild(0).gameObject.activeSelf);
        Place(-42, -60);
        // Going back in front of Dave and pressing F again must neither move the order to another
        // spot nor add boxes.
        Do("mouse 0 10", "wait 30", "F", "wait 30");
        Assert.Equal(spot, OpenSpot);
        Assert.Equal(spot.amountNeeded, Boxes.Length);
    }

    [Fact]
    public void AFullOrderPaysFivePerDonutAndClosesTheSpotAndItsIcon()
    {
        var sounds = new StringWriter();
        Console.SetOut(sounds);
        DeliverySpot spot = StartDelivery();
        int needed = spot.amountNeeded;
        Transform icon = scene.map.transform.GetChild(0);
        // The map's first child marks the open spot. Its local x is the spot's world x less 22.5,
        // and its local y is the spot's world z.
        Assert.Equal(new Vector3(spot.transform.position.x - 22.5f, spot.transform.position.z, 0), icon.localPosition);
        Deliver(spot);
        // Money starts at "0", so an order of three donuts, for example, leaves it at "15".
        Assert.Equal((5 * needed).ToString(), Money);
        Assert.Contains("sound: money", sounds.ToString());
        Assert.Equal(needed + "/" + needed, Counter);
        Assert.Null(OpenSpot);
        Assert.Empty(Boxes);
        Assert.False(Status.doingDelivery);
        Assert.Empty(scene.map.transform.Cast<Transform>());
        // The spot's second child is kept before the wait, so that after 110 frames Unity's null
        // check can show it was destroyed.
        Transform effect = spot.transform.GetChild(1);
        Do("wait 110");
        Assert.False(effect);
    }

    [Fact]
    public void AnEmptyHandCountsNothingAndNeitherDoesAClosedSpot()
    {
        DeliverySpot first = StartDelivery();
        Place(first.transform.position.x, first.transform.position.z);
        Do("wait 2");
        // Standing on the spot with nothing in hand leaves the counter at 0 of the order.
        Assert.Equal("0/" + first.amountNeeded, Counter);
        Assert.Equal(0, first.amountRecieved);
        Do("W 50");
        Assert.False(scene.amountOfDonutsWanted.transform.GetChild(0).gameObject.activeSelf);
        // Delivered orders leave their spot closed, with its trigger still on.
        DeliverySpot next = first;
        // Orders are delivered until StartDelivery opens a spot other than the first, giving up
        // after five. Each round goes back in front of Dave and looks up 10, which undoes
        // StartDelivery's downward look.
        for (int orders = 0; next == first; orders++)
        {
            Assert.True(orders < 5, "the orders go unpaid");
            Deliver(next);
            Place(-42, -60);
            Do("mouse 0 10", "wait 30");
            next = StartDelivery();
        }
        // A box carried onto the closed first spot stays in hand and is not counted.
        TakeBox();
        Place(first.transform.position.x, first.transform.position.z);
        Do("wait 2");
        Assert.NotNull(Holding);
        Assert.Equal(0, first.amountRecieved);
        // Two colliders meet the spot twice a step; the box counts once.
        scene.player.AddComponent<Collider>();
        // Raising the need to two keeps one box short of a full order, so amountRecieved shows how
        // many times that box was counted.
        next.amountNeeded = 2;
        Place(next.transform.position.x, next.transform.position.z);
        Do("wait 2");
        Assert.Equal(1, next.amountRecieved);
    }

    [Fact]
    public void TheMinimapFollowsThePlayer()
    {
        Do("W 20");
        // After 20 frames of W the player stands at x -42, z -58, and the map's local position is
        // those values less 148.25 and 135.
        Assert.Equal(new Vector3(-42 - 148.25f, -58 - 135, 0).ToString(), scene.map.transform.localPosition.ToString());
    }

    [Fact]
    public void EachVanDoorOpensAndClosesWithF()
    {
        Van van = scene.van.GetComponent<Van>();
        // Each tuple gives where to stand, how far to turn, and the door that F should swing from
        // there.
        foreach (var (x, z, turn, door) in new[] { (-30.5f, -64f, 0f, van.leftBackDoor), (-29.5f, -64f, 0f, van.rightBackDoor), (-33f, -58.8f, 90f, van.leftFrontDoor), (-27f, -58.8f, 180f, van.rightFrontDoor) })
        {
            Place(x, z);
            Turn(turn);
            Do("F");
            // A quaternion z above 0.6 means a turn of more than about 74 degrees about local z,
            // since sin(θ/2) > 0.6. A second F brings the door back to near zero.
            Assert.True(Math.Abs(door.localRotation.z) > 0.6f);
            Do("F");
            Assert.True(Math.Abs(door.localRotation.z) < 0.01f);
        }
        Quaternion[] poses = new[] { van.leftBackDoor, van.rightBackDoor, van.leftFrontDoor, van.rightFrontDoor }.Select(door => door.localRotation).ToArray();
        // Calling ToggleBackDoor with the van's own transform leaves every door as it was.
        van.ToggleBackDoor(scene.van.transform);
        Assert.Equal(poses, new[] { van.leftBackDoor, van.rightBackDoor, van.leftFrontDoor, van.rightFrontDoor }.Select(door => door.localRotation));
    }

    [Fact]
    public void TheDriverGetsInDrivesAtCappedSpeedAndGetsOutAtTheExit()
    {
        GetInVan();
        Assert.Equal(scene.van.GetComponent<Van>().playerPosition, Player.parent);
        Do("W 40");
        // Forty frames of W bring the van to a speed of 10 and hold it there.
        Assert.Equal(10, scene.van.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Do("D 20");
        // Twenty frames of D turn the van so that its forward leans towards +x.
        Assert.True(scene.van.transform.forward.x > 0.3f);
        Do("E");
        Assert.Null(Player.parent);
        Assert.Equal(scene.van.GetComponent<Van>().playerExit.position.ToString(), Player.position.ToString());
    }

    [Fact]
    public void ItemsInTheBackRideAlongAndAreLetGoWhenTheyLeave()
    {
        StartDelivery();
        TakeBox();
        Transform box = Holding;
        Place(-30.5f, -62.5f);
        // Dropping the box from behind the van puts it in the back, and the back then becomes its
        // parent.
        Do("Q", "wait 2");
        Assert.Equal(scene.backVan.transform, box.parent);
        // The box's distance behind the van along z must be the same after the drive, which shows
        // that it moved with the van.
        float behind = scene.van.transform.position.z - box.position.z;
        GetInVan();
        Do("W 40");
        Assert.True(scene.van.transform.position.z > -57);
        Assert.Equal(behind, scene.van.transform.position.z - box.position.z, 3);
        // Moving the box to the world origin, away from the van, lets it go: one frame later it
        // has no parent.
        box.position = new Vector3(0, 0, 0);
        Do("wait 1");
        Assert.Null(box.parent);
    }
}
