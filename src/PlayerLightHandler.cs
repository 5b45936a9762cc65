/*
 * On start it attaches one PlayerLight prefab instance to each tracked object. Each instance is
 * placed at the object's x and z at height 1, parented to the object, and given its Light
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerLightHandler : MonoBehaviour
{
    public List<GameObject> trackObjects;

    public float inRange = 10;
    public float PacmanIncreaseAmount = 0.1f;
    bool allInRange;
    Vector3 tempcenter, CenterPlayers;

    [Space]
    [SerializeField]
    private GameObject PlayerLightPrefab;

    public void AddPlayerLight(GameObject playerRef)
    {
        GameObject playerLight = Instantiate(PlayerLightPrefab, new Vector3(playerRef.transform.position.x, 1, playerRef.transform.position.z), Quaternion.identity);
        playerLight.transform.parent = playerRef.transform;
        
        // PlayerLight.Start also fills LightRef, so this only makes it available earlier.
        playerLight.GetComponent<PlayerLight>().LightRef = playerLight.GetComponentInChildren<Light>();
    }


    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject playerRef in trackObjects)
        {
            AddPlayerLight(playerRef);
        }
    }
}
