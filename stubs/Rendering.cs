// Stand-in for the engine's rendering and sound: data only (cameras, canvases, renderers, flares,
// particles, lightmaps, skybox, text meshes) and audio sources whose clips end after their length.
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Cubemap : Texture { }
    public class Material : Object { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances { get; set; } = new float[32];
        /// <summary>World units per screen pixel of a camera looking straight down.</summary>
        public float unitsPerPixel = 1f;

        /// <summary>A top-down camera: the screen centre (640, 360) is straight below it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Unity uses the camera's rotation and projection, and reads p.z as depth along the
            // view. Here only the position and unitsPerPixel count, and p.z is taken off the
            // height.
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x - 640f) * unitsPerPixel, at.y - p.z, at.z + (p.y - 360f) * unitsPerPixel);
        }
    }

    public class Canvas : Behaviour { }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }

    public class ReflectionProbe : Behaviour
    {
        public Texture customBakedTexture { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }

    public class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get { return Device.Current.lightmaps; } set { Device.Current.lightmaps = value; } }
    }

    public static class RenderSettings
    {
        public static Material skybox { get { return Device.Current.skybox; } set { Device.Current.skybox = value; } }
    }

    public static class AudioListener
    {
        public static float volume { get { return Device.Current.volume; } set { Device.Current.volume = value; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] double startedAt;
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                // Pitch is ignored here, while in Unity a clip played at pitch 2 ends in half its
                // length.
                if (playing && !loop && Time.now - startedAt >= clip.length - 1e-6) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Time.now;
        }

        public void Stop() { playing = false; }
    }
}
