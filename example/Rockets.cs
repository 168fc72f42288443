using UnityEngine;
using static Host;

// The rocket launcher with its recoil look, and the tumbling character.
public static partial class Scenes
{
    static void Rockets()
    {
        const int Crates = 9;
        Box("Ground", 0, -5, 0, 100, 10, 100, Ground);
        Box("Wall", 0, 3, 12, 20, 6, 1, Ground);
        Box("Crate1", 0, 0.5f, 9, 1, 1, 1, Crates).tag = "Destructible";
        Box("Crate2", 2.5f, 0.5f, 10, 1, 1, 1, Crates).tag = "Destructible";
        Box("PlainCrate", -2.5f, 0.5f, 10, 1, 1, 1, Crates);
        Box("FarCrate", 8, 0.5f, 6, 1, 1, 1, Crates).tag = "Destructible";
        GameObject explosion = Engine.Prefab(Make("Explosion", 0, 0, 0, 3, 3, 3));
        GameObject rocket = Engine.Prefab(Box("RocketShell", 0, 0, 0, 0.2f, 0.2f, 0.6f));
        Add<Projectile>(rocket, p => { Set(p, "speed", 20f); Set(p, "mask", (LayerMask)(1 << Ground)); Set(p, "colMask", (LayerMask)(1 << Crates)); Set(p, "explosionObj", explosion); });
        GameObject player = Box("Player", 0, 1, 0, 1, 2, 1);
        player.tag = "Player";
        Add<MouseLook>(player).axes = MouseLook.RotationAxes.MouseX;
        GameObject cam = Make("LauncherCamera", 0, 0.3f, 0, parent: player);
        Add<Camera>(cam);
        Set(Add<Rocket>(cam), "rocketL", rocket);
        Add<MLookRecoil>(cam).axes = MLookRecoil.RotationAxes.MouseY;
    }

    static void Tumble()
    {
        Box("Ground", 250, -5, 250, 500, 10, 500, Ground);
        GameObject player = Box("Player", 250, 1, 250, 1, 2, 1);
        player.tag = "Player";
        Add<Rigidbody>(player);
        Add<AudioSource>(player);
        GameObject block = Box("TestBlock", 240, 2, 240, 3, 4, 2);
        Add<Rigidbody>(block).mass = 10;
        Add<RBChar>(player, c => { c.mask = 1 << Ground; c.testBlock = block; c.everyFucking2008videoever = new AudioClip { name = "crash" }; });
        Make("PlayerCamera", 0, 0.3f, 0, tag: "MainCamera", parent: player);
        Box("WingHelmet", 250, 1, 262, 1, 1, 1).tag = "WingHelmet";
        Find("WingHelmet").GetComponent<BoxCollider>().isTrigger = true;
    }
}
