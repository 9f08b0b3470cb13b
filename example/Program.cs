/*
 * Runs the game as a console program. BuildLevel creates the scene's objects and sets their
 * behaviours' fields. Main loads the scene through EngineLoop, and Play turns each typed line into
 * frames of held keys or button clicks. After each line, Screen reads the live scene and reports
 * the shown texts, the ship, the camera, counts of tagged objects, the planet and the music.
 * BuildLevel sets Ship, Camera and Texts and Screen reads them, so each time the scene is built
 * they point at the new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the game. It does the host's part that the Unity editor and engine do: builds the scene "Level"
/// in code, plays it from typed lines and prints what the screen shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every label BuildLevel makes, in creation order, which is the order Screen prints them in.
    /// </summary>
    static readonly List<Text> Texts = new List<Text>();
    static GameObject Ship, Camera;

    public static void Main()
    {
        EngineLoop.RegisterScene("Level", BuildLevel);
        EngineLoop.Load("Level");
        EngineLoop.Frame(); // the first frame starts the scene: the start screen
        Console.WriteLine(Screen());
        string line;
        // Input ends when the game asks to quit or the input stream closes, whichever comes first.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    /// <summary>
    /// "N key..." holds the keys (space, a, d, right ctrl, or none) for N frames; "restart" and "quit" click those
    /// buttons while they are shown.
    /// </summary>
    static string Play(string line)
    {
        // FindWithTag returns only an active object, so this finds the current scene's mechanic
        // and not one from a scene already torn down.
        var mechanic = GameObject.FindWithTag("GameMechanic").GetComponent<GameMechanic>();
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = line.Trim();
        if (command == "restart" || command == "quit")
        {
            // ItemsToHide slot 0 is the restart label and slot 1 the quit label, as BuildLevel
            // fills them; the button counts as shown only while it and all its parents are active.
            if (!mechanic.ItemsToHide[command == "restart" ? 0 : 1].activeInHierarchy)
                return "The " + command + " button is not shown.";
            if (command == "quit")
            {
                mechanic.ButtonQuit();
                return "Bye.";
            }
            mechanic.ButtonRestart();
            EngineLoop.Frame(); // the scene is loaded at the end of this frame, and started in the next
            EngineLoop.Frame();
        }
        else if (words.Length > 0 && int.TryParse(words[0], out int frames))
        {
            // The pattern keeps "right ctrl" as one key name, so "30 right ctrl a" holds the keys
            // "right ctrl" and "a" for 30 frames.
            var keys = Regex.Matches(string.Join(" ", words.Skip(1)), @"right ctrl|\S+").Select(m => m.Value).ToArray();
            // A count of zero or less runs no frame and only prints the screen again.
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame(keys);
            }
        }
        else
        {
            return "Type N key... (keys: space, a, d, right ctrl, or none) to hold them for N frames of 1/60 s, restart or quit.";
        }
        return Screen();
    }

    static string Screen()
    {
        // The flight script sits on the ship's parent, Spaceship, not on Ship itself.
        var flight = Ship.transform.parent.GetComponent<ShipFunction>();
        var planet = GameObject.FindWithTag("Planet").transform;
        var music = GameObject.FindGameObjectsWithTag("AmbientMusic");
        // eulerAngles gives 0..360, and the expression below shifts values above 180 down by 360,
        // so 350 prints as -10.
        float bank = Ship.transform.eulerAngles.z;
        // Labels that are destroyed, hidden or still empty are left out.
        return string.Join("  |  ", Texts.Where(t => t && t.gameObject.activeInHierarchy && t.text != "").Select(t => t.text)) + "\n"
            + (Ship.activeInHierarchy ? $"ship at {At(Ship.transform.position)}, speed {flight.ShipSpeed}, bank {(bank > 180 ? bank - 360 : bank):0}, thrusters {(flight.Thrusters[0].activeSelf ? "on" : "off")}" : "ship gone")
            + $"; camera at {At(Camera.transform.position)}\n"
            + $"asteroids {Count("Asteroid")}{Next("Asteroid")}, lasers {Count("Laser")}, explosions {Count("Explosion")}, UFOs {Count("UFO")}{Next("UFO")}, road pieces {Count("Road")}"
            + $"; planet at {At(planet.position)}, size {planet.localScale.z:0}, {planet.GetComponent<Renderer>().material.name}"
            + $"; music {music.Length} {(music.Any(m => m.GetComponent<AudioSource>().isPlaying) ? "playing" : "silent")}";
    }

    static string At(Vector3 position)
    {
        return $"({position.x:0.0}, {position.y:0.0}, {position.z:0.0})";
    }

    static int Count(string tag)
    {
        // Only active objects count, so the prefabs under the inactive holder never show up in
        // these totals.
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    /// <summary>
    /// Where the nearest one ahead of the ship is, if any.
    /// </summary>
    static string Next(string tag)
    {
        float z = Ship.transform.position.z;
        // Objects level with the ship or behind it are dropped. With the ship at z 10 and
        // asteroids at z 40 and 70, this prints "next at x …, 30 ahead".
        var ahead = GameObject.FindGameObjectsWithTag(tag).Select(o => o.transform.position).Where(p => p.z > z).OrderBy(p => p.z);
        return ahead.Any() ? $" (next at x {ahead.First().x:0.0}, {ahead.First().z - z:0} ahead)" : "";
    }

    /// <summary>
    /// Makes what the editor's scene "Level" holds, with plain values in the inspector fields.
    /// </summary>
    public static void BuildLevel()
    {
        // The list is cleared so that labels from an earlier build are not printed next to the new
        // ones.
        Texts.Clear();
        // Children of the inactive holder get no Awake, Start or Update, no collisions and no tag
        // lookups. Instantiate makes an active root copy of them.
        var prefabs = Make("Prefabs", null, Vector3.zero); // an inactive holder keeps the prefabs out of play
        prefabs.SetActive(false);
        var explosion = Make("Explosion", prefabs, Vector3.zero, "Explosion");
        explosion.AddComponent<AudioSource>();
        explosion.AddComponent<DestroyOverTime>().DestroyTimer = 1;
        var asteroid = Make("Asteroid", prefabs, Vector3.zero, "Asteroid");
        asteroid.AddComponent<SphereCollider>().radius = 1;
        asteroid.AddComponent<AsteroidFunction>().AsteroidExplosion = explosion;
        var ufo = Make("UFO", prefabs, Vector3.zero, "UFO");
        var drift = ufo.AddComponent<AutoMove>();
        drift.MoveX = 2;
        drift.MoveZ = -10;
        ufo.AddComponent<AutoRotate>().RotateY = 90;
        ufo.AddComponent<DestroyOverTime>().DestroyTimer = 10;
        var laser = Make("Laser", prefabs, Vector3.zero, "Laser");
        laser.AddComponent<LaserFunction>().MoveZ = 50;
        laser.AddComponent<SphereCollider>().radius = 0.5f;
        laser.AddComponent<DestroyOverTime>().DestroyTimer = 3;
        var road = Make("Road", prefabs, Vector3.zero, "Road");
        // The road prefab's generator points at the prefab itself. Its copies keep that reference,
        // because copying a component clones its fields.
        LayRoad(road, road);
        // This is the one road piece live in the scene at the start.
        LayRoad(Make("Road", null, Vector3.zero, "Road"), road);

        var spaceship = Make("Spaceship", null, new Vector3(0, 2, 0));
        var flight = spaceship.AddComponent<ShipFunction>();
        flight.ShipSpeed = 10;
        flight.MaxLeftPosition = -4;
        flight.MaxRightPosition = 4;
        flight.RotationSpeed = 3;
        // Make sets world positions, so with Spaceship at (0, 2, 0) the left thruster's local
        // position is (-0.5, 0, -1).
        flight.Thrusters = new[] { Make("LeftThruster", spaceship, new Vector3(-0.5f, 2, -1)), Make("RightThruster", spaceship, new Vector3(0.5f, 2, -1)) };
        Ship = Make("Ship", spaceship, new Vector3(0, 2, 0), "Ship");
        Ship.AddComponent<SphereCollider>().radius = 0.8f;
        var weapons = Ship.AddComponent<ShipsWeapons>();
        weapons.LaserPrefab = laser;
        weapons.LaserSpawnPoint = new[] { Make("LeftWing", Ship, new Vector3(-1.4f, 2, 0)).transform, Make("RightWing", Ship, new Vector3(1.4f, 2, 0)).transform };

        Camera = Make("Main Camera", null, new Vector3(0, 5, -8), "MainCamera");
        var follow = Camera.AddComponent<SmoothFollow>();
        follow.distance = 8;
        follow.height = 3;
        follow.distanceDamping = 0.08f;

        var canvas = Make("Canvas", null, Vector3.zero);
        var timer = Label("Timer", canvas, "");
        timer.gameObject.AddComponent<ClockScript>().gameTimerText = timer;
        // Play depends on these slot numbers, which are filled out of order: 0 restart, 1 quit.
        var items = new GameObject[10];
        items[9] = timer.gameObject;
        items[6] = Label("StartScreen", canvas, "PRESS ANY KEY TO START").gameObject;
        var highScore = Label("RestartScreen", canvas, "");
        items[7] = highScore.gameObject;
        var score = Label("Score", canvas, "");
        items[2] = score.gameObject;
        var asteroidsPassed = Label("AsteroidsPassed", canvas, "");
        items[3] = asteroidsPassed.gameObject;
        items[5] = Make("ScorePanel", canvas, Vector3.zero);
        items[8] = Make("AsteroidsPanel", canvas, Vector3.zero);
        var endScore = Label("EndScreen", canvas, "");
        items[4] = endScore.gameObject;
        // Congratulations is parented under the end screen, so hiding the end screen hides it too.
        var congratulations = Label("Congratulations", items[4], "");
        items[0] = Label("RestartButton", canvas, "[RESTART]").gameObject;
        items[1] = Label("QuitButton", canvas, "[QUIT]").gameObject;

        var mechanicObject = Make("GameMechanic", null, Vector3.zero, "GameMechanic");
        mechanicObject.AddComponent<AudioSource>();
        var mechanic = mechanicObject.AddComponent<GameMechanic>();
        mechanic.ShipExplosion = new AudioClip();
        mechanic.AsteroidPrefab = asteroid;
        mechanic.UFOSurprise = ufo;
        mechanic.AstSpawnDistance = 60;
        mechanic.SpawnFrequency = 3;
        mechanic.TimeReductionRate = 0.1f;
        mechanic.MainCanvas = canvas;
        mechanic.EndOfGameScore = endScore;
        mechanic.HighScore = highScore;
        mechanic.CurrentScore = score;
        mechanic.Congratulations = congratulations;
        mechanic.AsteroidCountText = asteroidsPassed;
        mechanic.ItemsToHide = items;

        var planet = Make("Planet", null, new Vector3(170, 0, 100), "Planet");
        planet.transform.localScale = new Vector3(100, 100, 100);
        var planetGenerator = planet.AddComponent<PlanetGenerator>();
        planetGenerator.Passpoint = 30;
        planetGenerator.PlanetMaterials = new[] { new Material { name = "Rock" }, new Material { name = "Ice" }, new Material { name = "Gas" } };
        // The planet starts with the first material, so Screen shows "Rock" until something
        // assigns another one.
        planet.AddComponent<Renderer>().material = planetGenerator.PlanetMaterials[0];

        var music = Make("Music", null, Vector3.zero, "AmbientMusic");
        music.AddComponent<AudioSource>();
        music.AddComponent<PassiveMusic>();
    }

    static GameObject Make(string name, GameObject parent, Vector3 position, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // The parent is set before the position so that the given position is in world space. In
        // the other order, Ship would end up at (0, 4, 0) under Spaceship at (0, 2, 0).
        made.transform.parent = parent?.transform;
        made.transform.position = position;
        return made;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Make(name, parent, Vector3.zero).AddComponent<Text>();
        label.text = text;
        // Registering the label here is the only way Screen can see it.
        Texts.Add(label);
        return label;
    }

    static void LayRoad(GameObject piece, GameObject prefab)
    {
        var generator = piece.AddComponent<RoadGenerator>();
        generator.RoadPrefab = prefab;
        generator.DistanceToSpawn = 50;
    }
}
