using UnityEngine;
using static Host;

// The 2D platformer: the player, coins, a jump booster, the patrolling enemy and a flipping tile.
public static partial class Scenes
{
    const int Ground = 8;

    static void Platformer()
    {
        Add<BoxCollider2D>(Make("Floor", 0, -1, 0, 40, 1, 1, layer: Ground));
        Add<BoxCollider2D>(Make("LeftWall", -10, 4, 0, 1, 10, 1, layer: Ground));
        Add<BoxCollider2D>(Make("RightWall", 10, 4, 0, 1, 10, 1, layer: Ground));
        GameObject counter = Make("CoinCounter", 0, 6, 0);
        Add<TextMesh>(counter);
        GameObject player = Make("Player", -6, 0, 0);
        Add<Rigidbody2D>(player);
        Add<BoxCollider2D>(player);
        Add<BrarevelChar>(player, c => { c.baseSpeed = 10; c.mask = 1 << Ground; c.coinCounter = counter; });
        for (int i = 0; i < 3; i++)
        {
            Add<BoxCollider2D>(Make("Coin" + i, -2 + 2 * i, 0, 0, 0.5f, 0.5f, 1, "Coin")).isTrigger = true;
        }
        Add<BoxCollider2D>(Make("Booster", -8, 1.3f, 0, layer: 11)).isTrigger = true;
        GameObject enemy = Make("Enemy", 0, 3, 0, 1, 2.6f, 1);
        Add<Rigidbody2D>(enemy);
        Add<BoxCollider2D>(enemy);
        Add<BrarevelEnemy>(enemy, e => { e.direction = 1; e.mask = 1 << Ground; });
        var tile = new Material { name = "TileMaterial" };
        Add<Renderer>(Make("Tile", 0, 8, 1)).material = tile;
        Add<MaterialChange>(Find("Tile"), m => { m.gm = tile; m.t1 = Frame("tileA"); m.t2 = Frame("tileB"); });
    }
}
