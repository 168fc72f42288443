/*
 * Frame textures and timing that HAnimPlayer steps through, with interval in seconds per frame.
 */
using UnityEngine;

[System.Serializable]
public class HAnimation
{
    public string animName;
    public Texture2D[] frames;
    public float interval;
    public bool looping;
    public int priority;
}
