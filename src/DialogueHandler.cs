/*
 * Shows dialogue chains one line at a time. ReceiveChain starts at the first line. ReceiveDialogue
 * sets the name and image, then ScrollAndShow types the text out with a voice blip for each
 * visible non-space character. Once typing ends, E advances through ProgressChain, and lines
 * without freezeControl also advance by themselves after a second. Past the last line,
 * CloseDialogue hides the canvas and clears active shortly after.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class Dialogue
{
    /// <summary>
    /// These defaults show only for fields a line leaves unset.
    /// </summary>
    public string characterName = "Good job you made the game fuck up";
    public Color nameColor = Color.green;
    public string speakText = "Really, you did. This text is what shows if there is no text to load";
    public float voicePitch;
    public Sprite charImage;
    /// <summary>
    /// When true, the player is frozen and the line waits for E. When false, the player can move
    /// and the line moves on by itself.
    /// </summary>
    public bool freezeControl;
}
[System.Serializable]
public class DialogueChain
{
    public Dialogue[] chain;
}

public class DialogueHandler : MonoBehaviour
{
    public static DialogueHandler instance;
    public bool active;
    private bool waitNext;
    private float textSpeed;

    public CanvasGroup dialogueCanv;
    public Text charName;
    public Text charLog;
    public Image charImage;

    public AudioClip talkSound;
    private AudioSource myAudio;
    private DialogueChain currentChain;
    private Dialogue currentLog;
    private int chainLog;

    public DialogueChain testC;

    private void Awake()
    {
        // Only the first instance registers itself and caches its AudioSource.
        if (instance == null)
        {
            instance = this;
            myAudio = gameObject.GetComponent<AudioSource>();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            ReceiveChain(testC);
        }

        if (!active)
        {
            return;
        }

        if (Input.GetKey(KeyCode.E))
        {
            // Holding E halves every pause, so the text types twice as fast.
            textSpeed = 0.5f;
        }
        else
        {
            textSpeed = 1f;
        }

        // E moves on only once typing has finished; mid-line it only speeds up the text.
        if (waitNext && Input.GetKeyDown(KeyCode.E))
        {
            ProgressChain();
        }
    }

    public void ReceiveChain(DialogueChain log)
    {
        currentChain = log;
        chainLog = 0;
        active = true;
        dialogueCanv.alpha = 1;
        // The chain must hold at least one line, because the first is shown at once.
        ReceiveDialogue(log.chain[0]);
    }

    public void ReceiveDialogue(Dialogue log)
    {
        // Stops a running typewriter or AutoNext, so an earlier line can't keep writing or advance
        // the chain twice.
        StopAllCoroutines();
        if (CharRB.instance != null)
        {
            CharRB.instance.SetControl(log.freezeControl);
        }
        currentLog = log;
        charLog.text = null;
        if (log.charImage != null)
        {
            charImage.sprite = log.charImage;
        }
        charName.text = log.characterName;
        // Forces the name opaque, and this writes into the stored Dialogue itself.
        log.nameColor.a = 1;
        charName.color = log.nameColor;
        StartCoroutine(ScrollAndShow());
    }

    public void CloseDialogue()
    {
        // Because active stays true for 0.05 s, an E press in the frame that closes the dialogue
        // can't reopen a sign through CharRB.
        StartCoroutine(Deactivate());
        if (CharRB.instance != null)
        {
            CharRB.instance.SetControl(false);
        }
        dialogueCanv.alpha = 0;
    }

    void ProgressChain()
    {
        chainLog++;
        // With 3 lines, indexes 0 to 2 are shown, and reaching 3 closes the dialogue.
        if (chainLog <= currentChain.chain.Length - 1)
        {
            ReceiveDialogue(currentChain.chain[chainLog]);
        }
        else
        {
            CloseDialogue();
        }
    }

    IEnumerator ScrollAndShow()
    {
        waitNext = false;
        for (int i = 0; i < currentLog.speakText.Length; i++)
        {
            string character = currentLog.speakText.Substring(i, 1);
            // "@" is a silent pause marker: it is never shown and waits 0.25 s, scaled by
            // textSpeed.
            if (character != "@")
            {
                charLog.text = charLog.text + character;
                if (character != " ")
                {
                    myAudio.pitch = currentLog.voicePitch + Random.Range(-0.1f, 0.1f);
                    myAudio.PlayOneShot(talkSound);
                }
            }
            else
            {
                yield return new WaitForSeconds(0.25f * textSpeed);
                continue;
            }
            // "Hi." takes 0.025 + 0.025 + 0.25 = 0.3 s at normal speed.
            if (character == "." || character == "!" || character == "?")
            {
                yield return new WaitForSeconds(0.25f * textSpeed);
            }
            else if (character == ",")
            {
                yield return new WaitForSeconds(0.1f * textSpeed);
            }
            else
            {
                yield return new WaitForSeconds(0.025f * textSpeed);
            }
        }
        // Only now does E advance, and only lines that don't freeze control start the one-second
        // auto advance.
        waitNext = true;
        if (!currentLog.freezeControl)
        {
            StartCoroutine(AutoNext());
        }
    }

    IEnumerator AutoNext()
    {
        yield return new WaitForSeconds(1);
        ProgressChain();
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(0.05f);
        active = false;
    }
}
