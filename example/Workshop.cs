using UnityEngine;
using static Host;

// The weapon workshop: parts on a bench in an arc in front of the player, each a whole number of
// 15 degree mouse turns from the base straight ahead; the wall is to the right.
public static partial class Scenes
{
    static GameObject Part(string name, string category, float degrees, float distance, float stat1, float stat2, float stat3 = 0, GameObject stat4 = null)
    {
        float a = degrees * Mathf.Deg2Rad;
        GameObject p = Box(name, distance * (float)System.Math.Sin(a), 1.55f, distance * (float)System.Math.Cos(a), 0.3f, 0.3f, 0.3f, 10);
        p.tag = category;
        Add<Rigidbody>(p);
        Add<Specs>(p, s => { s.category = category; s.stat1 = stat1; s.stat2 = stat2; s.stat3 = stat3; s.stat4 = stat4; });
        return p;
    }

    static void Workshop()
    {
        Box("Floor", 0, -0.5f, 0, 20, 1, 20, Ground);
        Box("Wall", 1.85f, 2, 0, 0.3f, 4, 10, Ground);
        GameObject bench = Box("WorkBench", 0, 0.7f, 1.5f, 5, 1.4f, 1);
        GameObject player = Make("Player", 0, 1, 0);
        GameObject cam = Make("PlayerCamera", 0, 0.6f, 0, tag: "MainCamera", parent: player);
        Add<MouseLook>(cam);
        Add<TextMesh>(Make("ItemName", 0, 2.5f, 2, parent: player));
        Add<TextMesh>(Make("AmmoDisplay", 0, 2.3f, 2, parent: player));
        var pickup = Add<Pickup>(player);
        Set(pickup, "mask", (LayerMask)(1 << Ground));
        Set(pickup, "dropen", (LayerMask)(1 << 10));
        Set(pickup, "itemName", Find("ItemName"));
        Set(pickup, "ammoDisplay", Find("AmmoDisplay"));
        Set(pickup, "workBench", bench);
        Set(pickup, "bulletHole", Engine.Prefab(Make("BulletHole", 0, 0, 0, 0.05f, 0.05f, 0.05f)));

        Part("Frame", "base", 0, 1.5f, 0, 0);
        GameObject barrel = Part("Barrel", "barrel", -15, 1.553f, 1, 0.15f);
        Make("Muzzle", 0, 2, 0, tag: "projhole", parent: barrel).transform.eulerAngles = new Vector3(0, 90, 0);
        Part("Magazine", "magazine", 15, 1.553f, 10, 12, 400);
        GameObject rocket = Make("Rocket", 0, 0, 0, 0.1f, 0.1f, 0.3f);
        Add<BoxCollider>(rocket);
        Add<Rigidbody>(rocket);
        Part("RocketMag", "magazine", 30, 1.732f, 50, 4, 300, Engine.Prefab(rocket));
        Part("Receiver", "receiver", -30, 1.732f, 6, 0);
        Part("Scope", "scope", -60, 2.4f, 0, 0);
        Make("Enemy", 1.1f, 2.15f, 1.5f, 0.2f, 0.2f, 0.2f, "enemy");
        Add<BoxCollider>(Find("Enemy"));
    }
}
