// Stand-in for the Unity engine's rendering types. Nothing is drawn: materials, renderers,
// cameras and particle systems only hold the state the game sets and reads. Resources.Load gives
// one blank placeholder material a path; a screenshot is a blank placeholder PNG.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : new Color(0, 0, 0, 0);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            if (!loaded.TryGetValue(path, out Object o)) loaded[path] = o = new Material { name = path };
            return o;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownCopy;

        /// <summary>Reading it makes this renderer its own copy once; assigning it shares the given one.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy) sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                ownCopy = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownCopy = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>Orthographic, one screen unit a world unit: from (p.x, p.y, camera z) along forward.</summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), transform.forward);
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public static class ScreenCapture
    {
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        public static void CaptureScreenshot(string fileName) =>
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), Convert.FromBase64String(BlankPng));
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic { }

    public class Text : Graphic { }

    public struct ColorBlock { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
    }
}
