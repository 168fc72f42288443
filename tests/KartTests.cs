/*
 * Checks the kart scenes: the menu kart's timed crossings with camera and sun drift, driving,
 * jumping and stopping on flat ground and on a ramp, wall texture tiling, and race standings.
 * Expected distances assume 1/60 s per frame, so 60 frames stand for one second. The race test
 * resets two static waypoint counters first, because they keep their values between tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KartTests
{
    static Transform T(string name) { return Host.Find(name).transform; }
    static string Place(string name) { return Host.Find(name).GetComponent<TextMesh>().text; }

    [Fact]
    public void MenuKartCrossesEverySixSecondsInANewColourAndLane()
    {
        Host.Start("kartmenu");
        Host.Step("90");
        Color first = Host.Find("Body").GetComponent<Renderer>().material.color;
        Assert.Equal(first, Host.Find("Spoiler").GetComponent<Renderer>().material.color);
        Assert.Equal(Color.white, Host.Find("Driver").GetComponent<Renderer>().material.color);
        float lane = T("Kart").localPosition.z;
        Assert.InRange(lane, 4.13f, 19.1f);
        // The kart travels from x = -22.9 to 23.12, a span of 46.02; after 90 frames it must be 9%
        // to 10% of the way across.
        Assert.InRange(T("Kart").localPosition.x, -22.9f + 46.02f * 0.09f, -22.9f + 46.02f * 0.1f);
        Host.Step("300");
        // By 390 frames (6.5 s) it has reached the far end, and by 7.5 s a new crossing has begun
        // with a different body colour and lane.
        Assert.Equal(23.12f, T("Kart").localPosition.x, 3);
        Host.Step("60");
        Assert.NotEqual(first, Host.Find("Body").GetComponent<Renderer>().material.color);
        Assert.NotEqual(lane, T("Kart").localPosition.z);
        // The camera is expected to drift 40 units over 20 s and the sun to turn 30.738 degrees
        // over 184 s, both linearly: at 7.5 s that gives -990 + 15 = -975 and -207.018 + 1.253.
        Assert.Equal(-990 + 40 * 7.5f / 20, T("MenuCamera").position.x, 1);
        Assert.Equal(Quaternion.Euler(-207.018f + 30.738f * 7.5f / 184, 0, 0) * Vector3.up, T("Sun").up);
        // Another 401 frames at 0.5 s add 200.5 s, past both durations, so the camera and sun must
        // stop at their end values, -990 + 40 = -950 and -207.018 + 30.738 = -176.28.
        Host.Step("1 dt=0.5");
        Host.Step("400");
        Assert.Equal(-950, T("MenuCamera").position.x);
        Assert.Equal(Quaternion.Euler(-176.28f, 0, 0) * Vector3.up, T("Sun").up);
    }

    [Fact]
    public void KartAcceleratesTurnsWithSpeedJumpsAndStops()
    {
        Host.Start("kart");
        // Steering while standing still must not turn the kart.
        Host.Step("30 D");
        Assert.Equal(0, T("Kart").eulerAngles.y);
        Host.Step("60 W");
        Assert.InRange(T("Kart").position.z, 2.3f, 2.7f);
        Host.Step("360 W");
        float z = T("Kart").position.z;
        Host.Step("60 W");
        // After 420 frames of W the kart is at top speed and covers 25 units in 60 frames, that is
        // 25 units per second.
        Assert.Equal(25, T("Kart").position.z - z, 0);
        Host.Step("10 W D");
        Assert.InRange(T("Kart").eulerAngles.y, 17.5f, 22.5f);
        Host.Step("1 Space");
        Host.Step("15");
        float top = T("Kart").position.y;
        Assert.True(top > 1.5f);
        // A second Space at the top of the jump must not hold the kart up: it falls back to a
        // height of 1 and, after 400 idle frames, stops completely.
        Host.Step("1 Space");
        Host.Step("60");
        Assert.True(T("Kart").position.y < top);
        Assert.Equal(1, T("Kart").position.y, 2);
        Host.Step("400");
        Vector3 stopped = T("Kart").position;
        Host.Step("10");
        Assert.Equal(stopped, T("Kart").position);
    }

    [Fact]
    public void WallTilesItsOwnCopyOfTheMaterial()
    {
        Host.Start("kart");
        Host.Step("1");
        Material wall = Host.Find("Wall").GetComponent<Renderer>().material, ground = Host.Find("Ground").GetComponent<Renderer>().material;
        // Only the wall's material is tiled 10 by 2; the ground keeping 1 by 1 shows that the
        // change did not reach its material.
        Assert.Equal(new Vector2(10, 2), wall.mainTextureScale);
        Assert.Equal(new Vector2(1, 1), ground.mainTextureScale);
        Assert.Equal("concrete", wall.mainTexture.name);
    }

    [Fact]
    public void SlopeKartRidesTheRampAndLandsBeyondIt()
    {
        Host.Start("slope");
        // Sixty frames of W move the slope kart 5 units, and on flat ground it rides 0.4 above the
        // surface.
        Host.Step("60 W");
        Assert.Equal(5, T("SlopeKart").position.z, 0);
        Host.Step("50 W");
        Assert.Equal(0.4f, T("SlopeKart").position.y, 3);
        Host.Step("60 W");
        // On the ramp its pitch reads 345, a 15 degree tilt, and its height must follow the ramp
        // surface, which rises by sin 15° per unit of z past 20, plus the same 0.4.
        Assert.Equal(345, T("SlopeKart").eulerAngles.x, 0);
        Vector3 p = T("SlopeKart").position;
        float rampTop = 1.053f + (0.25f + (p.z - 20) * Mathf.Sin(15 * Mathf.Deg2Rad)) / Mathf.Sin(75 * Mathf.Deg2Rad);
        Assert.Equal(rampTop + 0.4f, p.y, 1);
        Host.Step("60 W");
        Host.Step("20");
        // Past the ramp, beyond z = 25, it must be back at 0.4 and level.
        Assert.True(T("SlopeKart").position.z > 25);
        Assert.Equal(0.4f, T("SlopeKart").position.y, 3);
        Assert.Equal(0, T("SlopeKart").eulerAngles.x, 1);
        // After 120 frames of S the kart reverses at a steady 7.5 units per second; A while
        // reversing must turn its yaw to about 243.
        Host.Step("120 S");
        float z = T("SlopeKart").position.z;
        Host.Step("60 S");
        Assert.Equal(-7.5f, T("SlopeKart").position.z - z, 1);
        Host.Step("60 A");
        Assert.InRange(T("SlopeKart").eulerAngles.y, 238, 248);
    }

    [Fact]
    public void RaceStandingsSwapWhenThePlayerOvertakes()
    {
        // Both counters are static and keep their values between tests, so they are reset before
        // the scene starts.
        WaypointTestChar.waypoint = WaypointEnemy.enemwayPoint = 0;
        Host.Start("race");
        Host.Step("60");
        Assert.Equal(new[] { "2nd", "1st" }, new[] { Place("P1Place"), Place("P2Place") });
        // Forty frames of UpArrow must put P1 ahead while the enemy is still at waypoint 0.
        Host.Step("40 UpArrow");
        Assert.Equal(0, WaypointEnemy.enemwayPoint);
        Assert.Equal(new[] { "1st", "2nd" }, new[] { Place("P1Place"), Place("P2Place") });
        Host.Step("80 UpArrow");
        Assert.Equal(1, WaypointTestChar.waypoint);
        Assert.Equal(new[] { "1st", "2nd" }, new[] { Place("P1Place"), Place("P2Place") });
        // Left idle, P1 falls behind once the enemy reaches waypoint 2.
        Host.Step("400");
        Assert.Equal(2, WaypointEnemy.enemwayPoint);
        Assert.Equal(new[] { "2nd", "1st" }, new[] { Place("P1Place"), Place("P2Place") });
    }
}
