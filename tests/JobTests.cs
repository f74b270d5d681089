// One short test a job the scripts do, then the rules that they rest on, each through the example
// program's own scenes and commands and the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The engine state is static and shared. xUnit builds a new instance for each test, so the
/// constructor re-registers the scenes every time, and each test opens its scene fresh.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        // Script logging through Debug.Log goes to standard error, which this discards to keep
        // test output quiet.
        Console.SetError(TextWriter.Null);
        Program.Register();
    }

    static void Open(string scene, params string[] commands)
    {
        // Reset because EscapeAndTheMenuButtons calls Quit, and Engine.Load does not touch the
        // flag.
        Engine.quit = false;
        Engine.Load(scene);
        // Program.Run's printed replies are ignored; the tests read the objects directly instead.
        Run(commands);
    }

    static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    static GameObject Find(string name) => Program.Find(name);

    /// <summary>
    /// Counts objects of that name standing exactly on the spawn's position, so a clone that has
    /// moved off the spawn is not counted.
    /// </summary>
    static int CountAt(string name, string spawn)
        => Engine.objects.Count(g => g.name == name && g.transform.position == Find(spawn).transform.position);

    /// <summary>
    /// Matches clones of both crate prefabs, CrateChaos(Clone) and CratePeace(Clone), at the spawn.
    /// </summary>
    static GameObject[] CratesAt(string spawn)
        => Engine.objects.Where(g => g.name.StartsWith("Crate") && g.name.EndsWith("(Clone)") && g.transform.position == Find(spawn).transform.position).ToArray();

    static (float, float) Grading()
    {
        var basic = Camera.main.GetComponent<PostProcessingBehaviour>().profile.colorGrading.settings.basic;
        return (basic.postExposure, basic.temperature);
    }

    [Theory, InlineData("Game"), InlineData("NonAleatoire")]
    public void UnitsSpawnAtTheirSpawns(string scene)
    {
        Open(scene, "frames 1");
        // Reads the field through dynamic, because the spawner type differs between the two
        // scenes.
        GameObject[] spawned = ((dynamic)Program.Script("Unit_CurrentlySpawn")).Unit_CurrentlySpawn;
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i < 2 ? "GonzBleu(Clone)" : "GonzRouge(Clone)", spawned[i].name);
            Assert.Equal(Find("UnitSpawn" + i).transform.position, spawned[i].transform.position);
            // The yaw, 90 * i from the builder, has to carry over to the clone.
            Assert.Equal(Find("UnitSpawn" + i).transform.eulerAngles, spawned[i].transform.eulerAngles);
            Assert.Contains(spawned[i], Engine.objects);
        }
    }

    [Fact]
    public void EveryCrateSpawnGetsAChaosOrPeaceCrate()
    {
        var picked = new HashSet<string>();
        for (int build = 0; build < 10; build++)
        {
            // The saucer is destroyed first because its box starts over CrateSpawn0, and the
            // assertion below needs a crate on every spawn.
            Open("Game", "destroy Soucoupe", "frames 1");
            for (int i = 0; i < 3; i++)
                picked.Add(CratesAt("CrateSpawn" + i).Single().name);
        }
        // Over ten builds, both crate kinds must have appeared somewhere, and each spawn must hold
        // exactly one crate every time.
        Assert.Equal(new[] { "CrateChaos(Clone)", "CratePeace(Clone)" }, picked.OrderBy(n => n));
    }

    [Theory]
    [InlineData("Game", "Create_Missed_Crate_Unit", "GonzRouge", "UnitSpawn1")]
    [InlineData("NonAleatoire", "Create_Missed_Crate_Unit", "GonzRouge", "UnitSpawn1")]
    [InlineData("Game", "Create_Missed_Crates", "CratePeace", "CrateSpawn2")]
    public void RespawnPutsThePrefabAtTheSpawn(string scene, string method, string prefab, string spawn)
    {
        Open(scene, "frames 1");
        int before = CountAt(prefab + "(Clone)", spawn);
        Run($"call {method} {prefab} {spawn}");
        Assert.Equal(before + 1, CountAt(prefab + "(Clone)", spawn));
    }

    [Theory, InlineData("Game"), InlineData("NonAleatoire")]
    public void GaugeShowsTheRedShareAFrameLateAndLabelsTheDeaths(string scene)
    {
        Open(scene, "frames 2");
        var gauge = Find("CounterDeath").GetComponent<Image>();
        // After two frames the two red units are half of the four units.
        Assert.Equal(0.5f, gauge.fillAmount);
        Run("destroy GonzRouge(Clone)", "set DeathBlueCounter 3", "set DeathRedCounter 2", "frames 1");
        // One frame after the change the gauge still shows the old share. Only on the next frame
        // does it show 1/3, which is one red left of three remaining units.
        Assert.Equal(0.5f, gauge.fillAmount);
        Run("frames 1");
        Assert.Equal(1 / 3f, gauge.fillAmount, 5);
        Assert.Equal("BlueGonz Dead : 2", Find("BlueDeath").GetComponent<Text>().text);
        Assert.Equal("1 : RedGonz Dead", Find("RedDeath").GetComponent<Text>().text);
    }

    [Theory, InlineData("Game"), InlineData("NonAleatoire")]
    public void NightFadesInThenDayFadesBack(string scene)
    {
        // 900 frames is 15 s of night fading in. The 500 frames after it, about 8.3 s, are for the
        // fade back to day.
        Open(scene, "set fadeforNight true", "frames 900");
        Assert.Equal((-0.6f, -60f), Grading());
        Run("set fadeforNight false", "frames 500");
        Assert.Equal((0.6f, 0f), Grading());
    }

    [Theory, InlineData("Game"), InlineData("NonAleatoire")]
    public void BreakingACrateStartsTheBreakSound(string scene)
    {
        // "print" clears RuntimeManager.started, so only the event started by the call is left to
        // check.
        Open(scene, "print", "call PlayBreakCase");
        Assert.Equal(new[] { "event:/CaisseBreak" }, RuntimeManager.started);
    }

    [Fact]
    public void EscapeAndTheMenuButtons()
    {
        Open("NonAleatoire", "frames 1");
        var menu = Find("PauseMenu");
        Assert.False(menu.activeSelf);
        Run("key Escape", "frames 1");
        Assert.True(menu.activeSelf);
        Run("key Escape", "frames 1");
        Assert.False(menu.activeSelf);
        Run("key Escape", "frames 1", "call resume");
        Assert.False(menu.activeSelf);
        Run("call restart", "frames 1");
        Assert.Equal("Game", Engine.scene);
        Run("call Quit");
        Assert.True(Engine.quit);
        Run("call backToMenu", "frames 1");
        Assert.Equal("MenuScene", Engine.scene);
    }

    [Fact]
    public void SlidersStartAtTheirVolumesAndSetThem()
    {
        // The stub keeps VCA volumes across loads, so these values are what the sliders should
        // show after their first frame.
        RuntimeManager.volumes["vca:/SoundEffect"] = 0.4f;
        RuntimeManager.volumes["vca:/Music"] = 0.3f;
        Open("Game", "frames 1", "print");
        Assert.Equal(0.4f, Find("SoundSlider").GetComponent<Slider>().value);
        Assert.Equal(0.3f, Find("MusicSlider").GetComponent<Slider>().value);
        // The "print" before this cleared the started events, so only the menu sound should be
        // listed afterwards.
        Run("slider SoundSlider 0.2", "slider MusicSlider 0.7", "frames 1", "call playSound");
        Assert.Equal((0.2f, 0.7f), (RuntimeManager.volumes["vca:/SoundEffect"], RuntimeManager.volumes["vca:/Music"]));
        Assert.Equal(("0.2", "0.7"), (Find("VolumeNumber").GetComponent<Text>().text, Find("VolumeMusicNumber").GetComponent<Text>().text));
        Assert.Equal(new[] { "event:/MenuSound" }, RuntimeManager.started);
    }

    [Fact]
    public void LoadingScreenOpensItsSceneAfterAboutFourSeconds()
    {
        scenetooload.sceneToLoad = "NonAleatoire";
        // 180 frames is 3 s, and the scene must still be the loading screen. The further 70 frames
        // bring the total to about 4.17 s, by which time the target scene must be open.
        Open("Loading", "frames 180");
        Assert.Equal("Loading", Engine.scene);
        Run("frames 70");
        Assert.Equal("NonAleatoire", Engine.scene);
    }

    [Fact]
    public void SaucerWandersTheNavmeshAndBreaksOnlyUntaggedObjects()
    {
        Open("Game", "frames 1");
        Assert.Equal(1, CountAt("GonzBleu(Clone)", "UnitSpawn0"));
        Assert.Empty(CratesAt("CrateSpawn0"));
        var saucer = Find("Soucoupe");
        var agent = saucer.GetComponent<NavMeshAgent>();
        var first = agent.destination;
        // The destination must hold for 58 more frames, then change within the next 122, and
        // change again within 181 after that.
        Run("frames 58");
        Assert.Equal(first, agent.destination);
        Run("frames 122");
        var second = agent.destination;
        Run("frames 181");
        Assert.NotEqual(first, second);
        Assert.NotEqual(second, agent.destination);
        foreach (var point in new[] { first, second, agent.destination })
            Assert.True(Math.Abs(point.x) <= 10 && Math.Abs(point.z) <= 10 && point.y == 0);
        // The saucer is moved by hand, and one frame later the Detector must stand 2 units above
        // it.
        saucer.transform.position = new Vector3(4, 1, 4);
        Run("frames 1");
        Assert.Equal(new Vector3(4, 3, 4), Find("Detector").transform.position);
    }

    [Fact]
    public void WheelZoomsAndTheMouseTurnsTheZoomedView()
    {
        Open("Game", "scroll 0.1", "frames 30");
        Assert.InRange(Camera.main.fieldOfView, 55f, 59f);
        Run("mouse 0.1 0.1", "frames 1");
        // A pitch of -10 reads as 350, because Quaternion.Euler wraps every angle into 0..360.
        Assert.Equal(new Vector3(350, 10, 0), Camera.main.transform.eulerAngles);
        Assert.False(Cursor.visible);
        Run("scroll -0.1", "frames 60");
        Assert.Equal(Vector3.zero, Camera.main.transform.localEulerAngles);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void FieldOfViewStaysBetween40And60()
    {
        // A wheel value far outside the range must still leave the view clamped at 40, and then at
        // 60 after scrolling the other way.
        Open("Game", "scroll 100", "frames 300");
        Assert.InRange(Camera.main.fieldOfView, 40f, 40.01f);
        Run("scroll -100", "frames 300");
        Assert.InRange(Camera.main.fieldOfView, 59.99f, 60f);
    }

    [Fact]
    public void FindChildByRecursiveFindsAnyDepthOrNull()
    {
        Open("Game");
        var canvas = Find("Canvas").transform;
        // Knob sits three levels below Canvas: Canvas, then PauseMenu, then MusicSlider, then
        // Knob.
        new GameObject("Knob").transform.parent = Find("MusicSlider").transform;
        Assert.Same(Find("MusicSlider").transform, canvas.FindChildByRecursive("MusicSlider"));
        Assert.Same(Find("Knob").transform, canvas.FindChildByRecursive("Knob"));
        Assert.Null(canvas.FindChildByRecursive("Nowhere"));
    }
}
