/*
 * Drives the "workshop" scene. Number keys choose a tool mode whose status shows in the ItemName
 * TextMesh, Mouse0 applies it to the aimed part, and P fires the assembled weapon whose rounds
 * show in AmmoDisplay. Count tallies spawned clones by scanning Engine.objects by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorkshopTests
{
    static string Item() { return Host.Find("ItemName").GetComponent<TextMesh>().text; }
    static string Ammo() { return Host.Find("AmmoDisplay").GetComponent<TextMesh>().text; }
    static Transform T(string name) { return Host.Find(name).transform; }
    static int Count(string name) { return Engine.objects.Count(o => o.name == name); }

    static void Press(params string[] steps)
    {
        // Each given step is followed by an idle "1" step, so repeated presses of the same key are
        // separated by a step without it.
        foreach (string step in steps)
        {
            Host.Step(step);
            Host.Step("1");
        }
    }

    [Fact]
    public void GrabCarriesTurnsAndDropsAPartButNotIntoTheWall()
    {
        Host.Start("workshop");
        Press("1 Alpha1");
        Assert.Equal("Grab mode", Item());
        Press("1 Mouse0");
        Assert.Equal("Frame (base)", Item());
        Press("1 MouseX=1");
        Assert.Equal(15, T("Frame").eulerAngles.y, 2);
        // The Frame is carried 1.5 units out, so a 15-degree turn puts it at x = 1.5 × sin 15° ≈
        // 0.388.
        Assert.Equal(1.5f * Mathf.Sin(15 * Mathf.Deg2Rad), T("Frame").position.x, 2);
        Host.Step("4 Scroll=0.1");
        // Four steps at Scroll=0.1 push it out by one unit, to 2.5 from the camera.
        Assert.Equal(2.5f, Vector3.Distance(T("Frame").position, T("PlayerCamera").position), 1);
        Host.Step("3 R Scroll=1");
        Assert.Equal(90, T("Frame").localEulerAngles.x, 1);
        Press("1 MouseX=5", "1 Mouse0");
        // Clicking while turned five units toward the wall does not drop the part.
        Assert.Equal("Frame (base)", Item());
        Press("1 MouseX=-5", "1 Mouse0");
        Assert.Equal("Dropped item", Item());
        float y = T("Frame").position.y;
        Host.Step("30");
        Assert.True(T("Frame").position.y < y - 0.5f);
    }

    [Fact]
    public void AttachRefusesANonBaseOrTheBaseItselfThenJoinsAPartNearTheBase()
    {
        Host.Start("workshop");
        Press("1 Alpha2");
        Assert.Equal("Attach mode; choose item base to attach to", Item());
        Press("1 MouseX=-1", "1 Mouse0");
        Assert.Equal("Error: the item you selected is not a base", Item());
        Press("1 MouseX=1", "1 Mouse0");
        Assert.Equal("Choose item to attach", Item());
        Press("1 Mouse0");
        // Picking the base itself as the part keeps the prompt, leaves Frame unparented and keeps
        // its Rigidbody.
        Assert.Equal("Choose item to attach", Item());
        Assert.Null(T("Frame").parent);
        Assert.NotNull(Host.Find("Frame").GetComponent<Rigidbody>());
        Press("1 MouseX=-4", "1 Mouse0");
        Assert.Equal("Items too far to attach", Item());
        Press("1 MouseX=3", "1 Mouse0");
        // With a net -1, aim rests on Barrel near the base. It joins a "Grouped Objects" parent
        // and loses its own Rigidbody.
        Assert.Equal("Attached items", Item());
        Assert.Equal("Grouped Objects", T("Barrel").parent.name);
        Assert.Null(Host.Find("Barrel").GetComponent<Rigidbody>());
        Press("1 Alpha1", "1 Mouse0");
        Assert.Equal("Grouped Objects (base)", Item());
        Press("1 MouseX=1");
        // Grabbing the group and turning it turns the attached Barrel with it.
        Assert.Equal(15, T("Barrel").eulerAngles.y, 1);
        Press("1 MouseX=-1", "1 Alpha3", "1 MouseX=1", "1 Mouse0");
        Assert.Equal("Detached objects", Item());
        Assert.Null(T("Barrel").parent);
    }

    [Fact]
    public void AssemblyNeedsAReceiverOnTheBench()
    {
        Host.Start("workshop");
        Press("1 Alpha4");
        Assert.Equal("Finished assembling weapon", Item());
        Assert.Equal("16/16", Ammo());
        Press("1 MouseX=-2", "1 Mouse0", "1 Alpha4");
        // After the click aimed two units left, assembly fails, and P then fires nothing: ammo
        // stays 16/16 and no Rocket appears.
        Assert.Equal("Error: Missing essential components", Item());
        Press("1 P");
        Assert.Equal("16/16", Ammo());
        Assert.Equal(0, Count("Rocket(Clone)"));
    }

    [Fact]
    public void ShotsHoleTheWallNotTheEnemyAndUseUpTheRoundsUntilReload()
    {
        // The fixed seed makes the number of holes repeatable.
        Random.InitState(7);
        Host.Start("workshop");
        Press("1 Alpha4");
        for (int shot = 1; shot <= 8; shot++)
        {
            Press("1 P");
            // Each shot uses two rounds, so shot 8 leaves 0/16.
            Assert.Equal(16 - 2 * shot + "/16", Ammo());
        }
        Assert.Equal(8, Count("Rocket(Clone)"));
        GameObject[] holes = Engine.objects.FindAll(o => o.name == "BulletHole(Clone)").ToArray();
        Assert.InRange(holes.Length, 1, 7);
        // Every hole lies in the wall plane at x 1.7, and none is on the enemy.
        Assert.All(holes, h => Assert.Equal(1.7f, h.transform.position.x, 3));
        Press("1 P");
        // With the rounds used up, P spawns no ninth rocket until R reloads.
        Assert.Equal(8, Count("Rocket(Clone)"));
        Press("1 R", "1 P");
        Assert.Equal("14/16", Ammo());
        Assert.Equal(9, Count("Rocket(Clone)"));
    }
}
