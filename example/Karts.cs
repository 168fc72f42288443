using UnityEngine;
using static Host;

// The kart games: the attract menu, the kart, the slope kart and the race standings.
public static partial class Scenes
{
    static void KartMenu()
    {
        GameObject sun = Make("Sun", 0, 20, 0);
        GameObject kart = Make("Kart", -22.9f, -4.06f, 10);
        Add<Renderer>(Make("Driver", 0, 0.5f, 0, tag: "Driver", parent: kart));
        Add<Renderer>(Make("Body", 0, 0, 0, 1, 0.5f, 2, "Frame", parent: kart));
        Add<Renderer>(Make("Spoiler", 0, 0.4f, -0.9f, 1, 0.1f, 0.2f, "Frame", parent: kart));
        Add<CameraSlow>(Make("MenuCamera", -990, 2, -10), c => { c.sun = sun; c.kart = kart; c.endPoint = -950; c.duration = 20; });
    }

    static GameObject Box(string name, float x, float y, float z, float sx, float sy, float sz, int layer = 0)
    {
        GameObject o = Make(name, x, y, z, sx, sy, sz, layer: layer);
        Add<BoxCollider>(o);
        return o;
    }

    static void KartTrack()
    {
        var concrete = new Material { name = "Concrete", mainTexture = Frame("concrete") };
        Add<Renderer>(Box("Ground", 0, -0.5f, 0, 600, 1, 600)).material = concrete;
        GameObject wall = Make("Wall", -12, 4, 0, 40, 8, 1);
        wall.transform.eulerAngles = new Vector3(0, 90, 0);
        Add<Renderer>(wall).material = concrete;
        Add<AutoRetex>(wall);
        GameObject kart = Box("Kart", 0, 1, 0, 1.2f, 2, 2.4f);
        Add<Rigidbody>(kart);
        Add<Car>(kart);
    }

    static void Slope()
    {
        Box("Ground", 0, -0.5f, 0, 60, 1, 200, Ground);
        Box("Ramp", 0, 1.053f, 20, 6, 0.5f, 10, Ground).transform.eulerAngles = new Vector3(-15, 0, 0);
        GameObject kart = Make("SlopeKart", 0, 0.4f, 0);
        Add<Rigidbody>(kart);
        Add<SlopeVehicle>(kart, s => { s.mask = 1 << Ground; s.cd = new CarData { topSpeed = 10, acceleration = 10, handling = 2, brakePower = 20 }; });
    }

    static void Race()
    {
        var waypoints = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            waypoints[i] = Box(i.ToString(), 0, 0, i * 5, 10, 2, 0.5f);
            waypoints[i].tag = "waypoint";
            waypoints[i].GetComponent<BoxCollider>().isTrigger = true;
        }
        GameObject player = Box("PlayerRacer", -2, 0, 0, 1, 1, 1);
        Add<Rigidbody>(player).useGravity = false;
        Set(Add<WaypointTestChar>(player), "waypoints", waypoints);
        GameObject enemy = Box("EnemyRacer", 2, 0, 0, 1, 1, 1);
        Add<Rigidbody>(enemy).useGravity = false;
        Set(Add<WaypointEnemy>(enemy), "waypoints", waypoints);
        Add<TextMesh>(Make("P1Place", -2, 3, 0));
        Add<TextMesh>(Make("P2Place", 2, 3, 0));
        Add<WaypointGameManager>(Make("RaceManager", 0, 0, 0), m => { m.player1text = Find("P1Place"); m.player2text = Find("P2Place"); });
    }
}
