using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public float destroyTime = -1;

    // Start is called before the first frame update
    void Start()
    {
        // A negative destroyTime, the default of -1, means the object is never destroyed.
        if (destroyTime >= 0)
            Destroy(gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
