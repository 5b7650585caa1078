using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a new scene of the start's, with commands typed as the start takes them.</summary>
public class GameTest
{
    protected readonly Scene scene;

    public GameTest()
    {
        PlayerPrefs.file = Path.GetTempFileName();
        scene = new Scene();
        Host.Frame();
    }

    protected Transform Player => scene.player.transform;
    protected PlayerStatus Status => scene.player.GetComponent<PlayerStatus>();
    protected string Money { get => scene.money.GetComponent<TMPro.TMP_Text>().text; set => scene.money.GetComponent<TMPro.TMP_Text>().text = value; }
    protected string Counter => scene.amountOfDonutsWanted.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().text;
    protected Transform Holding => scene.player.GetComponent<PlayerPickupItem>().itemHolding;
    protected Donut_Box[] Boxes => Host.objects.Select(obj => obj.GetComponent<Donut_Box>()).Where(box => box).ToArray();
    protected DeliverySpot OpenSpot => scene.deliverySpots.transform.Cast<Transform>().Select(spot => spot.GetComponent<DeliverySpot>()).SingleOrDefault(spot => spot.transform.GetChild(0).gameObject.activeSelf);

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) scene.Command(command);
    }

    protected void Place(float x, float z) => Player.position = new Vector3(x, 0, z);

    protected void Turn(float degrees) => Do(FormattableString.Invariant($"mouse {degrees / 2} 0"), "wait 20");

    protected void RunUntil(Func<bool> condition)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < 10000, "never happened");
            Host.Frame();
        }
    }

    /// <summary>F on Dave, who stands ahead of the start, then a look down at the floor, where the boxes have landed.</summary>
    protected DeliverySpot StartDelivery()
    {
        Do("F", "mouse 0 -10", "wait 30");
        return OpenSpot;
    }

    /// <summary>Picks up a box where they appear: they lie 2 m ahead of this point.</summary>
    protected void TakeBox()
    {
        Place(-43.43f, -59.55f);
        Do("F");
    }

    /// <summary>Brings the boxes of the open order to its spot, one at a time.</summary>
    protected void Deliver(DeliverySpot spot)
    {
        for (int needed = spot.amountNeeded; needed > 0; needed--)
        {
            TakeBox();
            Place(spot.transform.position.x, spot.transform.position.z);
            Do("wait 2");
        }
    }

    /// <summary>F on the driver's seat, from the van's left.</summary>
    protected void GetInVan()
    {
        Place(-33, -57.6f);
        Turn(90);
        Do("F");
    }
}
