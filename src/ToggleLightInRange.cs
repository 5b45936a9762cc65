/*
 * Shared light for up to three tracked players, lit only while some pair of them is within inRange
 * of each other. Each frame it first drops destroyed players. If the light was on, it then moves
 * to the midpoint of the close pair, or to a weighted center when all three were close on the
 * previous frame. Finally it re-checks the distances to switch the light and set allInRange. Only
 * the first three entries are ever compared.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleLightInRange : MonoBehaviour
{
    public GameObject parentLight;
    Light LightReference;
    Vector3 TargetCenter1, TargetCenter2;
    public List<GameObject> trackObjects;

    [SerializeField]
    private float inRange = 2;
    bool allInRange;

    // Start is called before the first frame update
    void Start()
    {
        LightReference = parentLight.GetComponent<Light>();
    }

    /// <summary>
    /// Returns 9999999 when either index is past the end of the list, so any check involving a
    /// missing third player fails.
    /// </summary>
    float Distance(int index1, int index2)
    {
        float distance;
        if (trackObjects.Count > index1 && trackObjects.Count > index2)
        {
            distance = Vector3.Distance(trackObjects[index1].transform.position, trackObjects[index2].transform.position);
        }
        else
        {
            distance = 9999999f;
        }
        return distance;

    }
    private void PlayersCloseToEachOther()
    {
    }

    public void PlayerSpawn(GameObject Player)
    {
        trackObjects.Add(Player);
    }

    // Update is called once per frame
    void Update()
    {
        if (trackObjects.Count > 0)
        {
            // Walking backwards, RemoveAt shifts only items already checked, so no null is skipped.
            for (int i = trackObjects.Count - 1; i >= 0; i--)
            {
                if (trackObjects[i] == null)
                {
                    trackObjects.RemoveAt(i);
                }
            }
        }

        if (trackObjects.Count > 1)
        {

            if (LightReference.enabled)
            {
                // allInRange comes from the previous frame's check below. Example: players at x 0,
                // 2 and 4 give (0+2)/2 = 1, then (1+4)/2 = 2.5, so the third player weighs half.
                if (allInRange && trackObjects.Count > 2)
                {
                    TargetCenter1 = Vector3.Lerp(trackObjects[0].transform.position, trackObjects[1].transform.position, 0.5f);
                    TargetCenter2 = Vector3.Lerp(TargetCenter1, trackObjects[2].transform.position, 0.5f);
                }
                else if (Distance(0, 1) <= inRange)
                {
                    TargetCenter2 = Vector3.Lerp(trackObjects[0].transform.position, trackObjects[1].transform.position, 0.5f);
                }
                else if (Distance(1, 2) <= inRange && trackObjects.Count > 2)
                {
                    TargetCenter2 = Vector3.Lerp(trackObjects[1].transform.position, trackObjects[2].transform.position, 0.5f);
                }
                else if (Distance(0, 2) <= inRange && trackObjects.Count > 2)
                {
                    TargetCenter2 = Vector3.Lerp(trackObjects[0].transform.position, trackObjects[2].transform.position, 0.5f);
                }

                // If no branch matched, the light stays at the last center it had.
                gameObject.transform.position = TargetCenter2;

            }
            // allInRange needs pair 0–1 to be close plus one more pair. Pairs 0–2 and 1–2 close
            // without 0–1 only count as a single close pair.
            if (Distance(0, 1) <= inRange && (Distance(0, 2) <= inRange || Distance(1, 2) <= inRange))
            {
                allInRange = true;
                PlayersCloseToEachOther();
                LightReference.enabled = true;
            }
            else if (Distance(0, 1) <= inRange || Distance(1, 2) <= inRange || Distance(0, 2) <= inRange)
            {
                // Any one close pair is enough to light it.
                LightReference.enabled = true;
                PlayersCloseToEachOther();
                allInRange = false;
            }
            else
            {
                LightReference.enabled = false;
                allInRange = false;
            }
        }
    }
    private void OnDrawGizmosSelected()
    {
        if (trackObjects.Count > 0)
        {
            foreach (GameObject tracks in trackObjects)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(gameObject.transform.position, tracks.transform.position);
            }
        }

    }
}
