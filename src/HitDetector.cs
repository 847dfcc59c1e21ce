using UnityEngine;

/// <summary>
/// On a civilian's body collider: a weapon hit reaches the civilian it belongs to.
/// </summary>
public class HitDetector : MonoBehaviour
{
    public void ApplyDamage(float damageAmount, DamageManager.DamageType damageType)
    {
        GetComponentInParent<CivilianBehaviour>().CivilianHit();
    }
}
