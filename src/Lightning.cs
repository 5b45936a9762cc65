using FMOD.Studio;
using FMODUnity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightning : MonoBehaviour
{
    Light l;
    public float strength = 2;
    public int numberOfSimultaneousLightningLoops = 5;
    public AnimationCurve lightFlashCurve;
    public AnimationCurve strengthRandomDistribution;
    public Vector2 minMaxRandomTime = new Vector2(1, 7);
    public GameObject flashAudio;
    [EventRef] public string lightningSound;
    public ParameterInstance intensity;

    /// <summary>
    /// Each flash slot belongs to one coroutine, and that coroutine is the only code that restarts
    /// it.
    /// </summary>
    struct Flash
    {
        public float time;
        public float strength;
        public float randomOffset;
    }

    Flash[] flashes;
    public float flashDuration;

    // Start is called before the first frame update
    void Start()
    {
        flashes = new Flash[numberOfSimultaneousLightningLoops];
        l = GetComponent<Light>();

        for (int i = 0; i < numberOfSimultaneousLightningLoops; i++)
        {
            
            StartCoroutine(LightningLoop(i));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Intensity is rebuilt from zero every frame as the sum of all the active flashes, times strength.
        l.intensity = 0;
        for (int i = 0; i < numberOfSimultaneousLightningLoops; i++)
        {
            // A flash stops adding light once its time reaches flashDuration. A flashDuration of
            // zero keeps every slot idle.
            if (flashes[i].time < flashDuration)
            {
                flashes[i].time += Time.deltaTime;

                float f = lightFlashCurve.Evaluate(flashes[i].time / flashDuration);
                l.intensity += f * flashes[i].strength*0.8f + 0.05f * f * Mathf.PerlinNoise(flashes[i].randomOffset, flashes[i].time * 12) + 0.1f * f * Mathf.PerlinNoise(flashes[i].randomOffset, flashes[i].time * 6);
                
            }
        }
        // The sum is scaled by strength once, after every slot has been added.
        l.intensity *= strength;
    }

  

    IEnumerator LightningLoop(int index)
    {

        while (true)
        {
            // Each loop waits a random 1 to 7 seconds by default, so the five default loops
            // overlap at random.
            yield return new WaitForSeconds(Random.Range(minMaxRandomTime.x, minMaxRandomTime.y));
            var s = strengthRandomDistribution.Evaluate(Random.value);

            // Each strike plays its own instance of the sound, with the strike's strength as its intensity.
            var thunder = RuntimeManager.CreateInstance(lightningSound);
            thunder.getParameter("intensity", out intensity);
            intensity.setValue(s);
            thunder.start();
            thunder.release();
            // The light starts half a second after the sound is triggered.
            yield return new WaitForSeconds(0.5f);
            flashes[index].time = 0;
            flashes[index].strength = s;
            flashes[index].randomOffset = Random.Range(0f, 1000f);
        }
    }
}
