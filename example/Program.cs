// The start: does the host's part for the game's scripts. It builds the scenes from them, reads
// one command a line from standard input and prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Program
{
    /// <summary>
    /// The loop ends when standard input runs out or when Application.hasQuit turns true. Because
    /// the quit flag is tested before ReadLine, no further line is consumed once the game has quit.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    // Registers the scenes and prefabs, loads the menu and runs one frame so every Start has run.
    public static void Start()
    {
        // Start resets the static quit flag, axes and pads first, so a second call starts from a
        // clean host state as well as a freshly loaded scene.
        Application.hasQuit = false;
        Input.axes.Clear();
        // Four pad slots, so the pad command accepts indices 0 to 3 only.
        GamePad.Pads = new GamePadState[4];
        GameObject ripple = Prefab("Ripple");
        ripple.AddComponent<SpriteRenderer>();
        ripple.AddComponent<CircleCollider2D>().isTrigger = true;
        RippleScript rippleScript = ripple.AddComponent<RippleScript>();
        rippleScript.life = 2;
        rippleScript.strength = 8;
        // The pebble prefab holds the ripple prefab itself, not a scene copy.
        PebbleScript pebble = Prefab("Pebble").AddComponent<PebbleScript>();
        pebble.ripple = ripple;
        pebble.time = 1;
        pebble.initialSize = 0.5f;
        Prefab("Reticle");
        // Scenes are builders that LoadScene calls after clearing the engine. Only indices 0, 1
        // and 4 are registered, so loading any other index fails in the dictionary lookup.
        SceneManager.scenes[0] = () => Menu(0);
        SceneManager.scenes[1] = () => Menu(1);
        SceneManager.scenes[4] = Pond;
        SceneManager.LoadScene(0);
        // One frame runs Start on every script the menu scene just built, before the first command
        // arrives.
        Engine.Frame();
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // The constructor has just put the object into Engine.objects. Removing it keeps the
        // template out of frames, physics and Show. Instantiate's copy is a new GameObject, so the
        // copy does enter the scene.
        Engine.objects.Remove(prefab);
        Resources.prefabs[name] = prefab;
        return prefab;
    }

    // Scene 0 shows the intro panel and plays the music; scene 1 shows the player-number panel.
    static void Menu(int scene)
    {
        UiScript ui = new GameObject("Canvas").AddComponent<UiScript>();
        ui.fadeTime = 0.5f;
        // Scene 0 shows only the intro panel, scene 1 only the player-number panel, and the
        // credits panel starts hidden in both.
        ui.introPanel = Panel("IntroPanel", scene == 0);
        ui.creditsPanel = Panel("CreditsPanel", false);
        ui.playerNumber = Panel("PlayerNumberPanel", scene == 1);
        if (scene == 0)
        {
            GameObject music = new GameObject("Music");
            music.AddComponent<AudioSource>();
            AudioScript audio = music.AddComponent<AudioScript>();
            audio.audioClipIntro = new AudioClip { name = "Intro", length = 3 };
            audio.audioClipLoop = new AudioClip { name = "Loop", length = 8 };
        }
    }

    static GameObject Panel(string name, bool shown)
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<Image>();
        panel.SetActive(shown);
        // Parenting the text makes it inactive in the hierarchy whenever its panel is hidden, so
        // Show skips both.
        new GameObject(name + "Text").AddComponent<Text>().transform.parent = panel.transform;
        return panel;
    }

    // Scene 4: the raft at the top, a start platform for each frog at the bottom, three rows of
    // platforms between, a few leaves, and the water under all of it.
    static void Pond()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        // The MainCamera tag is what Camera.main searches for.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Camera camReal = mainCamera.AddComponent<Camera>();
        GameObject view = new GameObject("Camera3D");
        view.transform.position = new Vector3(0, 20, 0);
        Camera cam1 = view.AddComponent<Camera>();

        GameObject water = new GameObject("Water");
        water.tag = "RealWater";
        // The box collider takes the scale as its size, so raycasts hit the water for x from -7 to
        // 7 and y from -5 to 5. rippleSharp.Bloop divides by the same scale to get back to the
        // -0.5 to 0.5 grid.
        water.transform.localScale = new Vector3(14, 10, 1);
        water.AddComponent<BoxCollider>();
        Vector3[] grid = new Vector3[15 * 11];
        for (int i = 0; i < grid.Length; i++)
        {
            // Vertices are laid out row by row, matching rippleSharp's y * cols + x indexing. For
            // example, i = 16 gives column 1 and row 1, so x = 1/14 - 0.5 ≈ -0.43 and y = 1/10 -
            // 0.5 = -0.4.
            grid[i] = new Vector3(i % 15 / 14f - 0.5f, i / 15 / 10f - 0.5f, 0);
        }
        water.AddComponent<MeshFilter>().mesh = new Mesh { vertices = grid };
        rippleSharp surface = water.AddComponent<rippleSharp>();
        // cols and rows must match the 15 by 11 grid and be set before the next frame, because
        // rippleSharp.Start sizes its buffers from them.
        surface.cols = 15;
        surface.rows = 11;

        // Resources.Load reads the dictionary filled in Start, so this scene can only be built
        // after Start has registered the prefabs.
        new GameObject("PebbleSpawner").AddComponent<PebbleSpawnerScript>().pebble = (GameObject)Resources.Load("Pebble");
        GameObject raft = Platform("Raft", "Raft", 0, 4, 1);
        for (int i = 0; i < 16; i++)
        {
            // For i from 0 to 15, x = i % 4 * 3 - 4.5 gives -4.5, -1.5, 1.5 or 4.5, and y = i / 4
            // * 2 - 4 gives rows at -4, -2, 0 and 2. The first four (Start0 to Start3) sit on the
            // bottom row with tag Used and mass 20. Platform4 to Platform15 are light Bridge
            // platforms.
            Platform(i < 4 ? "Start" + i : "Platform" + i, i < 4 ? "Used" : "Bridge", i % 4 * 3 - 4.5f, i / 4 * 2 - 4, i < 4 ? 20 : 1);
        }
        for (int i = 0; i < 3; i++)
        {
            // The leaves sit at (-3, -3), (0, -1) and (3, 1).
            InitialVelocityRotation leaf = Platform("Leaf" + i, "MovableObject", i * 3 - 3, i * 2 - 3, 1).AddComponent<InitialVelocityRotation>();
            leaf.minVelRot = -1;
            leaf.maxVelRot = 1;
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject frog = new GameObject("Frog" + i);
            frog.tag = "Player";
            frog.AddComponent<Animator>();
            CircleCollider2D reach = frog.AddComponent<CircleCollider2D>();
            reach.isTrigger = true;
            // The frog has no Rigidbody2D, so physics never moves it. Its trigger of radius 2.5
            // overlaps a platform's default 0.5 circle when the centres are less than 3 units
            // apart at scale 1.
            reach.radius = 2.5f;
            FrogScript frogScript = frog.AddComponent<FrogScript>();
            frogScript.Raft = raft;
            // Find runs immediately, inside the same iteration, so it sees the current i and the
            // start platforms made above.
            frogScript.CurrentBase = Engine.objects.Find(obj => obj.name == "Start" + i);
            frog.transform.position = frogScript.CurrentBase.transform.position;
            frogScript.OnBridge = true;
            frogScript.jumpTime = 0.5f;
            PlayerScript player = frog.AddComponent<PlayerScript>();
            player.player = i;
            player.cam1 = cam1;
            player.camReal = camReal;
        }
    }

    // Heavy, damped platforms are the ones that frogs stand on.
    static GameObject Platform(string name, string tag, float x, float y, float mass)
    {
        GameObject platform = new GameObject(name);
        platform.tag = tag;
        platform.transform.position = new Vector3(x, y, 0);
        Rigidbody2D body = platform.AddComponent<Rigidbody2D>();
        body.mass = mass;
        // Mass above 1 means heavy and strongly damped (drag 1); everything else gets 0.2. So the
        // start platforms, at mass 20, slow down fastest.
        body.drag = body.angularDrag = mass > 1 ? 1 : 0.2f;
        // This collider is not a trigger, so two platforms never exchange trigger messages; only
        // pairs involving a trigger, such as a frog's reach, do.
        platform.AddComponent<CircleCollider2D>();
        return platform;
    }

    public static void Command(string line)
    {
        // Blank or space-only lines give no words, so FirstOrDefault is null and the default
        // branch reports them. Arguments are read by position without checks, so a command missing
        // one throws.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "button":
                // The first UiScript in scene order receives the call. The pond scene has none, so
                // there button only advances a frame.
                UiScript menu = Engine.objects.Select(obj => obj.GetComponent<UiScript>()).FirstOrDefault(ui => ui != null);
                if (menu != null)
                {
                    Engine.Call(menu, words[1]);
                }
                Engine.Frame();
                break;
            case "key":
                // The key counts as pressed for this one frame only, since Frame clears Input.keys
                // at its end. Names must match a KeyCode member exactly.
                Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "click":
                Input.mouseDown = true;
                // The position is in screen pixels, for Camera.ScreenToWorldPoint or
                // ScreenPointToRay to convert. mouseDown is reset when the frame ends.
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Engine.Frame();
                break;
            case "axis":
                // No frame runs here; the axis value holds until it is set again, and the next
                // command that runs a frame sees it.
                Input.axes[words[1]] = Number(words[2]);
                break;
            case "pad":
                Pad(words);
                break;
            case "wait":
                // Frames run until the summed deltaTime reaches the requested seconds. The 0.001
                // head start keeps float rounding from adding an extra frame. With a deltaTime of
                // 0.25, wait 1 steps through 0.001, 0.251, 0.501 and 0.751, runs four frames, and
                // stops at 1.001. wait 0 runs none.
                for (float waited = 0.001f; waited < Number(words[1]); waited += Time.deltaTime)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // Plugs the pad in; then holds its stick, or presses a button for a frame and releases it.
    static void Pad(string[] words)
    {
        int pad = int.Parse(words[1]);
        GamePad.Pads[pad].IsConnected = true;
        // "pad N stick X Y" (five words) holds the stick until it is changed. "pad N A" presses A,
        // and any other third word presses X. "pad N" alone only connects the pad, without running
        // a frame.
        if (words.Length > 4)
        {
            GamePad.Pads[pad].ThumbSticks.Left = new GamePadThumbSticks.StickValue { X = Number(words[3]), Y = Number(words[4]) };
        }
        else if (words.Length > 2)
        {
            // The button reads Pressed for one frame and Released on the next, so this costs two
            // frames.
            foreach (ButtonState state in new[] { ButtonState.Pressed, ButtonState.Released })
            {
                if (words[2] == "A")
                {
                    GamePad.Pads[pad].Buttons.A = state;
                }
                else
                {
                    GamePad.Pads[pad].Buttons.X = state;
                }
                Engine.Frame();
            }
        }
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // One line per active object: name, tag, position, and what shows of its graphics, sound,
    // water and scripts.
    static void Show()
    {
        // Objects are listed in creation order. Prefab templates are not in Engine.objects and
        // never appear.
        foreach (GameObject obj in Engine.objects.Where(obj => obj.activeInHierarchy))
        {
            string line = obj.name + " [" + obj.tag + "] " + obj.transform.position + " scale=" + obj.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
            foreach (Component component in obj.components)
            {
                if (component is Graphic graphic)
                {
                    line += " alpha=" + graphic.color.a.ToString("0.##", CultureInfo.InvariantCulture);
                }
                if (component is SpriteRenderer sprite)
                {
                    line += " alpha=" + sprite.material.color.a.ToString("0.##", CultureInfo.InvariantCulture);
                }
                if (component is AudioSource audio && audio.isPlaying)
                {
                    line += " playing=" + audio.clip.name;
                }
                if (component is MeshFilter filter)
                {
                    // The largest absolute z over all vertices, that is, the tallest point of the
                    // waves; it is 0 for flat water.
                    line += " wave=" + filter.mesh.vertices.Max(vertex => Math.Abs(vertex.z)).ToString("0.###", CultureInfo.InvariantCulture);
                }
                if (component is MonoBehaviour)
                {
                    // Only public instance fields declared on the script's own class are listed,
                    // so inherited ones such as enabled are left out. Only primitive types such as
                    // int, float and bool appear, while references, strings and enums do not.
                    foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(field => field.FieldType.IsPrimitive))
                    {
                        line += " " + field.Name + "=" + Convert.ToString(field.GetValue(component), CultureInfo.InvariantCulture);
                    }
                }
            }
            Console.WriteLine(line);
        }
    }
}
