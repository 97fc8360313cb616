/*
 * Exercises the orbit viewer's controller through the example scene: each test builds the scene
 * with Example.Build, runs frames with Host.Frame and sends input or commands with Example.Do,
 * then reads the transforms and images the controller moved. Started gives every test the same
 * fresh state after one frame. Get and Shown read scene objects by name. FrameOf turns the tag's
 * yaw into the frame index it should show, which links rotation to the image on screen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share the engine's static world, so the tests run one at a time, each in the
// example's scene built anew.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OrbitTests
{
    // The example's scene after its first frame, as the program starts it.
    public static FakeOrbitController Started()
    {
        FakeOrbitController orbit = Example.Build();
        Host.Frame();
        return orbit;
    }

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    static string Shown(FakeOrbitController orbit) => orbit.screen.GetComponent<RawImage>().texture.name;
    /// <summary>
    /// A full turn spans the 72 frames, so each frame covers 5 degrees; for example a yaw of 47
    /// gives 47 / 360 * 72 = 9.4, truncated to frame 9.
    /// </summary>
    static int FrameOf(FakeOrbitController orbit) => (int)(orbit.tagTransform.eulerAngles.y / 360 * 72);

    [Fact]
    public void StartLoadsTheRingUntilTheFirstMissingName()
    {
        FakeOrbitController orbit = Started();
        Assert.Equal(Enumerable.Range(0, 72).Select(i => "frame" + i.ToString("00")), orbit.images.Select(t => t.name));
        // With these numbers maxzoom works out to 0.5 + 1.125 = 1.625.
        Assert.Equal(2 / 4f + 2 * 1080 / 1920f, orbit.maxzoom, 4);
        // The camera's pitch is expected at atan2(5, 10), about 26.57 degrees.
        Assert.Equal(Math.Atan2(5, 10) * 180 / Math.PI, Get<Transform>("NGUICamera").eulerAngles.x, 2);

        string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Two-digit copies stop after gap01, because gap02 is missing, while plain copies stop
        // after gap2. The expected count of 2 or 3 therefore shows which naming the loader used.
        string[] copies = { "gap00", "gap01", "gap03", "gap0", "gap1", "gap2" };
        try
        {
            foreach (string copy in copies)
                File.Copy(Path.Combine(folder, "frame00.png"), Path.Combine(folder, copy + ".png"), true);
            foreach (bool nameCorrection in new[] { true, false })
            {
                // Each pass rebuilds the scene and changes the prefix before the first frame, so
                // loading sees the new settings.
                orbit = Example.Build();
                orbit.image_prefix = "gap";
                orbit.nameCorrection = nameCorrection;
                Host.Frame();
                Assert.Equal(nameCorrection ? 2 : 3, orbit.images.Count);
            }
        }
        finally
        {
            // The copies are removed even if an assertion fails, so later tests see only the frame
            // images.
            foreach (string copy in copies)
                File.Delete(Path.Combine(folder, copy + ".png"));
        }
    }

    [Fact]
    public void MouseDragTurnsTheViewAndTheFrameFollowsItsYaw()
    {
        FakeOrbitController orbit = Started();
        Example.Do("mouse 5 0 10");
        Assert.Equal(90, orbit.dummyTransform.eulerAngles.y, 2);
        int k = FrameOf(orbit);
        // The dummy has turned 90 degrees, which maps to frame 18. The range up to 17 lets the
        // tag's yaw trail the dummy's.
        Assert.InRange(k, 1, 17);
        Assert.Equal("frame" + k.ToString("00"), Shown(orbit));
        Assert.Equal(Shown(orbit), orbit.blurScreen.GetComponent<RawImage>().texture.name);
        // The NGUI camera's parent turns in whole 5-degree steps of the shown frame, not with the
        // eased yaw.
        Assert.Equal(k * 5, orbit.NGUIcamParent.eulerAngles.y, 2);

        orbit.invertRotation = true;
        Example.Do("frames 1");
        Assert.NotEqual(90, orbit.dummyTransform.eulerAngles.y, 2);
        // Inverted rotation mirrors the index, so frame k shows image 71 - k.
        Assert.Equal("frame" + (71 - FrameOf(orbit)).ToString("00"), Shown(orbit));

        // After 120 frames without input the easing has settled, so 10 more frames must leave the
        // yaw unchanged.
        Example.Do("frames 120");
        float still = orbit.tagTransform.eulerAngles.y;
        Example.Do("frames 10");
        Assert.Equal(still, orbit.tagTransform.eulerAngles.y, 3);
    }

    [Fact]
    public void OneFingerDragTurnsTheView()
    {
        FakeOrbitController orbit = Started();
        Example.Do("touch 16 0 10");
        Assert.Equal(60, orbit.dummyTransform.eulerAngles.y, 2);
        Assert.Equal("frame" + FrameOf(orbit).ToString("00"), Shown(orbit));
    }

    [Fact]
    public void TheExternalFrameTurnsPansAndPinches()
    {
        FakeOrbitController orbit = Started();
        Example.Do("ext 2000 0 10");
        Assert.Equal(15, orbit.dummyTransform.eulerAngles.y, 2);

        // The external two-finger drag zooms, so the scale is only bounded, not given exactly.
        Example.Do("ext2 1200 10");
        Assert.InRange(orbit.screen.transform.localScale.x, 1.1f, 1.6f);

        // Panning through the external frame moves the screen only once panning is enabled.
        Example.Do("set Orbit panEnabled true");
        Example.Do("ext 2000 0 1");
        Assert.True(orbit.dummyScreenTransform.position.x > 0);
    }

    [Fact]
    public void ScrollZoomsWithinMaxzoomAndHidesTheContentAbove1()
    {
        FakeOrbitController orbit = Started();
        Example.Do("scroll 0.5");
        // A scroll of 0.5 gives a step of 0.05 / 300 * 1920 = 0.32, so the scale becomes 1.32.
        Assert.Equal(1 + 0.05f / 300 * 1920, orbit.screen.transform.localScale.x, 4);
        Example.Do("scroll 1");
        // A full scroll would pass 1.625, so the scale is clamped to maxzoom.
        Assert.Equal(orbit.maxzoom, orbit.screen.transform.localScale.x, 4);
        // The 30 frames let the tag's fade finish before its alpha and scale are checked.
        Example.Do("frames 30");
        Assert.Equal(0, Get<UISprite>("Tag1").color.a);
        Assert.Equal(Vector3.zero, Get<Transform>("Tag1").localScale);
        Assert.False(Get<Renderer>("Particles").enabled);

        Example.Do("scroll -1");
        Example.Do("frames 30");
        Assert.Equal(1, orbit.screen.transform.localScale.x);
        Assert.Equal(1, Get<UISprite>("Tag1").color.a);
        Assert.True(Get<Renderer>("Particles").enabled);

        Example.Do("set Orbit scaleZoom false");
        Example.Do("scroll 0.5");
        Assert.Equal(1, orbit.screen.transform.localScale.x);
        // With scale zoom off, the same 0.32 step moves the dummy in depth instead: 0.32 * -500 =
        // -160.
        Assert.Equal(0.05f / 300 * 1920 * -500, orbit.dummyScreenTransform.localPosition.z, 3);
    }

    [Fact]
    public void PinchZoomsAndPansTowardItsCentre()
    {
        FakeOrbitController orbit = Started();
        Example.Do("pinch 2 1");
        // A pinch of 2 gives 0.02 / 300 * 1920 = 0.128, so the scale becomes 1.128.
        Assert.Equal(1 + 0.02f / 300 * 1920, orbit.screen.transform.localScale.x, 4);
        Example.Do("pinch -2 1");
        Assert.Equal(1, orbit.screen.transform.localScale.x, 4);

        Example.Do("set Orbit scaleZoom false");
        Example.Do("pinch 2 3");
        // A pinch centred on the screen does not pan; an off-centre pinch at (1400, 700) pulls the
        // dummy toward negative x and y.
        Assert.Equal(0, orbit.dummyScreenTransform.position.x, 3);
        Example.Do("pinch 2 3 1400 700");
        Assert.True(orbit.dummyScreenTransform.position.x < 0 && orbit.dummyScreenTransform.position.y < 0);

        // Either finger moving alone gives the same step.
        foreach (int moving in new[] { 0, 1 })
        {
            orbit = Started();
            Touch still = new Touch { position = new Vector2(860, 540), phase = TouchPhase.Stationary, deltaTime = Time.deltaTime };
            Touch moved = new Touch { position = new Vector2(1064, 540), deltaPosition = new Vector2(4, 0), phase = TouchPhase.Moved, deltaTime = Time.deltaTime };
            // The two fingers start 204 pixels apart and one moves 4 pixels outward; swapping
            // their order must give the same 1.128 scale.
            Input.touches = moving == 0 ? new[] { moved, still } : new[] { still, moved };
            Host.Frame(orbit.MyOnDrag);
            // Releasing the touches keeps them from leaking into the next pass or test.
            Input.Release();
            Assert.Equal(1 + 0.02f / 300 * 1920, orbit.screen.transform.localScale.x, 4);
        }
    }

    [Fact]
    public void TheSliderSetsTheZoomDepth()
    {
        FakeOrbitController orbit = Started();
        Example.Do("call Orbit SetZoom 0.25");
        // A slider value of 0.25 puts the depth at (1.625 * 0.75 - 1) * -500, about -109.4.
        Assert.Equal((orbit.maxzoom * 0.75f - 1) * -500, orbit.dummyScreenTransform.localPosition.z, 3);
    }

    [Fact]
    public void PanMovesTheZoomedScreenWithinItsBoundsAndTheNguiViewFollows()
    {
        FakeOrbitController orbit = Started();
        Transform dummy = orbit.dummyScreenTransform;
        Example.Do("set Orbit panEnabled true");
        Example.Do("mouse 1 0 3");
        // While unzoomed, a drag leaves the dummy in place even with panning enabled.
        Assert.Equal(Vector3.zero, dummy.position);

        Example.Do("scroll 0.5");
        Example.Do("mouse 1 0 1");
        float x = dummy.position.x;
        Assert.True(x > 0);
        Example.Do("touch 10 0 1");
        Assert.True(dummy.position.x > x);
        // Sixty more steps push the screen to its bound, so a further drag must not move it.
        Example.Do("mouse 1 0 60");
        x = dummy.position.x;
        Example.Do("mouse 1 0 10");
        Assert.Equal(x, dummy.position.x);
        RectTransform screen = (RectTransform)orbit.screen.transform;

        Example.Do("mouse 0 0 1");
        Vector2 offset = Get<CamScript>("NGUICamera").viewportOffset;
        // The NGUI view follows the pan: its horizontal offset is the screen's anchored x over the
        // 1920 width, negated, and the projection's [0, 2] entry holds twice that offset.
        Assert.Equal(-screen.anchoredPosition.x / 1920, offset.x, 4);
        Assert.Equal(2 * offset.x, Get<Camera>("NGUICamera").projectionMatrix[0, 2], 4);
    }

    [Fact]
    public void FocusMovesToANamedSpotAndLocksInputFor075Seconds()
    {
        FakeOrbitController orbit = Started();
        Example.Do("set Slider value 0.3");
        Example.Do("call Orbit FocusObjectNamedAtZoom Nope 0.5");
        // An unknown name leaves both the position and the slider as they were.
        Assert.Equal(Vector3.zero, orbit.dummyScreenTransform.localPosition);
        Assert.Equal(0.3f, orbit.slider.value);

        Vector3 spot = Get<Transform>("Tag1").localPosition;
        Example.Do("call Orbit FocusObjectNamedAtZoom Tag1 0.5");
        Vector3 dummy = orbit.dummyScreenTransform.localPosition;
        Assert.Equal(-spot.x, dummy.x, 0);
        Assert.Equal(-spot.y, dummy.y, 0);
        // A zoom of 0.5 gives (1.625 * 0.5 - 1) * -500 = 93.75.
        Assert.Equal((orbit.maxzoom * 0.5f - 1) * -500, dummy.z, 3);
        Assert.Equal(0, orbit.slider.value);

        Example.Do("frames 1");
        Example.Do("mouse 3 0 5");
        // Right after focusing, dragging does not turn the view; once the 45 frames have passed,
        // the same drag turns it.
        Assert.Equal(0, orbit.dummyTransform.eulerAngles.y, 3);
        Example.Do("frames 45");
        Example.Do("mouse 3 0 5");
        Assert.Equal(45, orbit.dummyTransform.eulerAngles.y, 2);
    }

    [Fact]
    public void TheScreensEaseTowardTheDummy()
    {
        FakeOrbitController orbit = Started();
        Example.Do("call Orbit SetZoom 0.25");
        float target = orbit.dummyScreenTransform.position.z, z = orbit.screen.transform.position.z;
        // In one frame the screen covers 30% of the way from 0 to the target. The blur screen
        // blends 70% of the screen's depth plus 5 with 30% of the target.
        Assert.Equal(0.3f * target, z, 3);
        Assert.Equal(0.7f * (z + 5) + 0.3f * target, orbit.blurScreen.transform.position.z, 3);
        Example.Do("frames 60");
        Assert.Equal(target, orbit.screen.transform.position.z, 0.01);
    }
}
