/*
 * Plays the platformer scene and checks running, sliding to a stop, jumping, coin pickup, the
 * one-use booster, an enemy that patrols between walls, and a tile texture that flips on a timer.
 * Every test starts the scene afresh and reads positions through Host.Find after fixed frame
 * counts at 1/60 s per frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformerTests
{
    static Vector3 At(string name) { return Host.Find(name).transform.position; }

    [Fact]
    public void RunningRightCollectsTheCoinsInTheWay()
    {
        Host.Start("platformer");
        Host.Step("1");
        Assert.Equal("Coins: 0", Host.Find("CoinCounter").GetComponent<TextMesh>().text);
        float start = At("Player").x;
        // Thirty frames of D move the player 4.5 to 5.5 units and past the first coin; thirty more
        // must pick up the other two and remove every Coin-tagged object.
        Host.Step("30 D");
        Assert.InRange(At("Player").x - start, 4.5f, 5.5f);
        Assert.Equal("Coins: 1", Host.Find("CoinCounter").GetComponent<TextMesh>().text);
        Host.Step("30 D");
        Assert.Equal("Coins: 3", Host.Find("CoinCounter").GetComponent<TextMesh>().text);
        Assert.DoesNotContain(Engine.objects, o => o.tag == "Coin");
        // Thirty frames of A must bring the player back below x = 4.
        Host.Step("30 A");
        Assert.True(At("Player").x < 4);
    }

    [Fact]
    public void ReleasedPlayerSlidesOnAndStops()
    {
        Host.Start("platformer");
        Host.Step("20 D");
        float released = At("Player").x;
        // Three frames after D is released the player is still moving, and within 45 frames it has
        // come to rest.
        Host.Step("3");
        Assert.True(At("Player").x > released);
        Host.Step("42");
        float stopped = At("Player").x;
        Host.Step("30");
        Assert.Equal(stopped, At("Player").x);
    }

    [Fact]
    public void JumpRisesAndLandsOnTheFloor()
    {
        Host.Start("platformer");
        Host.Step("5");
        Host.Step("1 Space");
        // Twenty-nine frames after Space the player is near the top, 1.3 to 1.6 high, and 60
        // frames later back at y = 0; a jump in place must leave the booster in the scene.
        Host.Step("29");
        Assert.InRange(At("Player").y, 1.3f, 1.6f);
        Host.Step("60");
        Assert.Equal(0, At("Player").y, 3);
        Assert.NotNull(Host.Find("Booster"));
    }

    [Fact]
    public void BoosterRestartsTheJumpOnceAndIsRemoved()
    {
        Host.Start("platformer");
        Host.Step("12 A");
        Host.Step("40");
        Host.Step("1 Space");
        float highest = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.Step("1");
            // Clamping to [highest, 99] keeps a running maximum of y; a peak above 1.6 is beyond a
            // plain jump's 1.3 to 1.6, so the booster must have restarted the jump.
            highest = Mathf.Clamp(At("Player").y, highest, 99);
        }
        Assert.Null(Host.Find("Booster"));
        Assert.True(highest > 1.6f);
    }

    [Fact]
    public void EnemyLandsWalksAndTurnsAtTheWalls()
    {
        Host.Start("platformer");
        Host.Step("60");
        // After 60 frames the enemy has landed at y = 0.8; 6 more frames of walking move it 0.5, 5
        // units per second.
        Assert.Equal(0.8f, At("Enemy").y, 3);
        float x = At("Enemy").x;
        Host.Step("6");
        Assert.Equal(0.5f, At("Enemy").x - x, 1);
        // A turn is counted when this frame's displacement and the previous one have opposite
        // signs, so their product is negative; over 300 frames the enemy must stay within ±8.3 and
        // on the ground, and turn exactly twice.
        int turns = 0;
        for (int i = 0; i < 300; i++)
        {
            float before = x;
            x = At("Enemy").x;
            Host.Step("1");
            turns += (At("Enemy").x - x) * (x - before) < 0 ? 1 : 0;
            Assert.InRange(At("Enemy").x, -8.3f, 8.3f);
            Assert.Equal(0.8f, At("Enemy").y, 3);
        }
        Assert.Equal(2, turns);
    }

    [Fact]
    public void EnemyPutBackUpAfterLandingFallsFromRestAgain()
    {
        Host.Start("platformer");
        Host.Step("10");
        // Records how far the enemy drops from y = 3 in its first 10 frames.
        float firstDrop = 3 - At("Enemy").y;
        Host.Step("50");
        Assert.Equal(0.8f, At("Enemy").y, 3);
        // Lifting it back to y = 3 after it has landed must give the same 10-frame drop, so the
        // fall starts again from rest.
        Host.Find("Enemy").transform.position = new Vector3(At("Enemy").x, 3, 0);
        Host.Step("10");
        Assert.Equal(firstDrop, 3 - At("Enemy").y, 1);
    }

    [Fact]
    public void TileTextureFlipsEveryHalfSecond()
    {
        Host.Start("platformer");
        // Samples the tile texture every 30 frames, half a second, and expects it to alternate
        // starting from tileA.
        var textures = Enumerable.Range(0, 4).Select(i => { Host.Step("30"); return Host.Find("Tile").GetComponent<Renderer>().material.mainTexture.name; }).ToArray();
        Assert.Equal(new[] { "tileA", "tileB", "tileA", "tileB" }, textures);
    }
}
