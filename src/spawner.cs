/*
 * Releases up to numToSpawn copies of spawn_obj, one every spawn_freq seconds, at random positions
 * around this object with random force and spin. Respawn later relaunches them in place. The
 * controller script named for the prefab in controller_lookup is given this spawner as spawnedBy,
 * and that script calls Respawn on timeout or fall.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using Random = UnityEngine.Random;

[Serializable]
public class spawner : MonoBehaviour
{
    public GameObject spawn_obj;
    public double spawn_freq;
    public int numToSpawn;
    protected int numSpawned;
    public int MinF;
    public int MaxF;
    public int MinT;
    public int MaxT;
    public int FakeMovementF;
    public int MinP;
    public int MaxP;
    public int MinS;
    public int MaxS;
    protected Hash controller_lookup;
    protected float last_spawn;

    public spawner()
    {
        spawn_freq = 0.3;
        numToSpawn = 50;
        numSpawned = 0;
        MinF = -1000;
        MaxF = 1000;
        MinT = -1000;
        MaxT = 1000;
        FakeMovementF = -2000;
        MinP = -1000;
        MaxP = 1000;
        MinS = 0;
        MaxS = 3;
        controller_lookup = new Hash();
        // Keys are prefab names, and spawn_obj.name must be one of them for Spawn to find the
        // controller component.
        controller_lookup.Add("cube", "suicide");
        controller_lookup.Add("cube2", "suicide");
        controller_lookup.Add("sphere", "Shot");
    }

    public void Start()
    {
        last_spawn = Time.time;
    }

    public void Update()
    {
    }

    public void FixedUpdate()
    {
        // numSpawned is never lowered here because Respawn reuses objects, so this check stops
        // after numToSpawn spawns.
        if (numSpawned < numToSpawn && Time.time > (last_spawn + spawn_freq))
        {
            numSpawned = checked(numSpawned + 1);
            last_spawn = Time.time;
            Spawn();
        }
    }

    public void Spawn()
    {
        object spawned = UnityEngine.Object.Instantiate(spawn_obj, new Vector3(Random.Range(MinP, MaxP), 0, Random.Range(MinP, MaxP)) + transform.position, Random.rotation);
        // With integer Random.Range the upper bound is excluded, so the vertical force lies
        // between -3000 and -1001 and always pushes downward.
        RuntimeServices.Invoke(RuntimeServices.GetProperty(spawned, "rigidbody"), "AddForce", new object[]
            {
                new Vector3(Random.Range(MinF, MaxF), checked(Random.Range(MinF, MaxF) + FakeMovementF), Random.Range(MinF, MaxF))
            });
        RuntimeServices.Invoke(RuntimeServices.GetProperty(spawned, "rigidbody"), "AddTorque", new object[]
            {
                new Vector3(Random.Range(MinT, MaxT), Random.Range(MinT, MaxT), Random.Range(MinT, MaxT))
            });
        object controller = RuntimeServices.Invoke(spawned, "GetComponent", new object[]
            {
                controller_lookup[spawn_obj.name]
            });
        RuntimeServices.SetProperty(controller, "spawnedBy", this);
    }

    public void Respawn(GameObject obj)
    {
        obj.transform.position = new Vector3(Random.Range(MinP, MaxP), 0, Random.Range(MinP, MaxP)) + transform.position;
        obj.transform.rotation = Random.rotation;
        // Velocities are zeroed first, so the new force starts from rest rather than adding to the
        // old motion.
        obj.rigidbody.velocity = Vector3.zero;
        obj.rigidbody.angularVelocity = Vector3.zero;
        obj.rigidbody.AddForce(new Vector3(Random.Range(MinF, MaxF), checked(Random.Range(MinF, MaxF) + FakeMovementF), Random.Range(MinF, MaxF)));
        obj.rigidbody.AddTorque(new Vector3(Random.Range(MinT, MaxT), Random.Range(MinT, MaxT), Random.Range(MinT, MaxT)));
    }
}
