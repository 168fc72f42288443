/*
 * Flips gm's main texture between t1 and t2 every 0.5 seconds, starting on t1. Because it edits
 * the material itself, every renderer using gm changes too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Used for alternating between two textures
public class MaterialChange : MonoBehaviour
{
    public Material gm;
    public Texture2D t1;
    public Texture2D t2;
    void Start()
    {
        gm.mainTexture = t1;
        StartCoroutine(changeMaterial());
    }

    IEnumerator changeMaterial()
    {
        yield return new WaitForSeconds(0.5f);
        if (gm.mainTexture == t1)
        {
            gm.mainTexture = t2;
        }
        else
        {
            gm.mainTexture = t1;
        }
        StartCoroutine(changeMaterial());
    }
}
