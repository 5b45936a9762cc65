using UnityEngine;

public class DestroyAudioAfterPlay : MonoBehaviour
{
    AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        // The extra 0.01 seconds keeps the object alive until the clip has fully played.
        Destroy(gameObject, audio.clip.length + 0.01f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
