/*
 * Checks the scene's other scripts in the same fresh example scene, which Started builds and
 * advances one frame. The tests cover the info panel's tweened open and close, its flattening
 * toggle, the rising menu buttons, a marker dropping onto ground, an object bobbing, the placemark
 * XML written into the data folder, and the canvas camera. Each test reads objects by name through
 * Get.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static OrbitTests;

public class SceneScriptTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheInfoPanelOpensAndClosesByItsTween(bool scaleOffAfterTween)
    {
        Started();
        Transform panel = Get<Transform>("InfoPanel");
        Collider collider = Get<Collider>("InfoText");
        Example.Do("set InfoButton IsScaleOffAfterTween " + scaleOffAfterTween);
        Example.Do("call InfoButton ToggleInfoPanel");
        // Right after opening, the text collider is on only when it is not switched off after the
        // tween. The hint has no alpha tween yet.
        Assert.Equal(!scaleOffAfterTween, collider.enabled);
        Assert.Null(Get<TweenAlpha>("Hint"));
        // Forty frames let the open tween finish at the origin and bring the hint to full alpha.
        Example.Do("frames 40");
        Assert.Equal(Vector3.zero, panel.localPosition);
        Assert.Equal(1, Get<UISprite>("Hint").color.a);

        Example.Do("call InfoButton ToggleInfoPanel");
        Assert.False(collider.enabled);
        Example.Do("frames 40");
        Assert.Equal(new Vector3(0, -1080, 0), panel.localPosition);
        // After closing, the panel rests 1080 below the origin. The collider comes back on only in
        // the switch-off-after-tween case.
        Assert.Equal(scaleOffAfterTween, collider.enabled);
    }

    [Fact]
    public void ToggleScaleFlattensAMovedPanelBackAtItsStart()
    {
        Started();
        Transform panel = Get<Transform>("InfoPanel");
        Example.Do("call InfoButton ToggleScale");
        // At the start, toggling the scale leaves the panel at full scale.
        Assert.Equal(Vector3.one, panel.localScale);
        Example.Do("call InfoButton ToggleInfoPanel");
        Example.Do("frames 40");
        Example.Do("call InfoButton ToggleScale");
        Assert.Equal(new Vector3(0, -1080, 0), panel.localPosition);
        // Once the panel has moved, toggling puts it back at its start and flattens it to a height
        // of 0.01.
        Assert.Equal(new Vector3(1, 0.01f, 1), panel.localScale);
    }

    [Fact]
    public void MenuButtonsRiseIntoPlace()
    {
        Started();
        TweenPosition sphere = Get<TweenPosition>("MenuSphere"), button = Get<TweenPosition>("MenuButton");
        // The sphere starts 1000 below its end point of (-300, 400). The button starts 1080 below
        // its end point of (300, 300).
        Assert.Equal(new Vector3(-300, -600, 0), sphere.from);
        // The delays come out negative: -0.12 for the sphere and -0.6 for the button.
        Assert.Equal(-0.0003f * 400, sphere.delay, 5);
        Assert.Equal(new Vector3(300, 300 - 1080, 0), button.from);
        Assert.Equal(-0.002f * 300, button.delay, 5);
        Assert.True(button.transform.localPosition.y < 0);
        Example.Do("frames 60");
        Assert.Equal(new Vector3(-300, 400, 0), sphere.transform.localPosition);
        Assert.Equal(new Vector3(300, 300, 0), button.transform.localPosition);
    }

    [Fact]
    public void AMarkerDropsToTheGroundAndStaysWithoutIt()
    {
        Started();
        // With ground present, the marker ends up at -100 + 0.5 + 10 = -89.5.
        Assert.Equal(-100 + 0.5f + 10, Get<Transform>("Marker").position.y, 4);
        Example.Build();
        // The ground collider is disabled before the rebuilt scene's first frame, so the drop
        // finds nothing and the marker stays at height 0.
        Get<Collider>("Ground").enabled = false;
        Host.Frame();
        Assert.Equal(0, Get<Transform>("Marker").position.y);
    }

    [Fact]
    public void AFloatingObjectBobsAroundItsStart()
    {
        Started();
        FloatingObject bob = Get<FloatingObject>("Tag1");
        Vector3[] offsets = Enumerable.Range(0, 120).Select(i =>
        {
            Host.Frame();
            return bob.transform.localPosition - bob.basePos;
        }).ToArray();
        // Each of the 120 offsets stays within 4 in x and 6 in y, with no z movement.
        Assert.All(offsets, o => Assert.True(Mathf.Abs(o.x) <= 4 && Mathf.Abs(o.y) <= 6 && o.z == 0));
        // More than 100 distinct offsets show that the object keeps moving instead of settling.
        Assert.True(offsets.Distinct().Count() > 100);
    }

    [Fact]
    public void ThePlacemarkListHolds72Headings()
    {
        string dataPath = Application.dataPath, folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // The XML is written under the data path, so it is pointed at a temporary folder. The
            // finally block restores the path and deletes the folder.
            Application.dataPath = folder;
            Started();
            string xml = File.ReadAllText(folder + "/GoogleEarthTagList.xml");
            Assert.Equal(72, Regex.Matches(xml, "<Placemark>").Count);
            // The headings run 0, 5, …, 355, one for each of the 72 frames.
            Assert.Equal(Enumerable.Range(0, 72).Select(i => (i * 5).ToString()),
                Regex.Matches(xml, "<heading>(.*?)</heading>").Select(m => m.Groups[1].Value));
        }
        finally
        {
            Application.dataPath = dataPath;
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void TheCanvasGetsTheMainCamera()
    {
        Started();
        Assert.Same(Get<Camera>("Main Camera"), Get<Canvas>("Canvas").worldCamera);
    }
}
