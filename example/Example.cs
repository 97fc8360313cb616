// The host's part, in place of Unity and a scene file: Build makes in code the scene that these
// scripts expect, and Main feeds the user's input, one command a line, through the stand-in's frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene in two static fields that Build fills and every command reads, so Build must run
/// before Do or Status; a second Build replaces both.
/// </summary>
public static class Example
{
    public static FakeOrbitController Orbit;
    /// <summary>
    /// The external touch frame's report is not part of Input, so Run clears its touchCount itself
    /// after each command.
    /// </summary>
    static Check1 touchFrame;

    public static void Main()
    {
        // Status formats numbers through string interpolation, which follows the current culture,
        // so the invariant culture keeps a point as the decimal mark in every status line.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        // One frame with no UI events, so every enabled behaviour's Start and first Update have
        // run before Orbit is read below.
        Host.Frame();
        Console.WriteLine("loaded " + Orbit.images.Count + " frames; placemark list written to " + Application.dataPath + "/GoogleEarthTagList.xml");
        // Reads until end of input, where ReadLine gives null, printing each command's status or
        // error line.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Do(line));
    }

    /// <summary>The scene as Unity would load it, in an emptied world; no frame has run yet.</summary>
    public static FakeOrbitController Build()
    {
        // Clearing first drops any earlier scene, waiting coroutines, clock and input, so a second
        // Build finds no old objects by name.
        Host.Clear();
        Screen.width = 1920;
        Screen.height = 1080;
        // The canvas plane z = 0 is seen at one unit a pixel.
        Camera main = Make("Main Camera", null, new Vector3(0, 0, -540 / (float)Math.Tan(Math.PI / 6))).AddComponent<Camera>();
        Transform canvas = Make("Canvas", null, Vector3.zero).transform;
        canvas.gameObject.AddComponent<Canvas>();
        canvas.gameObject.AddComponent<InitCanvasCamera>();
        GameObject screen = Make("Screen", canvas, Vector3.zero, new Vector2(1920, 1080));
        GameObject blur = Make("BlurScreen", canvas, Vector3.zero, new Vector2(1920, 1080));
        // Both images share one texture named after its file; Resources.Load gives null where
        // frame00.png is missing beside the program.
        screen.AddComponent<RawImage>().texture = blur.AddComponent<RawImage>().texture = Resources.Load("frame00") as Texture;

        GameObject tag = Make("Tag1", screen.transform, new Vector3(300, 200, 0), new Vector2(64, 64));
        FloatingObject bob = tag.AddComponent<FloatingObject>();
        bob.xSpeed = 1;
        bob.ySpeed = 1.5f;
        bob.xForce = 4;
        bob.yForce = 6;
        tag.AddComponent<UISprite>();
        // An enabled tween plays forward on its own from its first frame, so the fade and shrink
        // are disabled until played; each then runs 0.3 s, 18 frames of 1/60 s, from alpha 1 and
        // scale one.
        TweenAlpha fade = tag.AddComponent<TweenAlpha>();
        fade.to = 0;
        TweenScale shrink = tag.AddComponent<TweenScale>();
        shrink.to = Vector3.zero;
        fade.duration = shrink.duration = 0.3f;
        fade.enabled = shrink.enabled = false;
        GameObject particles = Make("Particles", tag.transform, Vector3.zero);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();

        Orbit = Make("Orbit", null, Vector3.zero).AddComponent<FakeOrbitController>();
        Orbit.image_prefix = "frame";
        Orbit.cam = main;
        Orbit.screen = screen;
        Orbit.blurScreen = blur;
        Orbit.dummyScreenTransform = Make("DummyScreen", canvas, Vector3.zero).transform;
        Orbit.dummyTransform = Make("OrbitDummy", null, Vector3.zero).transform;
        Orbit.tagTransform = Make("OrbitTag", null, Vector3.zero).transform;
        Orbit.NGUIcamParent = Make("NGUICamRig", null, Vector3.zero).transform;
        GameObject nguiCamera = Make("NGUICamera", Orbit.NGUIcamParent, new Vector3(0, 5, -10));
        nguiCamera.AddComponent<Camera>();
        nguiCamera.AddComponent<CamScript>();
        Orbit.slider = Make("Slider", canvas, new Vector3(860, 0, 0)).AddComponent<UISlider>();
        touchFrame = Make("TouchFrame", null, Vector3.zero).AddComponent<Check1>();
        touchFrame.m_Initialised = true;

        InfoManager info = Make("InfoButton", canvas, new Vector3(-860, 480, 0)).AddComponent<InfoManager>();
        GameObject hint = Make("Hint", info.transform, Vector3.zero);
        hint.AddComponent<UISprite>();
        TweenAlpha blink = hint.AddComponent<TweenAlpha>();
        // Left enabled, so from the first frame the hint's alpha swings between 1 and 0.2, one
        // second each way at the default duration.
        blink.to = 0.2f;
        blink.style = UITweener.Style.PingPong;
        // The panel starts a full screen height below the centre; once played, its tween moves it
        // in 0.5 s to the default to of zero.
        info.infoPanel = Make("InfoPanel", canvas, new Vector3(0, -1080, 0));
        TweenPosition slide = info.infoPanel.AddComponent<TweenPosition>();
        slide.from = info.infoPanel.transform.localPosition;
        slide.duration = 0.5f;
        slide.enabled = false;
        foreach (string part in new[] { "InfoText", "CloseButton" })
        {
            // Physics.Raycast skips disabled colliders, so these 800 by 600 boxes take no hits
            // until enabled.
            Collider c = Make(part, info.infoPanel.transform, Vector3.zero).AddComponent<Collider>();
            c.size = new Vector3(800, 600, 1);
            c.enabled = false;
        }

        GameObject sphere = Make("MenuSphere", canvas, new Vector3(-300, 400, 0));
        sphere.tag = "Sphere";
        GameObject button = Make("MenuButton", canvas, new Vector3(300, 300, 0));
        foreach (GameObject b in new[] { sphere, button })
        {
            b.AddComponent<TweenPosition>();
            b.AddComponent<InitMenuButtonsTweener>();
        }

        // The ground box is 1 unit thick around y = -100, so its top face is at y = -99.5,
        // straight under Marker.
        Make("Ground", null, new Vector3(0, -100, 500)).AddComponent<Collider>().size = new Vector3(2000, 1, 2000);
        Make("Marker", null, new Vector3(0, 0, 500)).AddComponent<InitYAtGroundLevel>().YOffset = 10;
        Make("PlacemarkWriter", null, Vector3.zero).AddComponent<GenerateXML>();
        return Orbit;
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition, Vector2? rectSize = null)
    {
        // Only a RectTransform has sizeDelta, so an object gets one only when a size is given.
        GameObject g = rectSize == null ? new GameObject(name) : new GameObject(name, typeof(RectTransform));
        if (rectSize != null)
            ((RectTransform)g.transform).sizeDelta = rectSize.Value;
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>Runs one command as a user's input over frames and returns the status line.</summary>
    public static string Do(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so a blank line
        // gives no words, FirstOrDefault gives null and the default case answers.
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a.FirstOrDefault())
            {
                case "frames":
                    Run(Int(a[1]), null);
                    break;
                case "mouse":
                    // Format "mouse dx dy n": for n frames the left button is held with the Mouse
                    // X and Y axes at dx and dy, and MyOnDrag runs as each frame's UI event before
                    // Update.
                    Run(Int(a[3]), Orbit.MyOnDrag, i =>
                    {
                        Input.mouseButtons[0] = true;
                        Input.axes["Mouse X"] = Float(a[1]);
                        Input.axes["Mouse Y"] = Float(a[2]);
                    });
                    break;
                case "touch":
                    // Format "touch dx dy n": one finger starting at the screen centre moves dx,
                    // dy per frame; "touch 5 0 3" puts it at x 965, 970 and 975.
                    Run(Int(a[3]), Orbit.MyOnDrag, i => Input.touches = new[] { Finger(960 + i * Float(a[1]), 540 + i * Float(a[2]), Float(a[1]), Float(a[2])) });
                    break;
                case "pinch":
                    // Format "pinch d n [x y]": two fingers start 200 pixels apart around x, y
                    // (the screen centre by default) and each moves d outward per frame; "pinch 10
                    // 3" ends at 830 and 1090, 260 apart, and a negative d closes them.
                    float x = a.Length > 3 ? Float(a[3]) : 960, y = a.Length > 4 ? Float(a[4]) : 540, d = Float(a[1]);
                    Run(Int(a[2]), Orbit.MyOnDrag, i => Input.touches = new[] { Finger(x - 100 - i * d, y, -d, 0), Finger(x + 100 + i * d, y, d, 0) });
                    break;
                case "scroll":
                    Run(1, Orbit.MyOnZoom, i => Input.mouseScrollDelta = new Vector2(0, Float(a[1])));
                    break;
                case "ext":
                    // Format "ext dx dy n": one raw touch from the middle of the frame, 6000,
                    // 6000, moving dx, dy raw units per frame.
                    External(Int(a[3]), i => new[] { Raw(6000 + i * Int(a[1]), 6000 + i * Int(a[2])) });
                    break;
                case "ext2":
                    // Format "ext2 d n": two raw touches at x 4000 and 8000 on y 6000, each moving
                    // d outward per frame.
                    External(Int(a[2]), i => new[] { Raw(4000 - i * Int(a[1]), 6000), Raw(8000 + i * Int(a[1]), 6000) });
                    break;
                case "set":
                    // Format "set object field value": the first component on the named object or
                    // its children with that public field gets the value converted to the field's
                    // type, and no frame runs; ChangeType handles only IConvertible types, so a
                    // Vector3 field gives InvalidCastException.
                    Component owner = Owner(a[1], t => t.GetField(a[2]) != null);
                    var field = owner.GetType().GetField(a[2]);
                    field.SetValue(owner, Convert.ChangeType(a[3], field.FieldType, CultureInfo.InvariantCulture));
                    break;
                case "call":
                    Component target = Owner(a[1], t => t.GetMethod(a[2]) != null);
                    var method = target.GetType().GetMethod(a[2]);
                    // Format "call object method args...": each parameter takes the next word,
                    // converted to its type, and the call runs as the UI event of one frame; too
                    // few words give IndexOutOfRangeException.
                    object[] args = method.GetParameters().Select((p, k) => Convert.ChangeType(a[3 + k], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    Run(1, () => method.Invoke(target, args));
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidCastException || e is InvalidOperationException || e is NullReferenceException)
        {
            return "cannot run '" + line + "': " + e.Message;
        }
        return Status();
    }

    // Each frame the input is set, then the frame runs with its UI events first; all is released after.
    static void Run(int frames, Action events, Action<int> input = null)
    {
        // Counting from 1 lets input place frame i at i steps from the start.
        for (int i = 1; i <= frames; i++)
        {
            input?.Invoke(i);
            Host.Frame(events);
        }
        // Releasing after the last frame keeps held buttons, axes and touches out of the next
        // command.
        Input.Release();
        touchFrame.touchCount = 0;
    }

    // The frame's touches go down for one frame without a drag, then move; the mouse button is held
    // without motion, as such frames do.
    static void External(int frames, Func<int, Check1.TouchPoint[]> at)
    {
        Action<int> input = i =>
        {
            Input.mouseButtons[0] = true;
            Check1.TouchPoint[] touches = at(i);
            touchFrame.touchCount = touches.Length;
            // With one touch, TouchData and TouchData1 both hold it, since the last element is
            // also the first.
            touchFrame.TouchData = touches[0];
            touchFrame.TouchData1 = touches[touches.Length - 1];
        };
        input(0);
        Host.Frame();
        Run(frames, Orbit.MyOnDrag, input);
    }

    /// <summary>
    /// With deltaTime taken from the clock, FixedTouchDelta returns deltaPosition unchanged: the
    /// ratio is 1 after a frame and 0/0 before any.
    /// </summary>
    static Touch Finger(float x, float y, float dx, float dy) =>
        new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), deltaTime = Time.deltaTime, phase = TouchPhase.Moved };

    static Check1.TouchPoint Raw(int x, int y) => new Check1.TouchPoint { m_x = x, m_y = y };

    /// <summary>
    /// GameObject.Find gives the first object of that name; its own components come before its
    /// children's, so a match on the object itself wins.
    /// </summary>
    static Component Owner(string objectName, Func<Type, bool> has) =>
        GameObject.Find(objectName).GetComponentsInChildren<Component>().First(c => has(c.GetType()));

    static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);
    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    static string Status()
    {
        Transform screen = Orbit.screen.transform, tag = Get<Transform>("Tag1");
        Vector2 offset = Get<CamScript>("NGUICamera").viewportOffset;
        return $"frame {Orbit.screen.GetComponent<RawImage>().texture.name} yaw {Orbit.tagTransform.eulerAngles.y:F1} screen {screen.position} x{screen.localScale.x:F2} " +
            $"dummy {Orbit.dummyScreenTransform.position} offset ({offset.x:F3}, {offset.y:F3}) slider {Orbit.slider.value:F2} | " +
            $"panel {Get<Transform>("InfoPanel").localPosition} colliders {(Get<Collider>("InfoText").enabled ? "on" : "off")} hint {Get<UISprite>("Hint").color.a:F2} " +
            $"tag alpha {Get<UISprite>("Tag1").color.a:F2} scale {tag.localScale.x:F2} particles {(Get<Renderer>("Particles").enabled ? "shown" : "hidden")} " +
            $"menu {Get<Transform>("MenuSphere").localPosition.y:F0}/{Get<Transform>("MenuButton").localPosition.y:F0} marker {Get<Transform>("Marker").position.y:F1} " +
            $"bob {tag.localPosition - Get<FloatingObject>("Tag1").basePos}";
    }
}
