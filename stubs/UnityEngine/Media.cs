// A stand-in for the Unity engine: sound, animation, graphics, input, resources and scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool played;
        float playedAt;

        // True for the clip's length after Play, or for ever when it loops.
        public bool isPlaying { get { return played && (loop || Time.time - playedAt < clip.length); } }

        public void Play()
        {
            played = true;
            playedAt = Time.time;
            Console.WriteLine("clip started: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class SpriteRenderer : Behaviour
    {
        public Material material = new Material();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // What the host presses lasts one frame; what it holds lasts until it lets go.
    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    // Prefabs the host registered by name; they are not in the scene.
    public static class Resources
    {
        public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return prefabs[path];
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // What the host builds for each scene number.
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            Console.WriteLine("scene " + sceneBuildIndex + " loaded");
            scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
    }
}
