/*
 * Plays the fighting game through its character menu and through 2dMovement rounds, checking the
 * fighters, the announcer text, spawned effects and the return to the menu. Most round tests first
 * step 185 frames, about three seconds at 1/60 s, so the countdown is over before input is
 * expected to count. In these tests P1 is driven with W, D, C and V, and P2 with the arrow keys,
 * Comma and Period.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    static string Announcer() { return Host.Find("Announcer").GetComponent<Text>().text; }
    static float X(string name) { return Host.Find(name).transform.position.x; }
    /// <summary>
    /// Counts live objects by name; used here for spawned clones such as Fireball(Clone).
    /// </summary>
    static int Count(string name) { return Engine.objects.Count(o => o.name == name); }

    [Fact]
    public void MenuFirstAndLastSlotsFightAsThoseCharacters()
    {
        Host.Start("SFMenus");
        // Each D press is followed by an empty step, so the next D counts as a new press rather
        // than a held key.
        for (int i = 0; i < 5; i++)
        {
            Host.Step("1 D");
            Host.Step("1");
        }
        Host.Step("1 LeftArrow");
        Assert.Equal(415, X("P1Cursor"));
        Assert.Equal(-465, X("P2Cursor"));
        Host.Step("1 Return");
        Host.Step("1");
        // Confirming with Return must load the fight without logging an error, and the fighters,
        // the P1 icon, P2's graphics scale and both name labels must match the chosen slots.
        Assert.Empty(Engine.log);
        Assert.Equal("Tank", Host.Find("P1").GetComponent<SFChar>().cd.characterName);
        Assert.Equal("TankIcon", Host.Find("P1Icon").GetComponent<Image>().sprite.name);
        Assert.Equal("Ember", Host.Find("P2").GetComponent<SFChar>().cd.characterName);
        Assert.Equal(new Vector3(0.8f, 1.6f, 1), Host.Find("P2Graphics").transform.localScale);
        Assert.Equal("Tank", Host.Find("P1Name").GetComponent<Text>().text);
        Assert.Equal("Ember", Host.Find("P2Name").GetComponent<Text>().text);
    }

    [Fact]
    public void CountdownHoldsInputBackWhileIdleAnimationAndCameraRun()
    {
        Host.Start("2dMovement");
        Host.Step("20");
        string firstFrame = Host.Find("P1Graphics").GetComponent<Renderer>().material.mainTexture.name;
        // Through the first 155 frames the held keys must neither move P1 from x = -3 nor fire,
        // yet the idle animation must have changed the texture frame.
        Host.Step("135 D W C");
        Assert.Equal("1", Announcer());
        Assert.Equal(-3, X("P1"));
        Assert.Equal(0, Count("Fireball(Clone)"));
        Assert.NotEqual(firstFrame, Host.Find("P1Graphics").GetComponent<Renderer>().material.mainTexture.name);
        // Fifty more frames, 185 in all, end the countdown.
        Host.Step("50");
        Assert.Equal("Fight!", Announcer());
        // P1 walks right and P2 left, which turns P2 to face left with a scale x of -1; the camera
        // must sit at their midpoint and keep its size between 3 and 5.
        Host.Step("30 D LeftArrow");
        Assert.True(X("P1") > -2.5f && X("P2") < 2.5f);
        Assert.Equal(-1, Host.Find("P2").transform.localScale.x);
        Assert.Equal((X("P1") + X("P2")) / 2, X("Camera"), 3);
        Assert.InRange(Host.Find("Camera").GetComponent<Camera>().orthographicSize, 3, 5);
        Host.Step("40");
        float floor = Host.Find("P1").transform.position.y;
        // A 5-frame W jump must rise more than 0.3 and settle back to the same floor height within
        // 90 frames.
        Host.Step("5 W");
        Assert.True(Host.Find("P1").transform.position.y > floor + 0.3f);
        Host.Step("90");
        Assert.Equal(floor, Host.Find("P1").transform.position.y, 3);
    }

    [Fact]
    public void AttackDamagesTheOtherFighterOnceItsCooldownEnds()
    {
        Host.Start("2dMovement");
        Host.Step("185");
        // The second C, two frames after the first, falls inside the cooldown, so only one
        // fireball exists.
        Host.Step("1 C");
        Host.Step("1");
        Host.Step("1 C");
        Assert.Equal(1, Count("Fireball(Clone)"));
        Host.Step("80");
        Assert.Equal(0, Count("Fireball(Clone)"));
        // After 80 frames the fireball has hit and gone, leaving P2's health bar at 90%.
        Assert.Equal(0.9f, Host.Find("P2Health").transform.localScale.x, 3);
        Host.Step("1 C");
        Assert.Equal(1, Count("Fireball(Clone)"));

        // Points P2's first attack at a method SFChar does not have; the failed call must log the
        // single error below.
        Host.Find("P2").GetComponent<SFChar>().cd.attack1 = "Kick";
        Host.Step("1 Comma");
        Host.Step("1 Period");
        Assert.Equal("Error: Trying to Invoke method: SFChar.Kick couldn't be called.", Engine.log.Single());
        // The failed Kick must still start P2's cooldown, so Period right after spawns no slash
        // until 40 frames have passed.
        Assert.Equal(0, Count("SwordSlash(Clone)"));
        Host.Step("40");
        Host.Step("1 Period");
        Assert.Equal(1, Count("SwordSlash(Clone)"));
    }

    [Fact]
    public void RoundEndsInAWinAndReturnsToTheMenu()
    {
        Host.Start("2dMovement");
        Host.Step("185");
        // Four V attacks, each given 65 frames to land, must end the round with P1 winning.
        for (int i = 0; i < 4; i++)
        {
            Host.Step("1 V");
            Host.Step("65");
        }
        Assert.Equal("P1 Wins!", Announcer());
        // The loser is hidden, one death effect spawns and P2 no longer responds to LeftArrow;
        // about 190 frames after that the menu is back.
        Assert.False(Host.Find("P2Graphics").GetComponent<Renderer>().enabled);
        Assert.Equal(1, Count("DeathEffect(Clone)"));
        float x = X("P2");
        Host.Step("60 LeftArrow");
        Assert.Equal(x, X("P2"));
        Host.Step("130");
        Assert.NotNull(Host.Find("Menu"));
    }

    [Fact]
    public void RoundEndsAtTimeUp()
    {
        Host.Start("2dMovement");
        // Sets dt to 0.1 s; 1851 frames then cover 185.1 s of game time, enough for the countdown
        // and for the timer to reach 0:00.
        Host.Step("1 dt=0.1");
        Host.Step("1850");
        Assert.Equal("Time!", Announcer());
        Assert.Equal("0:00", Host.Find("Timer").GetComponent<Text>().text);
        Host.Step("40");
        Assert.NotNull(Host.Find("Menu"));
    }
}
