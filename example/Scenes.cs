using UnityEngine;
using static Host;

// The scenes, built in code under the names the scripts load them by.
public static partial class Scenes
{
    public static void Register()
    {
        Engine.scenes["npc"] = () => Add<RandNPC>(Make("NPC", 0, 0, 0));
        Engine.scenes["mapexport"] = MapExport;
        Engine.scenes["logic"] = () => Add<indLogic>(Make("Logic", 0, 0, 0));
        Engine.scenes["navmesh"] = NavMesh;
        Engine.scenes["SFMenus"] = SFMenus;
        Engine.scenes["2dMovement"] = Fight;
        Engine.scenes["platformer"] = Platformer;
        Engine.scenes["kartmenu"] = KartMenu;
        Engine.scenes["kart"] = KartTrack;
        Engine.scenes["slope"] = Slope;
        Engine.scenes["race"] = Race;
        Engine.scenes["fps"] = Fps;
        Engine.scenes["workshop"] = Workshop;
        Engine.scenes["rockets"] = Rockets;
        Engine.scenes["tumble"] = Tumble;
    }

    public static void MapExport()
    {
        Add<XMLWriter>(Make("Map", 0, 0, 0));
        string[] names = { "solid", "ice", "bouncy" };
        for (int i = 0; i < names.Length; i++)
        {
            Add<Renderer>(Make(names[i], i * 2, 0, 1, 2, 1, 1, "block")).material.color = new Color(i * 0.5f, 0.2f, 1 - i * 0.5f);
        }
        Make("1", 0, 1, 0, tag: "thing");
        Make("2", 3, 1, 0, tag: "thing");
    }

    static void NavMesh()
    {
        GameObject walker = Make("Walker", 0, 0, 0);
        walker.transform.eulerAngles = new Vector3(0, 90, 0);
        Add<NavMeshAgent>(walker);
        Add<NMControl>(walker);
    }
}
