/*
 * Light carried by a player that brightens as other Light-tagged objects come near, and rewards
 * its carrier while it is bright enough. Each frame it rebuilds its target list if any target was
 * destroyed. It then sums a linear falloff for each target within inRange, measured on the
 * horizontal plane. When the sum exceeds 0.5, it grants a team point, 0.05 pac power and a
 * personal point, at most once per second. While pac power is active, it instead eases toward
 * intensity 2.5.
 */
using System.Diagnostics.Tracing;
using UnityEngine;

public class PlayerLight : MonoBehaviour
{

    [HideInInspector]
    public float targetIntensity;
    [HideInInspector]
    public AnimationCurve lightcruve;
    [HideInInspector]
    public float lightspeed =2;
    [HideInInspector]
    public Light LightRef;
    float timer;
    const float scoreDelay = 1;
    float lastTimeGotScore;

    [SerializeField]
    private float inRange = 2;

    public Transform[] lightTargets;

    float Distance(Vector3 start, Vector3 end, bool ignoreY)
    {
        float distance;

        // With one or no targets the distance is 9999999, so nothing is ever in range.
        if (lightTargets.Length > 1)
        {
            if (ignoreY)
            {
                // Both points are given this object's height, so only the horizontal gap is
                // measured.
                distance = Vector3.Distance(new Vector3(start.x, gameObject.transform.position.y, start.z), new Vector3(end.x, gameObject.transform.position.y, end.z));
            }
            else
            {
                distance = Vector3.Distance(start, end);
            }
        }
        else
        {
            distance = 9999999f;
        }
        return distance;
    }

    void Start()
    {
        CheckForPlayer();
        LightRef = GetComponentInChildren<Light>();
    }
    private void CheckForPlayer()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Light");
        lightTargets = new Transform[gos.Length];
        for(int i = 0; i < gos.Length; i++)
        {
            lightTargets[i] = gos[i].transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(lightTargets.Length > 0)
        {
            for (int i = 0; i < lightTargets.Length; i++)
            {
                // A single destroyed target causes the whole list to be rebuilt from the tag.
                if(lightTargets[i] == null)
                {
                    lightTargets = new Transform[0];
                    CheckForPlayer();
                }
            }
        }


        if (!GameManager.gm.gameData.pacPowerIsActive)
        {
            LightRef.intensity = 0;
           
            foreach (Transform target in lightTargets)
            {
                // The carrier's own tagged object is skipped so it never lights itself.
                if(target != this.transform.parent)
                if (Distance(this.transform.position, target.position, true) <= inRange)
                {
                        // Example with inRange 2: a target 0.5 away adds 1 - 0.25 = 0.75, which is
                        // enough to score. Two targets each 1.5 away add 0.25 each, totalling 0.5,
                        // which is not.
                        LightRef.intensity += 1 - Mathf.Clamp01(Distance(this.transform.position, target.position, true) / inRange);
                 }

            }
            if (LightRef.intensity > 0.5f)
            {
                // scoreDelay limits rewards to one per second, however long the light stays
                // bright.
                if (Time.time >= lastTimeGotScore + scoreDelay)
                {
                    lastTimeGotScore = Time.time;
                    GameManager.gm.IncreaseScore(1, this.transform.position);
                    GameManager.gm.IncreasePacmanPower(0.05f);
                    this.GetComponentInParent<Character>().IncreaseScore();
                }
            }

        }
        else
        {
            LightRef.intensity = Mathf.Lerp(LightRef.intensity, 2.5f, Time.deltaTime *2);
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(gameObject.transform.position, inRange);
    }
}
