/*
 * Checks the player's controls on the scene that GameTest builds: looking with the mouse, walking,
 * jumping, what death blocks, picking up, dropping and opening boxes, the house door, the pause
 * menu, money kept through PlayerPrefs, and the NPCs. Commands such as "mouse x y", "W n" and
 * "wait n" are typed into the scene, and the results are read back from transforms, components and
 * UI text. The start faces +z at x -42, z -60.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void MouseTurnsTheBodyAndTheCameraUpAndDownAsFarAsStraightDown()
    {
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // A mouse x of 45 turns the body 90 degrees, which is why Turn halves its degrees. A y of
        // -20 tilts the camera 40 degrees down, and -sin 40° gives the forward y of -0.643.
        Do("mouse 45 -20", "wait 20");
        Assert.Equal(1, Player.forward.x, 3);
        Assert.Equal(-0.643, scene.camera.transform.forward.y, 3);
        Do("mouse 0 -200", "wait 20");
        // A further -200 would go past straight down, but the pitch stops at 90 degrees down.
        Assert.Equal(-1, scene.camera.transform.forward.y, 3);
    }

    [Fact]
    public void WASDWalksAlongWhereThePlayerFaces()
    {
        Do("W 50");
        // Fifty frames of W move the player 5 m along +z, from -60 to -55.
        Assert.Equal(-55, Player.position.z, 1);
        Turn(90);
        Do("A 10");
        // Facing +x after the turn, A steps left, which is +z. Ten frames move 1 m and leave x
        // unchanged.
        Assert.Equal(-54, Player.position.z, 1);
        Assert.Equal(-42, Player.position.x, 1);
    }

    [Fact]
    public void SpaceJumpsFromTheGroundOnly()
    {
        Do("Space", "wait 6");
        Assert.True(Player.position.y > 0.3f);
        float rising = scene.player.GetComponent<Rigidbody>().velocity.y;
        Do("Space");
        // A second Space in mid-air must not add upward speed, so gravity leaves the velocity
        // lower than it was.
        Assert.True(scene.player.GetComponent<Rigidbody>().velocity.y < rising);
        // After 100 frames the player has landed and can jump again.
        Do("wait 100", "Space", "wait 6");
        Assert.True(Player.position.y > 0.3f);
    }

    [Fact]
    public void TheDeadNeitherLookNorWalkNorJump()
    {
        Status.Kill();
        Do("wait 30");
        Quaternion tilted = Player.rotation;
        bool jumped = false;
        // Jumped is watched, so a jump is caught even if it never shows in the position.
        scene.player.GetComponent<Jump>().Jumped += () => jumped = true;
        Do("mouse 30 30", "Space", "W 20");
        Assert.False(jumped);
        Assert.Equal(0, scene.player.GetComponent<Rigidbody>().velocity.z);
        Assert.Equal(tilted, Player.rotation);
        // Even after the mouse input, the camera stays level.
        Assert.Equal(Quaternion.identity, scene.camera.transform.localRotation);
    }

    [Fact]
    public void FPicksAnItemUpAndQDropsIt()
    {
        StartDelivery();
        TakeBox();
        Assert.Equal(scene.camera.transform.GetChild(0), Holding.parent);
        // The held item hangs from the camera's first child and is put on the NoCollision layer,
        // so the physics gives it no contacts while it is carried.
        Assert.Equal(LayerMask.NameToLayer("NoCollision"), Holding.gameObject.layer);
        Transform box = Holding;
        Do("Q", "wait 50");
        Assert.Null(Holding);
        Assert.Null(box.parent);
        // After Q and 50 frames, the dropped box has no parent and has fallen to the floor at y =
        // 0.
        Assert.Equal(0, box.position.y);
    }

    [Fact]
    public void NoSecondPickupWhileHolding()
    {
        StartDelivery();
        // One more box where they appear, so there is a second one to aim at.
        Object.Instantiate(scene.player.GetComponent<PlayerPickupItem>().donutbox, new Vector3(-43.43f, 0, -57.547f), Quaternion.identity);
        TakeBox();
        Transform first = Holding;
        // F while holding keeps the first item, so only one box has a parent.
        Do("F");
        Assert.Equal(first, Holding);
        Assert.Single(Boxes, box => box.transform.parent);
    }

    [Fact]
    public void EOpensAndClosesADonutBox()
    {
        StartDelivery();
        Place(-43.43f, -59.55f);
        Do("E");
        Donut_Box opened = Assert.Single(Boxes, box => !box.closed);
        // E from the box point opens one box, turning its hinge -90 degrees about x. A second E
        // closes it, bringing the hinge back to identity, w = 1.
        Assert.Equal(Quaternion.Euler(-90, 0, 0).x, opened.hinge.localRotation.x, 3);
        Do("E");
        Assert.All(Boxes, box => Assert.True(box.closed));
        Assert.Equal(1, opened.hinge.localRotation.w, 3);
    }

    [Fact]
    public void FOpensAndClosesAHouseDoor()
    {
        // Turning round from the start faces the house door. F swings its hinge to 90 degrees
        // about y, and back again.
        Turn(180);
        Do("F");
        Assert.Equal(Quaternion.Euler(0, 90, 0), scene.doorHinge.transform.localRotation);
        Do("F");
        Assert.Equal(Quaternion.identity, scene.doorHinge.transform.localRotation);
    }

    [Fact]
    public void EscapeShowsAndHidesThePausePanelAndFreesTheCursor()
    {
        Do("Escape");
        Assert.True(scene.pauseMenu.transform.GetChild(0).gameObject.activeSelf);
        // Escape shows the panel's first child and unlocks the cursor. A second Escape hides the
        // panel and locks the cursor again.
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Do("Escape");
        Assert.False(scene.pauseMenu.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void MoneyIsSavedAndLoadedAtTheNextStart()
    {
        Assert.Equal("0", Money);
        Money = "25";
        // The money text is set directly and then saved from the pause menu. Host.Clear and a new
        // Scene then start over, reading the same temporary PlayerPrefs file.
        Do("Escape", "save");
        Host.Clear();
        var next = new Scene();
        Host.Frame();
        Assert.Equal("25", next.money.GetComponent<TMPro.TMP_Text>().text);
    }

    [Fact]
    public void NPCsWanderWithTheWalkAnimationWhileStaticOnesStand()
    {
        Vector3 start = scene.walkingNPC.transform.position;
        Do("wait 160");
        Assert.NotEqual(start, scene.walkingNPC.transform.position);
        // After 160 frames the walking NPC has moved and its isWalk float is 1, while the static
        // one keeps its place with its NavMeshAgent off.
        Assert.Equal(1, scene.walkingNPC.GetComponent<Animator>().GetFloat("isWalk"));
        Assert.Equal(new Vector3(-30, 0, -45), scene.staticNPC.transform.position);
        Assert.False(scene.staticNPC.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
    }
}
