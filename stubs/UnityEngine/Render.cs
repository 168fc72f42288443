// Stand-in for what the game engine shows and plays: renderers, materials, text, cameras, sound
// and the UI. They only hold their values. Only what the scripts in src/ and the example call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here, unlike Unity, where reading material makes a per-renderer copy.
        /// </summary>
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// Only records the clip, unlike Unity, which plays it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = Color.white;
        public int fontSize = 14;
        public Transform rectTransform { get { return transform; } }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Transform rectTransform { get { return transform; } }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
