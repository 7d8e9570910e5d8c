// Does the engine's part, which the two scenes and the Unity player would do: builds the levels in
// code, runs the frames with the mouse and buttons read from standard input, a line a step
// ("FRAMES MOUSEX MOUSEY [BUTTON ...]"), and prints the time and the overlay's labels when they change.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Setup();
        Application.LoadLevel(0);
        string shown = null, line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            string[] step = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Input.mousePosition = new Vector3(float.Parse(step[1]), float.Parse(step[2]), 0);
            Input.held = new HashSet<string>(step.Skip(3));
            for (int i = int.Parse(step[0]); i > 0 && !Application.quit; i--)
            {
                Application.RunFrame();
                string labels = string.Join(" | ", GUI.labels);
                if (labels != shown)
                    Console.WriteLine("{0:0.00}s: {1}", Time.time, shown = labels);
            }
        }
    }

    public static void Setup()
    {
        LayerMask.names = new List<string> { "Default", "forward_lights", "reverse_lights" };
        Application.levels = new List<Action> { Game, Results };
    }

    // Level 0: the player at the origin looking along +z, spheres falling through its view, cubes
    // far off, and a light beam on either side.
    public static void Game()
    {
        GameObject timer = new GameObject("Timer") { active = false };
        timer.AddComponent<overlayGUI>();
        GameObject bullet = Prefab<suicide>("bullet", 1);
        bullet.tag = "bullet";

        new GameObject("TimerBootstrap").AddComponent<TimerBootstrap>().timer = timer;
        GameObject player = new GameObject("Player");
        player.AddComponent<Camera>();
        player.AddComponent<shooting>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<bulletSpawner>().spawn_obj = bullet;
        player.AddComponent<PlayerDeath>();
        player.AddComponent<Collider>().isTrigger = true;
        player.AddComponent<Rigidbody>().useGravity = false;

        spawner spheres = Spawner(Prefab<Shot>("sphere", 2), new Vector3(0, 12, 30));
        spheres.spawn_freq = 1;
        spheres.numToSpawn = 3;
        spheres.MinP = spheres.MaxP = spheres.MinF = spheres.MaxF = spheres.FakeMovementF = 0;
        Spawner(Prefab<suicide>("cube", 1), new Vector3(0, 50, 400));

        Beam("forward_lights", 8);
        Beam("reverse_lights", -8);
    }

    // Level 1: the results, which the surviving Timer shows.
    public static void Results()
    {
    }

    public static GameObject Prefab<T>(string name, float scale) where T : MonoBehaviour, new()
    {
        GameObject o = new GameObject(name) { active = false };
        o.transform.localScale = new Vector3(scale, scale, scale);
        o.AddComponent<Collider>();
        o.AddComponent<Rigidbody>();
        o.AddComponent<T>();
        return o;
    }

    static spawner Spawner(GameObject prefab, Vector3 position)
    {
        spawner s = new GameObject(prefab.name + " spawner").AddComponent<spawner>();
        s.transform.position = position;
        s.spawn_obj = prefab;
        return s;
    }

    static void Beam(string layer, float x)
    {
        GameObject beam = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
        beam.transform.position = new Vector3(x, 0, 0);
        beam.transform.localScale = new Vector3(4, 4, 4);
        beam.AddComponent<Rotate>().speed = 45;
        beam.AddComponent<Collider>();
    }
}
