/*
 * Checks the loading bar, reticle, logo band and digit display by sending their commands and
 * frames, then reading image colors and fills, transforms and child objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    [Fact]
    public void LoadingBarFadesFillsAndHides()
    {
        Screen.orientation = 0;
        Player.Start();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        progressBar bar = Player.Get<progressBar>("Loading");
        Image[] images = { bar.background, bar.circularBar, bar.logo };
        // A fade takes 30 frames: 15 frames give alpha 0.5, 31 give 1, and fadeOut reaches 0 after
        // 31.
        Player.Run("frames 1", "Loading fadeIn", "frames 15");
        Assert.All(images, i => Assert.Equal(0.5f, i.color.a, 0.001f));
        Player.Run("frames 16");
        Assert.All(images, i => Assert.Equal(1f, i.color.a));
        Player.Run("Loading fadeOut", "frames 31");
        Assert.All(images, i => Assert.Equal(0f, i.color.a));

        // setBar clamps its value to the range 0 to 1.
        Player.Run("Loading setBar -0.5");
        Assert.Equal(0f, bar.circularBar.fillAmount);
        Player.Run("Loading setBar 1.5");
        Assert.Equal(1f, bar.circularBar.fillAmount);
        Player.Run("Loading setBar 0.25");
        Assert.Equal(0.25f, bar.circularBar.fillAmount);

        // deactivateContent hides the circular bar and logo but leaves the background shown.
        Player.Run("Loading deactivateContent");
        Assert.Equal(new[] { true, false, false }, images.Select(i => i.gameObject.activeSelf));
        Player.Run("Loading activateContent");
        Assert.All(images, i => Assert.True(i.gameObject.activeSelf));
    }

    [Fact]
    public void ReticleLayersFollowTheOffsetAndTurn()
    {
        Player.StartGame();
        reticuleMover reticle = Player.Get<reticuleMover>("Reticle");
        // With chance 0 the turn keeps its direction, so each layer ends at -1 degree after these
        // frames.
        reticle.directionChangeChance = 0;
        Player.Run("screen 1920 1080", "frames 1", "Reticle setOffset 20,0", "frames 5");
        float[] factors = { 2, 8 / 3f, 4, 8 };
        for (int i = 0; i < 4; i++)
        {
            Transform layer = reticle.layers[i].transform;
            // The layers start at the 1920x1080 center, 960 by 540. Each is shifted by 11 times
            // its factor, for example 960 + 11 × 8 = 1048 for the last one.
            Assert.Equal(960 + 11 * factors[i], layer.position.x, 0.01f);
            Assert.Equal(540, layer.position.y, 0.01f);
            Assert.Equal(-1, Angle(layer), 0.01f);
        }

        // With chance 1, the next frame leaves every layer at -1 + 1/6 degree.
        reticle.directionChangeChance = 1;
        Player.Run("frames 1");
        Assert.All(reticle.layers, l => Assert.Equal(-1 + 1 / 6f, Angle(l.transform), 0.01f));
    }

    /// <summary>
    /// Turn about z in degrees, read from the quaternion as 2·atan2(z, w).
    /// </summary>
    static float Angle(Transform t) => 2 * (float)System.Math.Atan2(t.rotation.z, t.rotation.w) * Mathf.Rad2Deg;

    [Fact]
    public void LogoBandFillsHalfTheHeightBesideTheLogoAfterEachTurn()
    {
        Player.Start();
        Player.Run("screen 1920 1080", "frames 1");
        RectTransform band = Player.Get<RectTransform>("LogoBand");
        // The band spans the screen width. Its height is half of what remains after width /
        // 3.1923077, plus 1. For 1920x1080 that is (1080 − 601.45) / 2 + 1 ≈ 240.28.
        Assert.Equal(1920, band.sizeDelta.x);
        Assert.Equal((1080 - 1920 / 3.1923077f) / 2 + 1, band.sizeDelta.y, 0.01f);

        Player.Run("screen 1080 1920", "frames 1");
        Assert.Equal(1080, band.sizeDelta.x);
        Assert.Equal((1920 - 1080 / 3.1923077f) / 2 + 1, band.sizeDelta.y, 0.01f);
    }

    [Fact]
    public void DigitDisplayShowsTheNumberRightToLeftAndOnlyIt()
    {
        Player.StartGame();
        Transform score = GameObject.Find("Score").transform;
        // Digits appear as child images named by sprite, least significant first, placed from x
        // 1757 leftward in steps of 43.
        Player.Run("Score generateNumber 123", "frames 1");
        Assert.Equal("321", Digits(score));
        Assert.Equal(new[] { 1757f, 1714f, 1671f }, score.Cast<Transform>().Select(d => d.position.x));

        // A shorter number leaves no digits from the longer one, 0 shows a single digit, and
        // clearNumber removes every child.
        Player.Run("Score generateNumber 45", "frames 1");
        Assert.Equal("54", Digits(score));

        Player.Run("Score generateNumber 0", "frames 1");
        Assert.Equal("0", Digits(score));

        Player.Run("Score clearNumber", "frames 1");
        Assert.Equal(0, score.childCount);
    }

    static string Digits(Transform score) => string.Concat(score.Cast<Transform>().Select(d => d.GetComponent<Image>().sprite.name));
}
