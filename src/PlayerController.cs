using UnityEngine;

/// <summary>
/// The player's health and sounds; at no health the game fails as it does for a killed civilian.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float health = 100;
    public AudioSource audioSource;
    public AudioClip swordCombatSound;

    public void PlayerDamage(float damageAmount)
    {
        if (health <= 0)
        {
            return;
        }
        health -= damageAmount;
        if (health <= 0 && GameSceneController.instance)
        {
            GameSceneController.instance.StopGameIsEnded();
            GameSceneController.instance.hudController.GameFail("You have been killed....!!! Better luck next time...");
        }
    }

    public void PlaySwordCombatSound()
    {
        audioSource.PlayOneShot(swordCombatSound);
    }
}
