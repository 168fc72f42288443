/*
 * Plays an HAnimation by swapping the material's mainTexture every interval seconds. Each
 * coroutine step schedules the next, and ReceiveAnimation stops any animation already running.
 */
using UnityEngine;

public class HAnimPlayer : MonoBehaviour
{

    private Renderer myRend;
    private HAnimation hA;
    private int frame;

    private void Start()
    {
        myRend = gameObject.GetComponent<Renderer>();
    }

    public void ReceiveAnimation(HAnimation anim)
    {
        StopAllCoroutines();
        frame = 0;
        hA = anim;
        myRend.material.mainTexture = hA.frames[0];
        StartCoroutine(frameNext());
    }

    System.Collections.IEnumerator frameNext()
    {
        yield return new WaitForSeconds(hA.interval);
        frame++;
        // A non-looping animation stays on its last frame; a looping one wraps back to frame 0.
        if (frame <= hA.frames.Length - 1)
        {
            myRend.material.mainTexture = hA.frames[frame];
            StartCoroutine(frameNext());
        }
        else if (hA.looping)
        {
            frame = 0;
            myRend.material.mainTexture = hA.frames[0];
            StartCoroutine(frameNext());
        }
    }
}
