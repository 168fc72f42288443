/*
 * Drives the "fps" scene through Host.Start and a series of Host.Step strings, each a leading
 * number with optional keys or mouse axis values. It then checks transforms, UI text and
 * components found by name through Host.Find. Every test calls Host.Start and idles with Step("5")
 * before giving input.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalkerTests
{
    static Transform T(string name) { return Host.Find(name).transform; }
    static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Allows 0.01 units of error and puts both vectors in the failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }
    static float Alpha() { return Host.Find("DialoguePanel").GetComponent<CanvasGroup>().alpha; }

    [Fact]
    public void WalkingBuildsToBaseSpeedStopsAndLooks()
    {
        Host.Start("fps");
        Host.Step("5");
        Host.Step("30 W");
        // Sampled after 30 W steps, so the next six steps measure the speed already reached.
        float z = T("Player").position.z;
        // The camera height moves away from 0.635 while walking and is back at exactly 0.635 once
        // the player has stood still (see the check after the idle steps).
        Assert.NotEqual(0.635f, T("PlayerCamera").localPosition.y);
        Host.Step("6 W");
        // Covering 0.5 units in six W steps is the base speed the test name refers to.
        Assert.Equal(0.5f, T("Player").position.z - z, 2);
        Host.Step("60");
        z = T("Player").position.z;
        Host.Step("10");
        // After 60 idle steps the position must hold over ten more, so any leftover momentum has
        // fully decayed.
        Assert.Equal(z, T("Player").position.z, 2);
        Assert.Equal(0.635f, T("PlayerCamera").localPosition.y, 3);
        Host.Step("20 A");
        Assert.True(T("Player").position.x < -1);
        // MouseX=4.5 gives a yaw of 45, ten degrees per unit. MouseY=50 is expected to leave the
        // pitch at 270, the same angle as -90.
        Host.Step("1 MouseX=4.5 MouseY=50");
        Assert.Equal(45, T("Player").eulerAngles.y, 3);
        Assert.Equal(270, T("PlayerCamera").localEulerAngles.x, 3);
    }

    [Fact]
    public void JumpRisesAndLandsOnTheGround()
    {
        Host.Start("fps");
        Host.Step("5");
        Host.Step("1 Space");
        Host.Step("20");
        Assert.True(T("Player").position.y > 2.5f);
        Host.Step("60");
        // Height 1 is the standing height, also expected after the P round trip and at the sign.
        Assert.Equal(1, T("Player").position.y, 2);
    }

    [Fact]
    public void ExplosionThrowsBlocksAndPushesThePlayer()
    {
        Host.Start("fps");
        Host.Step("5 MouseY=10");
        Host.Step("1 Mouse0");
        // The first click, aimed with MouseY=10, adds no Rigidbody to BigBlock.
        Assert.Null(Host.Find("BigBlock").GetComponent<Rigidbody>());
        Host.Step("5 MouseY=-9");
        Host.Step("1 Mouse0");
        // With a net MouseY of 1, the ball lands at (0, 1.635, 4.5).
        Near(new Vector3(0, 1.635f, 4.5f), T("TestBall").position);
        Assert.Equal(6, Host.Find("BigBlock").GetComponent<Rigidbody>().mass);
        // FarBlock stays static while BigBlock gains a Rigidbody of mass 6.
        Assert.Null(Host.Find("FarBlock").GetComponent<Rigidbody>());
        Host.Step("25");
        Assert.Equal(-100, T("TestBall").position.y);
        Assert.True(T("BigBlock").position.z > 5.5f && T("SmallBlock").position.x > 2);
        // The player's z is still 0 after the first blast, because it was too distant.
        Assert.Equal(0, T("Player").position.z, 3);
        Host.Step("1 MouseY=-30");
        Host.Step("1 Mouse0");
        Host.Step("30");
        // Aiming down with MouseY=-30 puts the blast near the player and pushes it back past z =
        // -1.
        Assert.True(T("Player").position.z < -1);
    }

    [Fact]
    public void PTurnsThePlayerIntoAFallingBodyAndBack()
    {
        Host.Start("fps");
        Host.Step("5");
        Host.Step("1 P");
        Assert.False(Host.Find("Player").GetComponent<CharacterController>().enabled);
        Host.Step("30 W");
        // With the CharacterController disabled, W does nothing and the body settles at y 0.5.
        Near(new Vector3(0, 0.5f, 0), T("Player").position);
        Host.Step("1 P");
        Host.Step("2");
        Assert.Null(Host.Find("Player").GetComponent<Rigidbody>());
        Assert.Equal(1, T("Player").position.y, 3);
        // The second P removes the Rigidbody, restores y 1 and zeroes the rotation, so W moves the
        // player again.
        Near(Vector3.zero, T("Player").eulerAngles);
        Host.Step("10 W");
        Assert.True(T("Player").position.z > 0.2f);
    }

    [Fact]
    public void SignChainFreezesControlThenMovesOnAndCloses()
    {
        Host.Start("fps");
        Host.Step("5");
        Host.Step("1 E");
        Assert.Equal(0, Alpha());
        // By the ten-degrees-per-unit ratio, MouseX=9 turns 90 degrees to face the sign.
        Host.Step("1 MouseX=9");
        Host.Step("1 E");
        Assert.Equal(1, Alpha());
        Assert.Equal("Guide", Text("CharName"));
        // Only "H" is shown one step after opening, so the line appears one character per step.
        Assert.Equal("H", Text("CharLog"));
        Host.Step("100 W");
        // During the 100 W steps the player stays at its spot while the dialogue holds control.
        Near(Vector3.up, T("Player").position);
        Assert.Equal("Hi! Read me, please.", Text("CharLog"));
        // 17 is the number of non-space characters in "Hi! Read me, please.".
        Assert.Equal(17, Host.Find("DialoguePanel").GetComponent<AudioSource>().played.Count);
        Host.Step("60");
        Assert.Equal("Guide", Text("CharName"));
        Host.Step("1 E");
        // Pressing E moves on to the next entry, whose speaker name is red.
        Assert.Equal(new Color(1, 0, 0), Host.Find("CharName").GetComponent<Text>().color);
        Host.Step("30");
        Assert.Equal("Bye now.", Text("CharLog"));
        Assert.Equal(1, Alpha());
        Host.Step("60");
        Assert.Equal(0, Alpha());
        Host.Step("20 W");
        // After the panel fades out, W walks the player along +x, since it is still facing 90
        // degrees.
        Assert.True(T("Player").position.x > 0.5f);
        Host.Step("1 T");
        Assert.Equal("Tester", Text("CharName"));
    }
}
