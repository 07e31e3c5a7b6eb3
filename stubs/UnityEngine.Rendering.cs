// Plain stand-in for Unity's cameras, render textures, materials, animators, canvases and UI,
// TextMeshPro text, and sound. It is not the engine: nothing is drawn or heard; each clip played is
// written to the console as one line with its name. It holds only what the game's scripts and the
// example host call, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => EngineLoop.AliveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public bool useMipMap;
        public bool autoGenerateMips;
        public int antiAliasing = 1;
        public bool created { get; private set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool Create() => created = true;
        public void Release() => created = false;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        Material[] materialArray = Array.Empty<Material>();

        /// <summary>Gives a copy; a changed array takes effect only when set back.</summary>
        public Material[] materials
        {
            get => (Material[])materialArray.Clone();
            set => materialArray = (Material[])value.Clone();
        }
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string currentState { get; private set; } = "";

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void Play(string stateName) => currentState = stateName;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public bool pixelPerfect;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Play(clip);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Play(clip);

        static void Play(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Console.WriteLine("[sound] " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
    }

    public class GraphicRaycaster : Behaviour { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Rendering
{
    /// <summary>A dictionary that Unity's inspector can show; here a plain dictionary.</summary>
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }

    /// <summary>Unity's debug window widgets; nothing of it is used.</summary>
    public class DebugUI { }
}

namespace UnityEngine.Rendering.Universal
{
}
