// The example program: it plays Unity's part for the scripts in src/. It registers the scenes in build order
// and builds them in code, as their scene files would (prefabs are objects kept aside, out of the scene), runs
// frames through the engine stand-in at 1/60 s, takes commands on standard input, one a line, and prints what
// a player would see. README.md gives the start and the commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FMODUnity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Filled by Prefab and cleared on each Game build, since Engine.Load clears only
    /// Engine.objects. Run's "call" looks argument names up here before the scene.
    /// </summary>
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Main(string[] args)
    {
        // Without a scene name there is nothing to load, so only the usage line is printed.
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE [SCENE_TO_LOAD]");
            return;
        }
        Register();
        // Set before any scene loads, so the loading screen finds its target however it is
        // reached; "Game" when no second argument is given.
        scenetooload.sceneToLoad = args.Length > 1 ? args[1] : "Game";
        Engine.Load(args[0]);
        // The loop stops at end of input, or once a frame has set Engine.quit through
        // Application.Quit. The quit flag is checked before reading, so no line after the quitting
        // one is read.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
            Console.Write(Run(line));
        if (Engine.quit)
            Console.WriteLine("quit");
    }

    public static void Register()
    {
        // Cleared first because Register runs again for each test instance. The order is the build
        // order that Application.LoadLevel(int) indexes: 0 MenuScene, 1 Game, 2 Loading, 3
        // NonAleatoire.
        Engine.scenes.Clear();
        Engine.scenes.Add(("MenuScene", () => Obj("Main Camera", 0, 1, -10, tag: "MainCamera").AddComponent<Camera>()));
        Engine.scenes.Add(("Game", () => Game(true)));
        Engine.scenes.Add(("Loading", () => Obj("SceneManager", 0, 0, 0).AddComponent<sceneManager>()));
        Engine.scenes.Add(("NonAleatoire", () => Game(false)));
    }

    // Game has SpawnCubeAtSpawnsPos and crate spawns; NonAleatoire has SpawnCaisseNonAleatoire and none.
    static void Game(bool random)
    {
        // Engine.Load has already emptied Engine.objects, but the prefabs are held only here, so
        // the old ones must go before new ones are made.
        prefabs.Clear();
        // A 20 by 20 floor at y 0 made of two triangles. Triangle 0,1,2 has corners (-10,-10),
        // (-10,10) and (10,10), which is the half where z ≥ x. Triangle 0,2,3 is the other half.
        NavMesh.triangulation = new NavMeshTriangulation
        {
            vertices = new[] { new Vector3(-10, 0, -10), new Vector3(-10, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, -10) },
            indices = new[] { 0, 1, 2, 0, 2, 3 },
        };
        // The MainCamera tag is what lets Camera.main, and so State and the camera scripts, find
        // this object.
        var camera = Obj("Main Camera", 0, 10, -20, tag: "MainCamera");
        camera.AddComponent<Camera>();
        // The stub's profile field starts as null, so a profile is given here for the
        // colour-grading scripts to edit.
        camera.AddComponent<PostProcessingBehaviour>().profile = new PostProcessingProfile();
        camera.AddComponent<zoomCamera>();

        var canvas = Obj("Canvas", 0, 0, 0);
        var menu = canvas.AddComponent<pauseMenu>();
        // Each menu widget is parented below PauseMenu. The "slider" command reaches them from
        // Canvas by name, and hiding PauseMenu drops them all from State through
        // activeInHierarchy.
        menu.PauseMenu = Obj("PauseMenu", 0, 0, 0, canvas);
        menu.sliderSound = Obj("SoundSlider", 0, 1, 0, menu.PauseMenu).AddComponent<Slider>();
        menu.Music = Obj("MusicSlider", 0, -1, 0, menu.PauseMenu).AddComponent<Slider>();
        menu.VolumeNumber = Obj("VolumeNumber", 1, 1, 0, menu.PauseMenu).AddComponent<Text>();
        menu.VolumeMusicNumber = Obj("VolumeMusicNumber", 1, -1, 0, menu.PauseMenu).AddComponent<Text>();
        menu.MenuSound = "event:/MenuSound";

        var spawnerObject = Obj("Spawner", 0, 0, 0);
        // The two spawner types share field names but no declared type, so the assignments below
        // bind at run time. A field missing from the chosen type throws at its assignment.
        dynamic spawner = random ? spawnerObject.AddComponent<SpawnCubeAtSpawnsPos>() : (dynamic)spawnerObject.AddComponent<SpawnCaisseNonAleatoire>();
        GameObject bleu = Prefab("GonzBleu", "Bleu"), rouge = Prefab("GonzRouge", "Rouge");
        // Entry i goes with UnitSpawn i: two blue units, then two red ones.
        spawner.Crates_Unit = new[] { bleu, bleu, rouge, rouge };
        var unitPlaces = new[] { (-7, -6), (-2, 6), (6, -8), (2, 8) };
        // Yaw is 90 * i, so the spawns face 0, 90, 180 and 270 degrees.
        spawner.Spawns_Units = unitPlaces.Select((p, i) => Spawn("UnitSpawn" + i, p.Item1, p.Item2, 90 * i)).ToArray();
        // One empty slot per unit spawn, for the spawner to fill.
        spawner.Unit_CurrentlySpawn = new GameObject[unitPlaces.Length];
        // Crate spawns 1 and 2 lie where the saucer, which wanders the floor's first triangle, never reaches.
        var cratePlaces = random ? new[] { (-5, -6), (5, -5), (8, -2) } : new (int, int)[0];
        // Gives an empty array in NonAleatoire, so that scene has no crate spawns at all.
        spawner.Spawns_Crates = cratePlaces.Select((p, i) => Spawn("CrateSpawn" + i, p.Item1, p.Item2, 0)).ToArray();
        spawner.Crates_Chaos = new[] { Prefab("CrateChaos", "Untagged") };
        spawner.Crates_Peace = new[] { Prefab("CratePeace", "Untagged") };
        spawner.GONZZBLEU = new GameObject[0];
        spawner.GONZZROUGE = new GameObject[0];
        spawner.CaisseBreak = "event:/CaisseBreak";
        // The death labels and the gauge hang from Canvas rather than PauseMenu, so they stay
        // visible while the menu is hidden.
        spawner.BlueDeath = Obj("BlueDeath", -5, 5, 0, canvas).AddComponent<Text>();
        spawner.RedDeath = Obj("RedDeath", 5, 5, 0, canvas).AddComponent<Text>();
        spawner.CounterDeath = Obj("CounterDeath", 0, 5, 0, canvas).AddComponent<Image>();

        // The saucer's box holds UnitSpawn0 and CrateSpawn0 at the start.
        var saucer = Obj("Soucoupe", -6, 1, -6);
        saucer.AddComponent<NavMeshAgent>();
        var box = saucer.AddComponent<BoxCollider>();
        // The half size is 2, so around (-6,1,-6) the box spans -8..-4 in x and z and -1..3 in y.
        // That holds UnitSpawn0 at (-7,0,-6) and CrateSpawn0 at (-5,0,-6).
        box.size = new Vector3(4, 4, 4);
        var wanderer = saucer.AddComponent<soucoupe>();
        wanderer.boxcol = box;
        // The Detector starts 2 units above the saucer and has no parent, so nothing in this
        // builder ties it to the saucer's moves.
        wanderer.child = Obj("Detector", -6, 3, -6);
    }

    /// <summary>
    /// The GameObject constructor already adds the object to Engine.objects. A null parent leaves
    /// the object at the root.
    /// </summary>
    static GameObject Obj(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, z);
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    static GameObject Spawn(string name, float x, float z, float yaw)
    {
        var spawn = Obj(name, x, 0, z);
        spawn.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return spawn;
    }

    /// <summary>
    /// Taking the prefab out of Engine.objects keeps it out of frames, Touch, State and Find. Its
    /// BoxCollider is copied into every clone, which is what lets Touch see the clones.
    /// </summary>
    static GameObject Prefab(string name, string tag)
    {
        var prefab = new GameObject(name) { tag = tag };
        prefab.AddComponent<BoxCollider>();
        Engine.objects.Remove(prefab);
        return prefabs[name] = prefab;
    }

    /// <summary>
    /// Searches the active scene in creation order, hidden objects included. Gives null when no
    /// object has that name.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

    // The scene's script that has a public member of that name.
    public static MonoBehaviour Script(string member)
        => Engine.objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(s => s.GetType().GetMember(member).Length > 0);

    public static string Run(string line)
    {
        // Empty entries are dropped, so a blank or all-space line gives no words. FirstOrDefault
        // then returns null, and that line prints nothing.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case null:
                return "";
            case "frames":
                // Runs N frames of 1/60 s each, then prints the state once. For example, "frames
                // 60" advances Time.time by about one second.
                for (int i = int.Parse(word[1]); i > 0; i--)
                    Engine.Frame(1 / 60f);
                return State();
            case "print":
                return State();
            case "key":
                // The key counts as down for the next frame only, because Engine.Frame clears
                // Input.down at its end. Only names defined in KeyCode parse.
                Input.down.Add(Enum.Parse<KeyCode>(word[1]));
                return "";
            case "mouse":
                // The axis values, like keys, last one frame before Engine.Frame clears them.
                Input.axes["Mouse X"] = float.Parse(word[1]);
                Input.axes["Mouse Y"] = float.Parse(word[2]);
                return "";
            case "scroll":
                Input.axes["Mouse ScrollWheel"] = float.Parse(word[1]);
                return "";
            case "slider":
                // Searches by name at any depth under Canvas. The null-conditional steps turn a
                // missing Canvas, child or Slider into the message below.
                var slider = Find("Canvas")?.transform.FindChildByRecursive(word[1])?.GetComponent<Slider>();
                if (slider == null)
                    return $"no slider {word[1]} under the Canvas\n";
                // The stub slider raises no event, so scripts see the new value only when they
                // next read it.
                slider.value = float.Parse(word[2]);
                return "";
            case "call":
            case "set":
                // The same lookup serves both commands. "set" needs a public field of that name,
                // and "call" a public method of that name.
                var script = Script(word[1]);
                if (script == null)
                    return $"no script of this scene has {word[1]}\n";
                var field = script.GetType().GetField(word[1]);
                if (word[0] == "call")
                    script.GetType().GetMethod(word[1]).Invoke(script, word.Skip(2).Select(n => prefabs.GetValueOrDefault(n) ?? Find(n)).ToArray());
                else
                    field.SetValue(script, Convert.ChangeType(word[2], field.FieldType));
                return "";
            case "destroy":
                var found = Find(word[1]);
                if (found == null)
                    return $"no {word[1]} in the scene\n";
                // In the stub the object and its children leave Engine.objects at once, not at the
                // frame's end.
                UnityEngine.Object.Destroy(found);
                return "";
            default:
                return $"unknown command {word[0]}\n";
        }
    }

    public static string State()
    {
        var state = new StringBuilder($"scene {Engine.scene}, time {Time.time:0.00} s\n");
        // Only objects active in the hierarchy are listed, in Engine.objects order, so a hidden
        // PauseMenu and all its widgets are left out.
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            state.Append($"  {g.name} [{g.tag}] {g.transform.position}");
            // The angles appear only when they are non-zero, to keep unrotated objects to one
            // short line.
            if (g.transform.eulerAngles != Vector3.zero)
                state.Append($" angles {g.transform.eulerAngles}");
            if (g.GetComponent<Text>() is Text text)
                state.Append($" text \"{text.text}\"");
            if (g.GetComponent<Image>() is Image image)
                state.Append($" fill {image.fillAmount:0.###}");
            if (g.GetComponent<Slider>() is Slider slider)
                state.Append($" slider {slider.value:0.###}");
            state.AppendLine();
        }
        if (Camera.main is Camera camera)
        {
            state.AppendLine($"camera: field of view {camera.fieldOfView:0.00}, angles {camera.transform.eulerAngles}, cursor {(Cursor.visible ? "shown" : "hidden")}");
            if (camera.GetComponent<PostProcessingBehaviour>() is PostProcessingBehaviour post)
                state.AppendLine($"colour grading: exposure {post.profile.colorGrading.settings.basic.postExposure:0.###}, temperature {post.profile.colorGrading.settings.basic.temperature:0.###}");
        }
        // Lists only the VCAs that have been set, since the stub's getVolume gives 1 without
        // storing anything.
        state.AppendLine("VCA volumes: " + string.Join(", ", RuntimeManager.volumes.Select(v => $"{v.Key} {v.Value:0.###}")));
        state.AppendLine("events started: " + string.Join(", ", RuntimeManager.started));
        // Cleared after each report, so every print shows only the events started since the last
        // one.
        RuntimeManager.started.Clear();
        return state.ToString();
    }
}
