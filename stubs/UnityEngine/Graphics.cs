// Stand-in of the Unity engine, written for this project from what its scripts call (not Unity's
// code): the camera, the screen and the drawn things, with nothing drawn; the UI's values; sounds,
// with nothing played but a line on standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal float fieldOfView = 60f;

        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main => PlayerLoop.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// A perspective camera over the whole screen: the ray from the eye through the pixel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float height = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float width = height * Screen.width / Screen.height;
            var local = new Vector3((2 * pos.x / Screen.width - 1) * width, (2 * pos.y / Screen.height - 1) * height, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class Renderer : Component
    {
        readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();
        // Serialized, so the copies of a prefab share its material, as they share the asset.
        [SerializeField]
        Material _material = new Material();

        public bool enabled = true;

        public Material sharedMaterial
        {
            get => _material;
            set => _material = value;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.Colors = new Dictionary<int, Color>(_block.Colors);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => _block.Colors = new Dictionary<int, Color>(properties.Colors);
    }

    public class Material : Object
    {
        readonly HashSet<string> _keywords = new HashSet<string>();

        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);
        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<int, Color> Colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value) => Colors[nameID] = value;
        public Color GetColor(int nameID) => Colors.TryGetValue(nameID, out Color c) ? c : default;
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name) => _ids.TryGetValue(name, out int id) ? id : _ids[name] = _ids.Count + 1;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public float speed = 1f;

        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => _bools[name] = value;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    /// <summary>
    /// Nothing is drawn: each shape is one line on standard output.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        static string F(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);

        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine("gizmo line " + F(from) + " " + F(to));
        public static void DrawCube(Vector3 center, Vector3 size) => Console.WriteLine("gizmo cube " + F(center) + " " + F(size));
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        /// <summary>
        /// Nothing is played: prints "audio: CLIP VOLUME".
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "audio: {0} {1:0.##}", clip?.name, volumeScale));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float _fillAmount = 1f;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
