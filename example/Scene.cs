// The start's scene: builds with the engine stand-in every object that the game's scripts look up by
// tag, child index and field, as the game's scene would hold them (no scene file is written; the art is a
// plain box collider or nothing), and plays it from typed commands. The tests build it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Everything is built in the constructor; Command drives frames through Host and Input, and Status
/// reads objects back, several by child index, so the order in which children are made here matters
/// to both.
/// </summary>
public class Scene
{
    public GameObject player, camera, dave, deliverySpots, van, backVan, doorHinge, walkingNPC, staticNPC,
        policeCarSpawner, policeCars, policeTimers, money, deathScreen, amountOfDonutsWanted, ejectedFromVehicle,
        pauseMenu, map;

    static Vector3 At(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Each new GameObject joins Host.objects at once, so it runs from the next frame unless
    /// Host.Prefab takes it out. The local position is set after SetParent, because SetParent keeps
    /// the world pose and would turn an earlier local position into a different one.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 localPosition = default, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent ? parent.transform : null);
        made.transform.localPosition = localPosition;
        return made;
    }

    static GameObject Box(GameObject made, Vector3 size, bool trigger = false)
    {
        made.transform.localScale = size;
        made.AddComponent<Collider>().isTrigger = trigger;
        return made;
    }

    /// <summary>
    /// Only the object's own flag is cleared: its children keep activeSelf but are inactive in the
    /// hierarchy, so Host sends them no messages and FindGameObjectWithTag skips them until this
    /// object shows again.
    /// </summary>
    static GameObject Hidden(GameObject made)
    {
        made.SetActive(false);
        return made;
    }

    GameObject MakeNPC(string name, Vector3 position, bool staticNPC)
    {
        GameObject body = Box(Make(name, null, position, "NPC"), At(0.6f, 2, 0.6f));
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<Animator>();
        body.AddComponent<Rigidbody>();
        NPC npc = body.AddComponent<NPC>();
        npc.staticNPC = staticNPC;
        npc.wanderRadius = 8;
        npc.wanderTimer = 3;
        return body;
    }

    public Scene()
    {
        // Empties Host first, so building a second Scene does not leave the first one's objects,
        // coroutines, held keys or cursor lock in play.
        Host.Clear();
        Box(Make("Ground", null, At(0, -0.5f, 0)), At(400, 1, 400));
        Box(Make("Kill", null, At(-50, 0, -70), "Kill"), At(2, 2, 2));

        // The UI.
        money = Make("Money", tag: "Money");
        money.AddComponent<Money>().text = money.AddComponent<TMP_Text>();
        deathScreen = Make("DeathScreen", tag: "DeathScreen");
        // DeathPanel is child 0 of DeathScreen and Countdown is child 0 of the panel; Status reads
        // both by those indices.
        Make("Countdown", Hidden(Make("DeathPanel", deathScreen))).AddComponent<TMP_Text>();
        amountOfDonutsWanted = Make("AmountOfDonutsWanted", tag: "AmountOfDonutsWanted");
        Hidden(Make("Counter", amountOfDonutsWanted)).AddComponent<TMP_Text>();
        ejectedFromVehicle = Make("EjectedFromVehicle", tag: "EjectedFromVehicle");
        Hidden(Make("Warning", ejectedFromVehicle));
        // Left untagged; Command and Status reach it through this field and take its child 0 as
        // the pause panel.
        pauseMenu = Make("PauseMenu");
        pauseMenu.AddComponent<PauseMenu>();
        Hidden(Make("PausePanel", pauseMenu));
        GameObject minimap = Make("Minimap");
        map = Make("Map", Make("Mask", minimap));

        // The prefabs.
        GameObject donutBox = Box(Make("DonutBox", tag: "PickupItem"), At(0.6f, 0.4f, 0.6f));
        donutBox.AddComponent<Identifier>().idstr = "donutbox";
        // The lid is a child placed at the box's back top edge (half the 0.6 depth back, half the
        // 0.4 height up) and is given as the Donut_Box hinge.
        donutBox.AddComponent<Donut_Box>().hinge = Make("Lid", donutBox, At(0, 0.2f, -0.3f)).transform;
        // Held below the crosshair, so the ray passes over it.
        donutBox.AddComponent<PickupItem>().pickupPosition = At(0, -0.45f, 0);
        donutBox.AddComponent<Rigidbody>();
        GameObject moneyEffect = Make("MoneyEffect");
        moneyEffect.AddComponent<ParticleSystemClear>().length = 2;
        GameObject donutIcon = Make("DonutIcon");
        GameObject policeCar = Box(Make("PoliceCar", tag: "PoliceCar"), At(1.8f, 1.5f, 1.8f));
        policeCar.AddComponent<PoliceCar>();
        policeCar.AddComponent<AIPath>().maxSpeed = 8;
        policeCar.AddComponent<AudioSource>();
        policeCar.AddComponent<Rigidbody>().isKinematic = true;
        GameObject policeTimer = Make("PoliceTimer");
        policeTimer.AddComponent<PoliceTimer>().slider = policeTimer.AddComponent<Slider>();
        // Host.Prefab takes each of these, with its children, out of Host.objects, so they get no
        // frame messages and tag lookups miss them; only clones from Instantiate run.
        foreach (GameObject prefab in new[] { donutBox, moneyEffect, donutIcon, policeCar, policeTimer }) Host.Prefab(prefab);

        // The player: the camera is child 0 with the holder as its child 0, the GroundCheck at the feet.
        player = Box(Make("Player", null, At(-42, 0, -60), "Player"), At(0.6f, 2, 0.6f));
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerStatus>();
        player.AddComponent<FirstPersonMovement>();
        // Made before GroundCheck, so the camera is the player's child 0, and the holder, as the
        // camera's first child, is its child 0.
        camera = Make("Camera", player, At(0, 0.8f, 0));
        camera.AddComponent<FirstPersonLook>();
        GameObject holder = Make("Holder", camera, At(0, 0, 0.8f));
        // 0.05 above the player's origin, which starts at y 0, the ground box's top (centre −0.5,
        // height 1), within GroundCheck's 0.15 reach.
        Make("GroundCheck", player, At(0, 0.05f, 0)).AddComponent<GroundCheck>();
        player.AddComponent<Jump>();
        PlayerPickupItem pickup = player.AddComponent<PlayerPickupItem>();
        pickup.holder = holder.transform;
        pickup.cam = camera.transform;
        pickup.donutbox = donutBox;
        player.AddComponent<PlayerCollisions>();
        player.AddComponent<AudioSource>();
        player.AddComponent<SFXPlayer>();
        Minimap follow = minimap.AddComponent<Minimap>();
        follow.map = map;
        follow.player = player;

        dave = Box(Make("Dave", null, At(-42, 0, -56.5f)), At(0.6f, 2, 0.6f));
        dave.AddComponent<Identifier>().idstr = "dave";
        Dave daveComponent = dave.AddComponent<Dave>();
        daveComponent.player = player.transform;
        daveComponent.availablemark = Make("AvailableMark", dave, At(0, 1.5f, 0));

        deliverySpots = Make("DeliverySpots", tag: "DeliverySpots");
        var moneySound = new AudioClip { name = "money" };
        for (int i = 0; i < 47; i++)
        {
            // The spots fill a grid of 7 columns 6 apart: i % 7 picks the column and i / 7 the
            // row, so spot 10 sits at x −100 + 3·6 = −82, z −80 + 1·6 = −74; the 47 spots make six
            // full rows and five in a seventh.
            GameObject spot = Box(Make("DeliverySpot " + i, deliverySpots, At(-100 + i % 7 * 6, 0, -80 + i / 7 * 6)), At(3, 2, 3), true);
            spot.GetComponent<Collider>().enabled = false;
            DeliverySpot deliverySpot = spot.AddComponent<DeliverySpot>();
            deliverySpot.moneySFX = moneySound;
            deliverySpot.moneyVFX = moneyEffect;
            deliverySpot.donutMinimap = donutIcon;
            deliverySpot.minimap = minimap;
            Hidden(Make("OrderMarker", spot, At(0, 2, 0)));
        }

        // The van faces +z; its doors sit two levels below it and the seat right below it.
        van = Box(Make("Van", null, At(-30, 0, -60)), At(2, 2, 4));
        // A second, trigger collider on the van; the one from Box stays first, so
        // GetComponent<Collider> returns the solid one.
        van.AddComponent<Collider>().isTrigger = true;
        van.AddComponent<Rigidbody>();
        Van vanComponent = van.AddComponent<Van>();
        vanComponent.forceAmount = 2000000;
        GameObject body = Make("Body", van);
        // With the van 2 wide and 4 long, the back doors stand 0.05 behind its back face at z −2
        // and the front doors 0.05 outside its sides at x ±1.
        vanComponent.leftBackDoor = Box(Make("LeftBackDoor", body, At(-0.5f, 0, -2.05f), "Van door"), At(1, 2, 0.1f)).transform;
        vanComponent.rightBackDoor = Box(Make("RightBackDoor", body, At(0.5f, 0, -2.05f), "Van door"), At(1, 2, 0.1f)).transform;
        vanComponent.leftFrontDoor = Box(Make("LeftFrontDoor", body, At(-1.05f, 0, 1.2f), "Van door"), At(0.1f, 2, 1.2f)).transform;
        vanComponent.rightFrontDoor = Box(Make("RightFrontDoor", body, At(1.05f, 0, 1.2f), "Van door"), At(0.1f, 2, 1.2f)).transform;
        Box(Make("DriversSeat", van, At(-0.5f, 0, 2.4f), "Drivers Seat"), At(0.8f, 2, 0.8f));
        vanComponent.playerPosition = Make("SeatPosition", van, At(-0.5f, 0, 2.4f)).transform;
        vanComponent.playerExit = Make("Exit", van, At(-2.5f, 0, 2.4f)).transform;
        backVan = Box(Make("Back", van, At(0, 0, -1)), At(1.8f, 1.8f, 1.8f), true);
        backVan.AddComponent<BackVan>();

        doorHinge = Make("DoorHinge", null, At(-42.3f, 0, -64));
        // The door is offset by half its width of 1 from the hinge, so turning DoorHinge swings it
        // about its edge.
        Box(Make("HouseDoor", doorHinge, At(0.5f, 0, 0), "Door"), At(1, 2, 0.1f));

        staticNPC = MakeNPC("StaticNPC", At(-30, 0, -45), true);
        walkingNPC = MakeNPC("WalkingNPC", At(-10, 0, -20), false);

        policeCarSpawner = Make("PoliceCarSpawner", null, At(50, 0, -30), "PoliceCarSpawner");
        policeCars = Make("PoliceCars", tag: "PoliceCarHolder");
        policeTimers = Make("PoliceTimers", tag: "PoliceTimers");
        PoliceCarSpawner spawner = policeCarSpawner.AddComponent<PoliceCarSpawner>();
        spawner.policeCar = policeCar;
        spawner.policeCarHolder = policeCars;
        spawner.policeCarSlider = policeTimer;
        spawner.policeCarSliderHolder = policeTimers;
    }

    /// <summary>
    /// One typed command: a key name as in KeyCode, pressed in the first frame and held for the frames
    /// given (one if none); `mouse DX DY` for one frame; `wait N` frames; `save` clicks the pause panel's
    /// Save button.
    /// </summary>
    public void Command(string line)
    {
        // Empty entries are dropped, so extra spaces do not matter, and a blank line has no words
        // and runs no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0].ToLowerInvariant())
        {
            case "mouse":
                // A missing argument throws IndexOutOfRangeException and a bad number
                // FormatException, which Program reports as an unknown command. The movement lasts
                // one frame because Input.EndFrame resets it.
                Input.MoveMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Host.Frame();
                break;
            case "wait":
                Host.Run(int.Parse(words[1]));
                break;
            case "save":
                // The button can be clicked only while the pause panel shows.
                if (pauseMenu.transform.GetChild(0).gameObject.activeSelf) money.GetComponent<Money>().SaveData();
                break;
            default:
                // Case is ignored; a name that is not a KeyCode throws ArgumentException, which
                // Program reports as an unknown command.
                KeyCode key = Enum.Parse<KeyCode>(words[0], true);
                Input.Press(key);
                // GetKeyDown sees the key only in the first frame, since EndFrame clears the
                // pressed set, while GetKey sees it until the release; "w 50" holds W for 50
                // frames, 1 s of game time.
                Host.Run(words.Length > 1 ? int.Parse(words[1]) : 1);
                Input.Release(key);
                break;
        }
    }

    static string Showing(GameObject panel, string text) => panel.activeInHierarchy ? text : null;

    /// <summary>The player's position, what the crosshair hits, the held item, the money and the HUD that shows.</summary>
    public string Status()
    {
        RaycastHit hit;
        // The crosshair is the camera's forward ray, 5 long; with no hit the collider stays null
        // and Status shows "-".
        Physics.Raycast(camera.transform.position, camera.transform.forward, out hit, 5f);
        Transform holding = player.GetComponent<PlayerPickupItem>().itemHolding;
        GameObject counter = amountOfDonutsWanted.transform.GetChild(0).gameObject;
        GameObject deathPanel = deathScreen.transform.GetChild(0).gameObject;
        var parts = new List<string>
        {
            "at " + player.transform.position,
            "aim " + (hit.collider ? hit.collider.gameObject.name : "-"),
            "holding " + (holding ? holding.gameObject.name : "-"),
            "money " + money.GetComponent<TMP_Text>().text,
            Showing(counter, "donuts " + counter.GetComponent<TMP_Text>().text),
            Showing(deathPanel, deathPanel.transform.GetChild(0).GetComponent<TMP_Text>().text),
            Showing(ejectedFromVehicle.transform.GetChild(0).gameObject, "ejected from vehicle"),
            Showing(pauseMenu.transform.GetChild(0).gameObject, "paused"),
        };
        // Every child of Map is listed as an order icon with its local position.
        foreach (Transform icon in map.transform) parts.Add("order icon at " + icon.localPosition);
        // Hidden panels gave null through Showing; those parts are dropped before joining with " |
        // ".
        return string.Join(" | ", parts.FindAll(part => part != null));
    }
}
