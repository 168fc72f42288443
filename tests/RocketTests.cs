/*
 * Covers the rocket launcher and the tumble player: shells that explode at a wall or after eight
 * seconds, crates thrown by the blast, recoil kick on the view, and the tumble player's walking,
 * turning, jumping, tumbling and helmet lift. Explosions are waited for with StepUntil, and mouse
 * movement is given as MouseX= or MouseY= inside a step string. JumpPeak replays the tumble scene
 * from the start with different timings so the jump heights can be compared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RocketTests
{
    static Transform T(string name) { return Host.Find(name).transform; }

    /// <summary>
    /// Steps single frames until an object with that name exists, giving up after 600 frames so a
    /// missing object fails the next assertion instead of looping forever.
    /// </summary>
    static void StepUntil(string name)
    {
        for (int i = 0; i < 600 && Host.Find(name) == null; i++)
        {
            Host.Step("1");
        }
    }

    [Fact]
    public void RocketExplodesAtTheWallThrowingOnlyNearDestructibleCrates()
    {
        Host.Start("rockets");
        Host.Step("5");
        Host.Step("1 Mouse0");
        // The shell appears at (0, 1.6, 1) on the frame Mouse0 is pressed.
        Assert.Equal(new Vector3(0, 1.6f, 1), T("RocketShell(Clone)").position);
        StepUntil("Explosion(Clone)");
        // It explodes with z between 10.5 and 10.9, and six frames later both the explosion and
        // the shell are gone.
        Assert.InRange(T("RocketShell(Clone)").position.z, 10.5f, 10.9f);
        Host.Step("6");
        Assert.Null(Host.Find("Explosion(Clone)"));
        Assert.Null(Host.Find("RocketShell(Clone)"));
        Host.Step("10");
        // Crate1 must be thrown up and back and Crate2 sideways, while the plain and far crates
        // have no Rigidbody and PlainCrate stays where it was.
        Assert.True(T("Crate1").position.y > 0.6f && T("Crate1").position.z < 9);
        Assert.True(T("Crate2").position.x > 2.6f);
        Assert.Null(Host.Find("PlainCrate").GetComponent<Rigidbody>());
        Assert.Null(Host.Find("FarCrate").GetComponent<Rigidbody>());
        Assert.Equal(new Vector3(-2.5f, 0.5f, 10), T("PlainCrate").position);
    }

    [Fact]
    public void RocketAtTheSkyExplodesAfterEightSecondsWhereItIs()
    {
        Host.Start("rockets");
        // Looking up with MouseY=3 aims the shell where it meets nothing, so only its timer can
        // set it off.
        Host.Step("1 MouseY=3");
        Host.Step("40");
        Host.Step("1 LeftControl");
        float fired = Time.time;
        // 470 frames are about 7.83 s at 1/60 s, still short of the 8 s timer.
        Host.Step("470");
        Assert.Null(Host.Find("Explosion(Clone)"));
        StepUntil("Explosion(Clone)");
        Assert.Equal(fired + 8, Time.time, 1);
        // The explosion appears where the shell is, and the shell is removed within 7 frames.
        Assert.Equal(T("RocketShell(Clone)").position, T("Explosion(Clone)").position);
        Host.Step("7");
        Assert.Null(Host.Find("RocketShell(Clone)"));
    }

    [Fact]
    public void HoldingFireKicksTheViewUpOnceThenTheKickFades()
    {
        Host.Start("rockets");
        Host.Step("1 MouseX=2");
        // MouseX=2 turns the player 30 degrees, 15 per unit.
        Assert.Equal(30, T("Player").eulerAngles.y, 2);
        // Holding Mouse0 for 30 frames fires only once and pitches the camera up 5 degrees, read
        // as 355.
        Host.Step("30 Mouse0");
        Assert.Equal(1, Engine.objects.Count(o => o.name == "RocketShell(Clone)"));
        Assert.Equal(355, T("LauncherCamera").localEulerAngles.x, 2);
        Host.Step("10");
        // Ten frames later the kick has partly faded back toward 0.
        Assert.InRange(T("LauncherCamera").localEulerAngles.x, 355.5f, 359.9f);
        Host.Step("50");
        Host.Step("1 MouseY=-2");
        // MouseY=-2 pitches the view down 30 degrees, and the next frame keeps it there, so the
        // faded kick no longer changes the view.
        Assert.Equal(30, T("LauncherCamera").localEulerAngles.x, 1);
        Host.Step("1");
        Assert.Equal(30, T("LauncherCamera").localEulerAngles.x, 1);
    }

    [Fact]
    public void TumblerWalksTurnsAndJumps()
    {
        Host.Start("tumble");
        Host.Step("5");
        Host.Step("30 W");
        // Thirty frames of W must carry the player past z = 253; MouseX=3 then turns it 30
        // degrees, 10 per unit, and a jump rises above 3 before landing back at y = 1.
        Assert.True(T("Player").position.z > 253);
        Host.Step("1 MouseX=3");
        Assert.Equal(30, T("Player").eulerAngles.y, 1);
        Host.Step("1");
        Host.Step("1 Space");
        Host.Step("30");
        Assert.True(T("Player").position.y > 3);
        Host.Step("80");
        Assert.Equal(1, T("Player").position.y, 2);
    }

    // Steps standing, presses Space once at frame time dt, and returns the highest point reached.
    static float JumpPeak(int standing, string dt)
    {
        Host.Start("tumble");
        Host.Step(standing.ToString());
        Host.Step("1 " + dt);
        Host.Step("1 Space");
        float peak = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.Step("1");
            peak = System.Math.Max(peak, T("Player").position.y);
        }
        return peak;
    }

    [Fact]
    public void OneSpacePressJumpsTheSameWhicheverFrameItFallsOn()
    {
        // At 1/60 s the jump after 5 standing frames sets a reference peak above 4; pressing Space
        // after 6 to 12 standing frames must reach the same peak to one decimal, and at dt 0.05
        // the peak may not be more than 0.1 higher.
        float peak = JumpPeak(5, "dt=0.016666668");
        Assert.True(peak > 4);
        for (int standing = 6; standing <= 12; standing++)
        {
            Assert.Equal(peak, JumpPeak(standing, "dt=0.016666668"), 1);
        }
        Assert.True(JumpPeak(5, "dt=0.05") < peak + 0.1f);
    }

    [Fact]
    public void TestBlockHitSetsOffATumbleThatRightsItselfInTheAir()
    {
        Host.Start("tumble");
        Host.Step("5");
        // P sets off the test block hit: within 12 frames the player moves faster than 30
        // horizontally, its rotation is unfrozen and the crash clip has played exactly once.
        Host.Step("1 P");
        Host.Step("12");
        var body = Host.Find("Player").GetComponent<Rigidbody>();
        Assert.True(new Vector2(body.velocity.x, body.velocity.z).magnitude > 30);
        Assert.False(body.freezeRotation);
        Assert.Equal("crash", Host.Find("Player").GetComponent<AudioSource>().played.Single().name);
        Host.Step("1 MouseX=2 Z");
        int frames = 0;
        // frames ends as the number of steps taken before rotation is frozen again, 0 if it
        // already is; if it never is, the loop stops after 70 steps with frames at 71, outside the
        // expected 50 to 62. Once righted, pitch and roll must be 0.
        while (!body.freezeRotation && frames++ < 70)
        {
            Host.Step("1");
        }
        Assert.InRange(frames, 50, 62);
        Assert.Equal(0, T("Player").eulerAngles.x, 2);
        Assert.Equal(0, T("Player").eulerAngles.z, 2);
    }

    [Fact]
    public void HelmetLiftsWithSpaceForFifteenSeconds()
    {
        Host.Start("tumble");
        Host.Step("5");
        Host.Step("90 W");
        // After 90 frames of W, Z and then 60 frames of Space must lift the player above 14.
        Host.Step("1 Z");
        Host.Step("60 Space");
        Assert.True(T("Player").position.y > 14);
        // 151 frames at 0.1 s add 15.1 s, so the lift has run out; the next step restores 1/60 s
        // and presses Z again, and Space must now leave the player below 9.
        Host.Step("1 dt=0.1");
        Host.Step("150");
        Host.Step("1 Z dt=0.016666668");
        Host.Step("60 Space");
        Assert.True(T("Player").position.y < 9);
    }
}
