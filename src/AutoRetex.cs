using UnityEngine;

// This is a specifically made script that will take any LARGE AREA plane (or cube) and make the texture repeat / not stretch at all.
// That means I don't need to worry about planes with resized textures.
// This is better than cloning and scaling and replacing a whole bunch of objects.
public class AutoRetex : MonoBehaviour {
    private Material fixedMaterial;
    private Renderer myRenderer;

    void Start () {
        myRenderer = gameObject.GetComponent<Renderer>();
        // The tiling is set on a separate copy, so other objects sharing the material keep their
        // own tiling.
        fixedMaterial = new Material(myRenderer.material);
        // Tiling is a quarter of the local scale. For example, a plane scaled 40 by 8 repeats its
        // texture 10 by 2 times. Scale z is ignored.
        fixedMaterial.mainTextureScale = new Vector2(gameObject.transform.localScale.x * 0.25f, gameObject.transform.localScale.y * 0.25f);
        myRenderer.material = fixedMaterial;
	}
}
