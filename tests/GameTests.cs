/*
 * These xUnit tests drive the game through the static EngineLoop one frame at a time and then
 * assert on its objects, text, PlayerPrefs and Time.timeScale. The constructor points the saved
 * settings at a fresh temporary folder and registers the "Level" scene. Load seeds Random, loads
 * the scene, steps one frame and returns the GameMechanic. Play then presses a key to leave the
 * start screen, and Run holds a set of keys over many frames. Parallel runs are turned off because
 * every test sets a process-wide environment variable and drives the same static engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads "Level" through the example's own builder and plays it frame by frame with keys.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own empty folder and never
    /// sees a best score saved by another test.
    /// </summary>
    readonly string prefsFolder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        // The best score goes to a folder of the test's own, not the user's.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", prefsFolder);
        // Load refers to the scene by this name, so registration must come before any test body
        // runs.
        EngineLoop.RegisterScene("Level", Program.BuildLevel);
    }

    public void Dispose()
    {
        // The recursive flag also removes any saved-score files written during the test.
        Directory.Delete(prefsFolder, true);
    }

    /// <summary>
    /// The start screen after the first frame. Seed 16 puts the first asteroid at x = -3, clear of the ship at
    /// x = 0, and brings a UFO with it.
    /// </summary>
    static GameMechanic Load()
    {
        // The seed is set before loading so that spawn positions repeat on every run.
        UnityEngine.Random.InitState(16);
        EngineLoop.Load("Level");
        // After this frame the game sits on the start screen with Time.timeScale at 0.
        EngineLoop.Frame();
        return GameObject.FindWithTag("GameMechanic").GetComponent<GameMechanic>();
    }

    static GameMechanic Play()
    {
        var mechanic = Load();
        // Any key leaves the start screen, and Time.timeScale becomes 1.
        EngineLoop.Frame("a");
        return mechanic;
    }

    /// <summary>
    /// With no keys given, each frame runs with nothing pressed. The tests treat 60 frames as one
    /// second of play.
    /// </summary>
    static void Run(int frames, params string[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame(keys);
        }
    }

    /// <summary>
    /// The ship's parent moves forward and sideways and carries ShipFunction, while the ship itself
    /// only banks.
    /// </summary>
    static Transform Flight(GameMechanic mechanic) => mechanic.Ship.transform.parent;

    /// <summary>
    /// Assert.Single fails unless exactly one object has the tag, and returns that object.
    /// </summary>
    static GameObject Only(string tag) => Assert.Single(GameObject.FindGameObjectsWithTag(tag));

    static void Crash(GameMechanic mechanic)
    {
        // Placing an asteroid one unit ahead of the ship makes the next frame end the game.
        GameObject.Instantiate(mechanic.AsteroidPrefab, mechanic.Ship.transform.position + new Vector3(0, 0, 1), Quaternion.identity);
        EngineLoop.Frame();
    }

    [Fact]
    public void StartScreenShowsTheEarlierBestScoreAndAnyKeyStartsPlay()
    {
        // This is set before Load so that the start screen can show it.
        PlayerPrefs.SetInt("HighScore", 42);
        var mechanic = Load();
        Run(30);
        Assert.Equal("HIGHEST SCORE = 42", mechanic.HighScore.text);
        Assert.True(mechanic.ItemsToHide[6].activeSelf);
        Assert.Equal(0, Time.timeScale);
        EngineLoop.Frame("d");
        Assert.Equal(1, Time.timeScale);
        Assert.False(mechanic.ItemsToHide[6].activeSelf);
        Assert.True(mechanic.ItemsToHide[2].activeSelf);
    }

    [Fact]
    public void ShipFliesForwardScoringOneASecondAndSpaceBoosts()
    {
        var mechanic = Play();
        var flight = Flight(mechanic).GetComponent<ShipFunction>();
        var follow = GameObject.FindWithTag("MainCamera").GetComponent<SmoothFollow>();
        float z = Flight(mechanic).position.z;
        Run(60);
        Assert.Equal(1, mechanic.Score);
        Assert.Equal("Score = 1", mechanic.CurrentScore.text);
        // At a speed of 10 per second, 60 frames move the ship 10 units and earn 1 point.
        Assert.Equal(10, Flight(mechanic).position.z - z, 0.01);
        // One boosted frame comes first so that the measured 60 frames all run at the boosted
        // speed of 20. The score then rises from 1 to 3.
        Run(1, "space");
        z = Flight(mechanic).position.z;
        Run(60, "space");
        Assert.Equal(3, mechanic.Score);
        Assert.Equal(20, Flight(mechanic).position.z - z, 0.01);
        Assert.Equal(1, follow.distance);
        Assert.True(flight.Thrusters[0].activeSelf && flight.Thrusters[1].activeSelf);
        // Releasing space for a single frame restores a speed of 10 and a camera distance of 8.
        Run(1);
        Assert.Equal(10, flight.ShipSpeed);
        Assert.Equal(8, follow.distance);
        Assert.False(flight.Thrusters[0].activeSelf || flight.Thrusters[1].activeSelf);
    }

    [Fact]
    public void AAndDSteerAndBankAndTheShipIsStraightWithNeither()
    {
        var mechanic = Play();
        Run(30, "a");
        // Sideways speed is 5 per second, so 30 frames give x = -2.5.
        Assert.Equal(-2.5, Flight(mechanic).position.x, 0.01);
        Assert.InRange(mechanic.Ship.transform.eulerAngles.z, 1, 90);
        Run(1);
        Assert.Equal(0, mechanic.Ship.transform.eulerAngles.z, 0.01);
        Run(30, "d");
        Assert.Equal(0, Flight(mechanic).position.x, 0.01);
        // Euler angles wrap around, so a right bank reads between 270 and 359 rather than as a
        // negative angle.
        Assert.InRange(mechanic.Ship.transform.eulerAngles.z, 270, 359);
    }

    [Fact]
    public void AAndDStopAtTheirBounds()
    {
        var mechanic = Play();
        Run(120, "a");
        // The range allows one frame's step of 5/60 = 10/120 beyond the bound of -4.
        Assert.InRange(Flight(mechanic).position.x, -4 - 10f / 120, -4);
        Run(240, "d");
        Assert.InRange(Flight(mechanic).position.x, 4, 4 + 10f / 120);
    }

    [Fact]
    public void AsteroidsAppearAheadSpinScoreFiveOnceWhenPassedAndAreClearedBehind()
    {
        var mechanic = Play();
        // Steering right keeps the ship away from the seeded asteroid at x = -3.
        Run(181, "d");
        var asteroid = Only("Asteroid").transform;
        Assert.InRange(asteroid.position.z - Flight(mechanic).position.z, 55, 60);
        float spin = asteroid.eulerAngles.y;
        Run(1, "d");
        Assert.NotEqual(spin, asteroid.eulerAngles.y);
        // The loop stops on the frame when the asteroid is no longer ahead; the next frame awards
        // 5 points.
        for (int i = 0; i < 600 && asteroid.position.z > Flight(mechanic).position.z; i++)
        {
            EngineLoop.Frame("d");
        }
        int score = mechanic.Score;
        EngineLoop.Frame("d");
        Assert.Equal(score + 5, mechanic.Score);
        Run(60, "d");
        Assert.Equal(1, mechanic.AsteroidCount);
        Assert.Equal("Asteroids Passed = 1", mechanic.AsteroidCountText.text);
        Run(90, "d");
        // A destroyed Unity object converts to false.
        Assert.False(asteroid);
    }

    [Fact]
    public void SpawnIntervalShrinksByTheReductionRateAndStaysAtHalfASecond()
    {
        var mechanic = Play();
        Run(181, "d");
        // Setting 0.55 means one more reduction would drop below 0.5, so the test shows the floor
        // holding.
        Assert.Equal(2.9, mechanic.SpawnFrequency, 0.001);
        mechanic.SpawnFrequency = 0.55f;
        Run(210, "d");
        Assert.Equal(0.5, mechanic.SpawnFrequency);
    }

    [Fact]
    public void RightCtrlFiresTwoLasersAndAHitAsteroidExplodesAndTheExplosionClears()
    {
        var mechanic = Play();
        var asteroid = GameObject.Instantiate(mechanic.AsteroidPrefab, new Vector3(0, 2, 30), Quaternion.identity);
        EngineLoop.Frame("right ctrl");
        // Both lasers sit 1.4 units to either side of the ship at x = 0.
        Assert.Equal(new[] { -1.4f, 1.4f }, GameObject.FindGameObjectsWithTag("Laser").Select(l => l.transform.position.x));
        Run(60);
        Assert.False(asteroid);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Laser"));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Explosion"));
        Run(60);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Explosion"));
    }

    [Fact]
    public void ALaserGoesOnAnyCollisionButOnlyAnAsteroidExplodes()
    {
        var mechanic = Play();
        // The laser is spawned at the ship's own position, so it collides with the ship at once.
        var laser = GameObject.Instantiate(mechanic.Ship.GetComponent<ShipsWeapons>().LaserPrefab, mechanic.Ship.transform.position, Quaternion.identity);
        EngineLoop.Frame();
        Assert.False(laser);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Explosion"));
        Assert.True(mechanic.Ship.activeSelf);
    }

    [Fact]
    public void AUfoAppearsAheadDriftsSpinsAndIsCleared()
    {
        var mechanic = Play();
        Run(181, "d");
        var ufo = Only("UFO").transform;
        // UFOs spawn 150 to 160 ahead, much farther out than asteroids at 55 to 60.
        Assert.InRange(ufo.position.z - Flight(mechanic).position.z, 150, 160);
        Vector3 at = ufo.position;
        float spin = ufo.eulerAngles.y;
        Run(60, "d");
        Assert.NotEqual(at.x, ufo.position.x);
        Assert.NotEqual(spin, ufo.eulerAngles.y);
        Run(540, "d");
        Assert.False(ufo);
    }

    [Fact]
    public void RoadIsLaidAheadAndClearedBehindAndThePlanetPopsUpAheadOncePassed()
    {
        var mechanic = Play();
        var planet = GameObject.FindWithTag("Planet");
        // After 14 seconds at speed 10 the ship has flown 140 units.
        Run(14 * 60, "d");
        float z = Flight(mechanic).position.z;
        Assert.All(GameObject.FindGameObjectsWithTag("Road"), road => Assert.InRange(road.transform.position.z, z - 10, z + 50));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Road"));
        Assert.Equal(170, Math.Abs(planet.transform.position.x));
        Assert.InRange(planet.transform.position.z, z + 400, z + 500);
        Assert.InRange(planet.transform.localScale.z, 1, 69);
        // The planet's material must be one of the entries in PlanetMaterials.
        Assert.Contains(planet.GetComponent<Renderer>().material, planet.GetComponent<PlanetGenerator>().PlanetMaterials);
    }

    [Fact]
    public void CameraFollowsBehindAndAboveLookingAtTheShip()
    {
        var mechanic = Play();
        var camera = GameObject.FindWithTag("MainCamera").transform;
        Run(240, "a");
        Vector3 ship = mechanic.Ship.transform.position, offset = ship - camera.position, look = camera.rotation * Vector3.forward;
        Assert.Equal(ship.x, camera.position.x, 0.1);
        Assert.InRange(offset.z, 8, 10);
        Assert.Equal(3, -offset.y, 0.1);
        // Matching y/z ratios means the camera looks along the line to the ship.
        Assert.Equal(offset.y / offset.z, look.y / look.z, 0.01);
    }

    [Fact]
    public void GameTimerShowsOnTheStartScreenAndRunsDuringPlay()
    {
        var mechanic = Load();
        // ItemsToHide[9] holds the ClockScript whose text is read here.
        var timer = mechanic.ItemsToHide[9].GetComponent<ClockScript>().gameTimerText;
        Assert.Equal("00:00:00", timer.text);
        EngineLoop.Frame("a");
        // 125 frames is just over two seconds, so the text reads "00:00:02".
        Run(125);
        Assert.True(mechanic.ItemsToHide[9].activeSelf);
        Assert.Equal("00:00:02", timer.text);
    }

    [Fact]
    public void HittingAnAsteroidEndsTheGameSavesAHigherBestAndKeysDoNotUnpause()
    {
        var mechanic = Play();
        Run(60);
        // The 60 frames first earn 1 point, so that point becomes the new best.
        Crash(mechanic);
        Assert.False(mechanic.Ship.activeSelf);
        Assert.True(Flight(mechanic).GetComponent<ShipFunction>().PlayerDead);
        Assert.Equal("CURRENT SCORE = 1", mechanic.EndOfGameScore.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal("Congratulations, you have achieved the highest score of 1", mechanic.Congratulations.text);
        Assert.False(mechanic.ItemsToHide[9].activeSelf);
        // Once the game is over, a key no longer sets timeScale back to 1.
        EngineLoop.Frame("space");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ATieWithTheBestScoreIsNotCongratulated()
    {
        PlayerPrefs.SetInt("HighScore", 1);
        var mechanic = Play();
        Run(60);
        Crash(mechanic);
        // Matching the best score of 1 leaves the congratulation text empty.
        Assert.Equal("", mechanic.Congratulations.text);
        Assert.Equal("HIGHEST SCORE = 1", mechanic.HighScore.text);
    }

    [Fact]
    public void RestartLoadsLevelAnewWithTheMusicPlayingOnAsOneAndQuitEnds()
    {
        var mechanic = Play();
        var music = Only("AmbientMusic");
        Crash(mechanic);
        mechanic.ButtonRestart();
        // Two frames are stepped so the reload can finish before the new mechanic is looked up.
        Run(2);
        var again = GameObject.FindWithTag("GameMechanic").GetComponent<GameMechanic>();
        Assert.False(mechanic);
        Assert.True(again.ItemsToHide[6].activeSelf);
        // The same music object survives the reload, and only one copy exists.
        Assert.Same(music, Only("AmbientMusic"));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        again.ButtonQuit();
        Assert.True(EngineLoop.QuitRequested);
    }
}
