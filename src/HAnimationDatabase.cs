/*
 * A scene-wide animation list. PlayHAnim picks one by index and passes it to the target's
 * HAnimPlayer, which must be present.
 */
using UnityEngine;

public class HAnimationDatabase : MonoBehaviour
{
    public static HAnimationDatabase instance;
    public HAnimation[] animations;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PlayHAnim(int anim, GameObject target)
    {
        target.GetComponent<HAnimPlayer>().ReceiveAnimation(animations[anim]);
    }
}
