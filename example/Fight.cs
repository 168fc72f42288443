using UnityEngine;
using UnityEngine.UI;
using static Host;

// The fighting game: the character select menu and the round.
public static partial class Scenes
{
    static void SFMenus()
    {
        var menu = Add<SFGMenus>(Make("Menu", 0, 0, 0));
        menu.p1 = Add<Image>(Make("P1Cursor", -465, 73, 3.8f), i => i.sprite = new Sprite { name = "p1cursor" });
        menu.p2 = Add<Image>(Make("P2Cursor", -465, 73, 3.8f), i => i.sprite = new Sprite { name = "p2cursor" });
    }

    static GameObject Projectile(string name, float damage, float size)
    {
        GameObject p = Make(name, 0, 0, 0, size, size * 0.5f, 1, "projectile");
        Add<BoxCollider2D>(p).isTrigger = true;
        Add<LinearProjectile>(p, l => { l.damage = damage; l.autoDestroyTime = 2; });
        return Engine.Prefab(p);
    }

    static void Fight()
    {
        string[] names = { "Ember", "Blade", "Hawk", "Volt", "Tank" };
        string[,] attacks = { { "DebugFireball", "Sword" }, { "Sword", "DoAWeirdAssAnimation" }, { "Arrow", "Sword" }, { "TracerShot", "DebugFireball" }, { "Bullet", "Arrow" } };
        var database = Add<SFDatabase>(Make("Characters", 0, 0, 0));
        database.database = new CharacterData[5];
        var anims = new HAnimation[6];
        anims[0] = new HAnimation { animName = "weird", frames = new[] { Frame("weird0"), Frame("weird1"), Frame("weird2") }, interval = 0.1f };
        for (int i = 0; i < 5; i++)
        {
            database.database[i] = new CharacterData
            {
                characterName = names[i], charIcon = new Sprite { name = names[i] + "Icon" }, idleAnim = i + 1,
                topSpeed = 4 + i, acceleration = 20, fallSpeed = 20, jumpHeight = 8 + i,
                a1cooldown = 0.5f + 0.1f * i, a2cooldown = 1, size = new Vector2(0.8f + 0.1f * i, 1.6f + 0.1f * i),
                attack1 = attacks[i, 0], attack2 = attacks[i, 1]
            };
            anims[i + 1] = new HAnimation { animName = names[i] + "Idle", frames = new[] { Frame(names[i] + "Idle0"), Frame(names[i] + "Idle1") }, interval = 0.25f, looping = true };
        }
        database.projectiles = new[] { Projectile("Fireball", 10, 0.5f), Projectile("SwordSlash", 25, 1), Projectile("ArrowShot", 15, 0.6f),
            Projectile("Tracer", 5, 0.3f), Engine.Prefab(Make("DeathEffect", 0, 0, 0)), Projectile("BulletShot", 20, 0.2f) };
        Add<HAnimationDatabase>(Make("Animations", 0, 0, 0)).animations = anims;

        var manager = Add<SFGameManager>(Make("GameManager", 0, 0, 0), m => m.characterContainer = database.gameObject);
        manager.p1name = Add<Text>(Make("P1Name", -300, 200, 0));
        manager.p2name = Add<Text>(Make("P2Name", 300, 200, 0));
        manager.p1Health = Add<Image>(Make("P1Health", -300, 180, 0));
        manager.p2Health = Add<Image>(Make("P2Health", 300, 180, 0));
        manager.announcer = Add<Text>(Make("Announcer", 0, 0, 0));
        manager.timer = Add<Text>(Make("Timer", 0, 220, 0));

        Add<BoxCollider2D>(Make("Floor", 0, -1, 0, 30, 1, 1));
        var fighters = new GameObject[2];
        for (int p = 0; p < 2; p++)
        {
            GameObject f = fighters[p] = Make("P" + (p + 1), p == 0 ? -3 : 3, 0.5f, 0);
            Add<Rigidbody2D>(f);
            Add<BoxCollider2D>(f);
            GameObject graphics = Make("P" + (p + 1) + "Graphics", 0, 0, 0, parent: f);
            Add<Renderer>(graphics);
            Add<HAnimPlayer>(graphics);
            Add<SFChar>(f, c => { c.player = p; c.graphics = graphics; c.icon = Add<Image>(Make("P" + (p + 1) + "Icon", p == 0 ? -400 : 400, 200, 0)); });
        }
        Add<Camera>(Make("Camera", 0, 0, -1));
        Add<SFCam>(Find("Camera"), c => { c.target1 = fighters[0]; c.target2 = fighters[1]; });
    }

    static Texture2D Frame(string name) { return new Texture2D(1, 1) { name = name }; }
}
