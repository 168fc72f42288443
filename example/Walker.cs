using UnityEngine;
using UnityEngine.UI;
using static Host;

// The first-person walker among blocks, with a sign that talks through the dialogue panel.
public static partial class Scenes
{
    static void Fps()
    {
        const int Blocks = 9, Signs = 12, PlayerLayer = 13;
        Box("Ground", 0, -5, 0, 100, 10, 100, Ground);
        GameObject player = Make("Player", 0, 1, 0, tag: "Player", layer: PlayerLayer);
        Add<CharacterController>(player);
        Add<BoxCollider>(player);
        GameObject ball = Make("TestBall", 0, 0, 0, 0.2f, 0.2f, 0.2f);
        Add<CharRB>(player, c => { c.baseSpeed = 5; c.mouseSens = 2; c.mask = (1 << Ground) | (1 << Blocks) | (1 << Signs); c.expMask = (1 << PlayerLayer) | (1 << Blocks); c.testBall = ball; });
        Make("PlayerCamera", 0, 0.635f, 0, tag: "MainCamera", parent: player);
        Box("BigBlock", 0, 1.5f, 5, 2, 3, 1, Blocks).tag = "block";
        Box("SmallBlock", 1.6f, 0.5f, 4.4f, 1, 1, 1, Blocks).tag = "block";
        Box("FarBlock", -6, 1, 6, 1, 2, 1, Blocks).tag = "block";
        GameObject sign = Box("Sign", 2, 1.5f, 0, 0.2f, 1, 1, Signs);
        sign.tag = "Sign";
        Add<DialogueContainer>(sign).dl = new DialogueChain
        {
            chain = new[]
            {
                new Dialogue { characterName = "Guide", nameColor = new Color(0.2f, 0.4f, 1), speakText = "Hi!@ Read me, please.", voicePitch = 1.2f, freezeControl = true, charImage = new Sprite { name = "guideFace" } },
                new Dialogue { characterName = "Sign", nameColor = new Color(1, 0, 0, 0.5f), speakText = "Bye now.", voicePitch = 0.8f }
            }
        };
        GameObject panel = Make("DialoguePanel", 0, -200, 0);
        Add<DialogueHandler>(panel, d =>
        {
            d.dialogueCanv = Add<CanvasGroup>(panel, g => g.alpha = 0);
            d.charName = Add<Text>(Make("CharName", -200, 50, 0, parent: panel));
            d.charLog = Add<Text>(Make("CharLog", 0, 0, 0, parent: panel));
            d.charImage = Add<Image>(Make("CharImage", -300, 0, 0, parent: panel));
            d.talkSound = new AudioClip { name = "talk" };
            d.testC = new DialogueChain { chain = new[] { new Dialogue { characterName = "Tester", speakText = "Test." } } };
        });
        Add<AudioSource>(panel);
    }
}
