/*
 * Plays level 0, as Program.Game builds it, on the stub engine and checks the game's behaviours by
 * setting input and object state directly, running frames and reading the overlay's counters and
 * labels. Each frame is 0.02 s, so a frame count times 0.02 gives the seconds played; for example,
 * Play(55) runs 1.1 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Scene
{
    const string Prompt = " seconds\n\n[r]etry or [q]uit";

    [Fact]
    public void TheBootstrapMakesOneTimerThatSurvivesLevelLoads()
    {
        Play();
        overlayGUI timer = Gui;
        Assert.Empty(All<TimerBootstrap>());
        Application.LoadLevel(1);
        Frames(1);
        Play();
        // The bootstrap has removed itself, and replaying level 0 after the switch to level 1
        // builds a fresh bootstrap, yet the same overlay is found, so no second Timer was made.
        Assert.Same(timer, Gui);
        Assert.Equal("Timer", timer.gameObject.name);
        Assert.Empty(All<TimerBootstrap>());
    }

    [Fact]
    public void TheMouseRightOfCentreMovesThePlayerAlongXAndTheCentreKeepsItStill()
    {
        Play();
        Transform player = One<PlayerMovement>().transform;
        // On the 800-wide screen 600 is 200 pixels right of the centre at 400; the centre then
        // leaves x where it was.
        Input.mousePosition = new Vector3(600, 300, 0);
        Frames(2);
        Assert.Equal((1f, 0f), (player.position.x, player.position.z));
        Input.mousePosition = new Vector3(400, 300, 0);
        Frames(2);
        Assert.Equal((1f, 0f), (player.position.x, player.position.z));
    }

    [Fact]
    public void RotateTurnsAboutYBySpeedDegreesASecond()
    {
        Rotate beam = new GameObject("beam").AddComponent<Rotate>();
        beam.speed = 90;
        // Fifty frames of 0.02 s make one second, so the beam turns 90 degrees about y and +z is
        // carried onto +x.
        Frames(50);
        Vector3 forward = beam.transform.rotation * new Vector3(0, 0, 1);
        Assert.Equal(1, forward.x, 3);
        Assert.Equal(0, forward.z, 3);
    }

    [Fact]
    public void ASpawnerSpawnsOneEverySpawnFreqUpToNumToSpawnEachPushedAndOwned()
    {
        spawner s = new GameObject("cube spawner").AddComponent<spawner>();
        s.transform.position = new Vector3(0, 100, 0);
        s.spawn_obj = Program.Prefab<suicide>("cube", 1);
        s.numToSpawn = 3;
        // Twenty-five frames (0.5 s) give one cube; 125 frames in all (2.5 s) must give exactly
        // numToSpawn cubes.
        Frames(25);
        Assert.Single(All<suicide>());
        Frames(100);
        suicide[] cubes = All<suicide>();
        Assert.Equal(3, cubes.Length);
        Assert.All(cubes, c => Assert.Same(s, c.spawnedBy));
        Assert.All(cubes, c => Assert.NotEqual((0f, 0f), (c.gameObject.rigidbody.velocity.x, c.gameObject.rigidbody.velocity.z)));
    }

    [Fact]
    public void FallenOrExpiredObjectsAreMovedBackAndExpiredBulletsDestroyed()
    {
        Play(60);
        Shot sphere = All<Shot>()[0];
        // The sphere drops below y 0 and the cube's TTL runs out; both return to their spawners'
        // heights (12 and 50 in Program.Game) instead of being destroyed.
        sphere.transform.position = new Vector3(0, -1, 30);
        suicide cube = All<suicide>()[0];
        cube.TTL = 0;
        cube.transform.position = new Vector3(0, 1000, 0);
        Frames(1, "FIRE");
        Assert.Equal(12, sphere.transform.position.y);
        Assert.Equal(50, cube.transform.position.y);
        Assert.Contains(sphere.gameObject, GameObject.all);
        Assert.Contains(cube.gameObject, GameObject.all);

        // Frames replaces the held set, so FIRE held for one frame and released in the next fires
        // one bullet.
        Frames(1);
        bulletSpawner gun = One<bulletSpawner>();
        suicide bullet = All<suicide>().Single(b => b.gameObject.tag == "bullet");
        Assert.Equal(1, gun.numSpawned);
        bullet.TTL = 0;
        Frames(1);
        // A bullet with TTL 0 is still present one frame later and gone the frame after, and the
        // count drops back to 0.
        Assert.Contains(bullet.gameObject, GameObject.all);
        Frames(1);
        Assert.DoesNotContain(bullet.gameObject, GameObject.all);
        Assert.Equal(0, gun.numSpawned);
    }

    [Fact]
    public void TheCentreRayHitsTheNearestSphereWithinColliderDepthAndOnlyLogsOtherObjects()
    {
        Play(55);
        Shot sphere = All<Shot>()[0];
        sphere.gameObject.rigidbody.useGravity = false;
        sphere.gameObject.rigidbody.velocity = Vector3.zero;
        // The centred mouse gives a ray straight along +z from the origin, and the sphere (scale
        // 2, so reach 1) lies across it at y 0.5; at z 250 no hit is counted.
        sphere.transform.position = new Vector3(0, 0.5f, 250);
        Frames(1);
        Assert.Equal(0, Gui.hits);

        GameObject block = new GameObject("block");
        block.AddComponent<Collider>();
        // A collider-only block at z 5 is nearer, so Physics.Raycast reports it and not the
        // sphere.
        block.transform.position = new Vector3(0, 0, 5);
        sphere.transform.position = new Vector3(0, 0.5f, 20);
        Frames(1);
        Assert.Equal(0, Gui.hits);
        Assert.Equal(20, sphere.transform.position.z);

        Object.Destroy(block);
        Frames(1);
        Assert.Equal(1, Gui.hits);
        Assert.Equal(12, sphere.transform.position.y);
    }

    [Fact]
    public void HoldingFireChargesAndReleasingFiresOneBulletScaledAndPushedByTheCharge()
    {
        Play();
        Camera camera = Camera.main;
        bulletSpawner gun = One<bulletSpawner>();
        Frames(10, "FIRE");
        // For a charge of 0.5 this expects a field of view of 52.5 and a darkest channel of 0.5.
        float charge = (float) gun.forceModifier;
        Assert.InRange(charge, 0.1, 0.9);
        Assert.Equal(45 + 15 * charge, camera.fieldOfView, 3);
        Color c = camera.backgroundColor;
        Assert.Equal(1 - charge, new[] { c.r, c.g, c.b }.Min(), 3);
        Assert.Equal(c, RenderSettings.fogColor);

        Frames(1);
        charge = (float) gun.forceModifier;
        GameObject bullet = All<suicide>().Single(b => b.gameObject.tag == "bullet").gameObject;
        Vector3 scale = bullet.transform.localScale;
        Assert.Equal(8 * charge, scale.x, 4);
        Assert.Equal(4 * charge, scale.y, 4);
        Assert.Equal(8 * charge, scale.z, 4);
        // AddForce adds force·deltaTime/mass, so c = 0.5 expects 2000·0.25/0.5·0.02 = 20.
        Assert.Equal(2000 * charge * charge / charge * Time.deltaTime, bullet.rigidbody.velocity.y, 3);
        Assert.Equal(1, Gui.shots);

        // Holding fire longer caps the charge at 1, which gives a field of view of 45 + 15 = 60.
        Frames(30, "FIRE");
        Assert.Equal(1, gun.forceModifier);
        Assert.Equal(60, camera.fieldOfView, 3);
    }

    [Fact]
    public void ABulletTouchingASphereCountsAHit()
    {
        Play(55);
        // The clone overlaps the sphere, so the next Physics.Step sends the enter messages once.
        Object.Instantiate(One<bulletSpawner>().spawn_obj, All<Shot>()[0].transform.position, Quaternion.identity);
        Frames(1);
        Assert.Equal(1, Gui.hits);
    }

    [Theory]
    [InlineData(800)]
    [InlineData(0)]
    public void RunningIntoEitherBeamEndsTheRunAndOtherLayersDoNothing(float mouseX)
    {
        Play();
        new GameObject("rock").AddComponent<Collider>();
        Frames(2);
        Assert.Single(All<PlayerDeath>());
        Assert.False(Gui.dead);

        // Mouse x 800 or 0 drives the player towards the beam at x 8 or -8; the rock on the
        // Default layer has already overlapped it harmlessly.
        Input.mousePosition = new Vector3(mouseX, 300, 0);
        Frames(10);
        Assert.Empty(All<PlayerDeath>());
        Assert.True(Gui.dead);
        Assert.Equal("0 spheres\nwith 0 shots\nin 0" + Prompt, GUI.labels[0]);
    }

    [Fact]
    public void TheOverlayKeepsBestWhileAliveRetryClearsTheRunAndQuitQuits()
    {
        Play(60);
        Gui.IncrementHits();
        Gui.IncrementHits();
        Frames(2);
        Assert.Equal(new[] { "2", "Best:2" }, GUI.labels);

        Gui.dead = true;
        Gui.IncrementHits();
        Gui.IncrementShots();
        Frames(1);
        Assert.Equal(new[] { "3 spheres\nwith 1 shots\nin 1" + Prompt, "Best:2" }, GUI.labels);

        // RETRY is held for one frame and released in the next, where the button-up is seen.
        Frames(1, "RETRY");
        Frames(2);
        Assert.Single(All<PlayerDeath>());
        Gui.dead = true;
        Frames(1);
        Assert.Equal(new[] { "0 spheres\nwith 0 shots\nin 0" + Prompt, "Best:2" }, GUI.labels);

        Frames(1, "QUIT");
        Assert.True(Application.quit);
    }

    [Fact]
    public void OnAWebPlayerThePromptLeavesOutQuit()
    {
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Play();
        Gui.dead = true;
        Frames(1);
        Assert.EndsWith(" seconds\n\n[r]etry", GUI.labels[0]);
    }
}
