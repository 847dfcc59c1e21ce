/*
 * Trigger on a child of a civilian. When an object tagged Civilian enters, it asks PointsManager
 * to start a standing conversation between the parent and that civilian. This happens only while
 * the parent is free for chat and not already in one (chatId below 0).
 */
using UnityEngine;

public class CivilianDetector : MonoBehaviour
{
    CivilianBehaviour civilianBehaviourParent;
    CivilianBehaviour hitObj;

    void Start()
    {
        // If the parent has no CivilianBehaviour, the cached reference stays null.
        if (transform.parent.GetComponent<CivilianBehaviour>())
        {
            civilianBehaviourParent = transform.parent.GetComponent<CivilianBehaviour>();
        }
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.GetComponentInParent<CivilianBehaviour>())
        {
            hitObj = hit.gameObject.GetComponentInParent<CivilianBehaviour>();
            // The tag is checked on the object holding CivilianBehaviour, not on the collider that
            // entered.
            if (hitObj.tag.Equals("Civilian"))
            {
                if (PointsManager.instance)
                {
                    if (civilianBehaviourParent.isFreeForChat && civilianBehaviourParent.chatId < 0)
                    {
                        PointsManager.instance.StartStandingConversation(civilianBehaviourParent, hitObj);

                    }
                }
            }
        }
    }
}
