/*
 * Checks the colour lookup, screenshot sequence, audio source pool and camera easing on the loaded
 * scene, reading results through public fields, files and captured console output.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void GetCategoryColor_TakesTheFirstEntryElseMagenta()
    {
        GameController game = Play.Load();
        game.UIColors.Add(new UIColor(ColorCategory.PANEL, Color.red));
        // Red is appended after the scene's own PANEL entry, yet black comes back, so the first
        // match wins.
        Assert.Equal(Color.black, game.GetCategoryColor(ColorCategory.PANEL));

        game.UIColors.RemoveAll(c => c.Category == ColorCategory.PANEL);
        Color missing = default;
        // With no PANEL entry left, the lookup logs the category and returns magenta.
        string log = Play.Output(() => missing = game.GetCategoryColor(ColorCategory.PANEL));
        Assert.Equal(Color.magenta, missing);
        Assert.Contains("Missing colour for colour category PANEL", log);
    }

    [Fact]
    public void Screenshots_OneAFrameWhileResizingThroughTheList()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The temporary folder becomes the working directory, so screenshots land in it and the
        // relative File.Exists path resolves.
        Directory.SetCurrentDirectory(folder);
        GameController game = Play.Load();
        game.ScreenshotResolutions.AddRange(new[] { new Vector2(640, 480), new Vector2(320, 240) });
        Play.Frames(2);
        // Two frames write the 640x480 file and already switch the screen to 320x240; two more
        // frames write the second file.
        Assert.Equal(new[] { Path.Combine(folder, "screenshot_640x480.png") }, Directory.GetFiles(folder));
        Assert.Equal((320, 240), (Screen.width, Screen.height));
        Play.Frames(2);
        Assert.Equal(2, Directory.GetFiles(folder).Length);
        Assert.True(File.Exists("screenshot_320x240.png"));
    }

    [Fact]
    public void PlaySound_UsesTheFirstIdleSourceOnlyForKnownSounds()
    {
        Play.Load();
        AudioController audio = AudioController.obj;
        Assert.Equal(audio.AudioSourcesNumber, audio.AudioSources.Length);
        GameController.obj.Volume = 0.6f;
        audio.PlaySound(SoundCategory.CLICK);
        AudioSource first = audio.AudioSources[0];
        Assert.True(first.isPlaying);
        Assert.Contains(first.clip.name, new[] { "Click", "Click 2" });
        // The source's volume comes from the game's Volume, 0.6.
        Assert.Equal(0.6f, first.volume);

        audio.PlaySound(SoundCategory.SCORE);
        // SCORE starts nothing, so the second source stays idle.
        Assert.False(audio.AudioSources[1].isPlaying);
        for (int i = 1; i < audio.AudioSourcesNumber; i++) audio.PlaySound(SoundCategory.CLICK);
        Assert.All(audio.AudioSources, source => Assert.True(source.isPlaying));
        foreach (AudioSource source in audio.AudioSources) source.clip = null;
        // The clips are cleared so any new assignment would show; with every source busy, none
        // gets one.
        audio.PlaySound(SoundCategory.CLICK);
        Assert.All(audio.AudioSources, source => Assert.Null(source.clip));
    }

    [Fact]
    public void Camera_EasesTowardItsTargetOnlyWhenItHasOne()
    {
        Play.Load();
        CameraMove move = (CameraMove)Object.FindObjectsOfType(typeof(CameraMove))[0];
        Transform camera = move.transform;
        Vector3 before = camera.position;
        Play.Frames(1);
        // Each frame scales y by 1 - 2/60, so a y of 10 becomes about 9.667, while z stays at -10.
        Assert.Equal(before.y * (1 - 2 * Play.FRAME), camera.position.y, 4);
        Assert.Equal(-10, camera.position.z);

        move.CameraTarget = null;
        before = camera.position;
        Play.Frames(1);
        Assert.Equal(before, camera.position);
    }
}
