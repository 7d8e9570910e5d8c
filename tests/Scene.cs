/*
 * A base for the game tests that resets the stub engine's static state, with helpers to run frames
 * with buttons held and to find live behaviours; because that state is static, the assembly
 * attribute runs the tests one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean scene with the example's layers and levels.
public abstract class Scene
{
    protected Scene()
    {
        GameObject.all.Clear();
        Time.time = 0;
        Input.held.Clear();
        Input.heldBefore.Clear();
        Input.mousePosition = new Vector3(400, 300, 0);
        Application.quit = false;
        Application.pendingLevel = -1;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Program.Setup();
    }

    protected static void Frames(int n, params string[] held)
    {
        // Replacing the set means a button held in the previous call counts as released in this
        // call's first frame.
        Input.held = new(held);
        for (int i = 0; i < n; i++)
            Application.RunFrame();
    }

    // Loads level 0 and runs its first frames.
    protected static void Play(int frames = 1)
    {
        Application.LoadLevel(0);
        Frames(frames);
    }

    protected static T[] All<T>() => GameObject.all.Where(g => g.active).Select(g => g.GetComponent(typeof(T))).OfType<T>().ToArray();

    protected static T One<T>() => All<T>().Single();

    protected static overlayGUI Gui => One<overlayGUI>();
}
