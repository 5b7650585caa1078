using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void WASDWalksAlongWhereThePlayerFaces()
    {
        Do("W 50");
        Assert.Equal(-55, Player.position.z, 1);
        Turn(90);
        Do("A 10");
        Assert.Equal(-54, Player.position.z, 1);
        Assert.Equal(-42, Player.position.x, 1);
    }
}
