/*
 * Base for scene tests: the constructor rebuilds the level for each test, and static helpers find
 * objects by name; parallel runs are off because all tests share one scene.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts in a new level, one frame in, with the player spawned.</summary>
public abstract class Play
{
    protected Play()
    {
        Level.Build();
        Run("1");
    }

    protected static void Run(string line) => Assert.True(Program.Run(line));
    protected static playerScript P => GameObject.Find("Player").GetComponent<playerScript>();
    protected static weaponScript Weapon(int slot) => P.weapons[slot].GetComponent<weaponScript>();
    /// <summary>
    /// Yields null when no object has that name.
    /// </summary>
    protected static enemyScript Enemy(string name) => GameObject.Find(name)?.GetComponent<enemyScript>();
    /// <summary>
    /// The height is always set to 1.
    /// </summary>
    protected static void Put(GameObject g, float x, float z) => g.transform.position = new Vector3(x, 1, z);
}
