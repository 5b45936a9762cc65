/*
 * Gives a human character a mesh chosen by its player number and passes vibration requests to its
 * player.
 */
using UnityEngine;

public class Human : Character
{
    public GameObject[] meshes;

    protected override void Awake()
    {
        // The mesh is picked by playerId minus one, so playerId 1 uses meshes[0]; it is spawned as
        // a child before base.Awake runs.
        Instantiate(meshes[playerId - 1], transform.position, Quaternion.Euler(90f, 0, 0), transform);
        base.Awake();
    }

    protected override void SetVibration(float motorLevel, float updateDelay)
    {
        player.SetVibration(1, motorLevel, updateDelay);
    }

}
