/*
 * Floating "+N" popup. SetScore sets the text, punches the first child along forward, plays a
 * point sound and destroys the popup after 0.8 s.
 */
using TMPro;
using UnityEngine;
using FMODUnity;

using DG.Tweening;

public class ScoreText : MonoBehaviour
{
    private Transform childTrans;

    public void SetScore(int value)
    {
        GetComponentInChildren<TMP_Text>().SetText("+" + value);

        childTrans = transform.GetChild(0);

        childTrans.DOPunchPosition(Vector3.forward * 0.2f, duration: 0.2f, vibrato: 10, elasticity: 1);

        Destroy(gameObject, 0.8f);

        RuntimeManager.PlayOneShot("event:/VFX/Effects/getPoint");
    }
}
