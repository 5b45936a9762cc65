/*
 * Builds a maze from a texture. It first clears the old children, then walks every pixel. A pure
 * green pixel places a player spawn, pure red a monster spawn, black places nothing, and any other
 * color places a wall named after that color, each at (x, 0, z). Finally it points the main camera
 * straight down over the map.
 */
using Rewired;
using UnityEngine;

public class CreateMaze : MonoBehaviour
{
    Camera mainCamera;
    public Texture2D myMap;
    public GameObject wallPrefab;

    public GameObject playerSpawn;
    public GameObject monsterSpawn;

    GameObject mywall;
    GameObject wallparent;

    /// <summary>
    /// The ContextMenu attribute lets this also run from the Inspector. Clearing the children first
    /// means a rerun replaces the maze instead of stacking a second one.
    /// </summary>
    [ContextMenu("CreateMaze")]
    void Start()
    {
        // The loop counts down because destroying a child shrinks childCount and shifts the
        // indices after it.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
        wallparent = new GameObject();
        wallparent.transform.parent = transform;
        wallparent.name = "WallParent";

        for (int x = 0; x < myMap.width; x++)
        {
            for (int z = 0; z < myMap.height; z++)
            {
                if (myMap.GetPixel(x, z) != Color.black)
                {
                    if (myMap.GetPixel(x, z) == Color.green)
                    {
                        Instantiate(playerSpawn, new Vector3(x, 0, z), Quaternion.identity, transform);
                    }
                    else if (myMap.GetPixel(x, z) == Color.red)
                    {
                        Instantiate(monsterSpawn, new Vector3(x, 0, z), Quaternion.identity, transform);
                    }
                    else
                    {
                        mywall = Instantiate(wallPrefab, new Vector3(x, 0, z), Quaternion.identity, wallparent.transform);
                        mywall.name = myMap.GetPixel(x, z).ToString();
                    }
                }
            }
        }

        mainCamera = Camera.main;
        mainCamera.orthographic = true;
        mainCamera.orthographicSize = myMap.height * 0.5f;
        // Example for a 21 x 15 map: the orthographic size is 7.5, and the camera sits at x = 10 -
        // 0.5 = 9.5, z = 7 - 0.5 = 6.5.
        mainCamera.transform.position = new Vector3((int)(myMap.width * 0.5f) - 0.5f, 10f, (int)(myMap.height * 0.5f) - 0.5f);
        mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);

    }
}
