/*
 * Spawns effect prefabs at configured anchor objects and toggles the sword's hit collider, asking
 * the player controller to play the combat sound each time the collider is switched on.
 */
using UnityEngine;
public class SwordEffectHandler : MonoBehaviour
{

    public  EffectClass[] effectsData;
    public PlayerController playerController;

    public BoxCollider sowrdCollider;
    [System.Serializable]
    public class EffectClass
    {

        public GameObject position;
        public GameObject effect;
    }



    // Start is called before the first frame update
    void Start()
    {

        
    }
   


    public void InstantiateEffect(int indexOfEffect)
    {
        
        // An index outside effectsData throws here, before anything is spawned.
        GameObject g = Instantiate(effectsData[indexOfEffect].effect, effectsData[indexOfEffect].position.transform.position, effectsData[indexOfEffect].position.transform.rotation);
        // Parenting makes the spawned effect move with its anchor.
        g.transform.parent = effectsData[indexOfEffect].position.transform;
    }

    public void EnableSwordCollider()
    {
        

        sowrdCollider.enabled = true;
        playerController.PlaySwordCombatSound();
    }

    public void DisableSwordCollider()
    {
        sowrdCollider.enabled = false;
    }

}
