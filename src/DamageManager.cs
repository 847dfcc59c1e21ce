/*
 * Applies damage when this weapon or projectile trigger touches something. Default-layer colliders
 * with a HitDetector take damageAmount, except from enemySword. enemySword damages a
 * PlayerController instead.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public enum DamageType { none, arrow, sword, bulletRifle, bulletPistol, arms, legs, enemySword, playerTakeDownKnife };
    public DamageType damageType;
    public float damageAmount = 10;

    void Start()
    {

    }

    private void OnTriggerEnter(Collider hit)
    {

        switch (hit.gameObject.layer)
        {
            // Layer 0 is Unity's Default layer. Objects on other layers skip HitDetector damage.
            case 0:
                if (hit.GetComponent<HitDetector>() && damageType != DamageType.enemySword)
                {
                    hit.GetComponent<HitDetector>().ApplyDamage(damageAmount, damageType);
                }
                break;

        }

        if (damageType == DamageType.enemySword && hit.GetComponent<PlayerController>())
        {
            hit.GetComponent<PlayerController>().PlayerDamage(damageAmount);
        }
        // Arrows destroy their parent and bullets destroy themselves 0.15 s after any trigger
        // contact, whatever they hit.
        if (damageType == DamageType.arrow)
        {
            Destroy(transform.parent.gameObject, 0.15f);
        }
        else if (damageType == DamageType.bulletPistol || damageType == DamageType.bulletRifle)
        {
            Destroy(gameObject, 0.15f);
        }
       
    }
}
