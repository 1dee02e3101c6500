/*
 * Spawns an object under spawnPos when activated, and stays locked until that object is destroyed,
 * which keeps AIs from picking it meanwhile.
 */
using UnityEngine;

public class SpawnFuckupable : Fuckupable {
    public GameObject spawnPos;
    public GameObject spawn;

    GameObject spawned;

    public override void Activate()
    {
        spawned = Instantiate(spawn, spawnPos.transform);
        internalLock = true;
    }

    public void Update()
    {
        if (internalLock && spawned == null)
        {
            internalLock = false;
        }
    }
}
