/*
 * Trigger on a monster's child. When a collider with a Human component enters, it passes that
 * object to the parent Monster's Hitbox and plays the death sound, even when Hitbox ignores the
 * catch because pac power is on.
 */
using UnityEngine;

public class monster_hitbox : MonoBehaviour
{
    Monster monsterRef;
    // Start is called before the first frame update
    void Start()
    {
        monsterRef = gameObject.GetComponentInParent<Monster>();
        }

    void OnTriggerEnter(Collider overlap)
    {
        if (overlap.gameObject.GetComponent<Human>() != null)
        {
            monsterRef.Hitbox(overlap.gameObject);
            FMODUnity.RuntimeManager.PlayOneShot("event:/VFX/Voice/Player/playerDie");
        }
    }
}
