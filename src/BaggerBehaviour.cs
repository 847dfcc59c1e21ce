/*
 * Gives a one-time reward once the player has stayed inside this trigger for baggerTime seconds.
 * When enabled it registers an indicator with the scene controller. Entering the trigger starts a
 * timer and shows a HUD filler, and leaving hides the filler. While the player is inside, Update
 * advances the filler every frame. When the time runs out, GiveReward plays the box animation,
 * removes the indicator, shows giftObj and completes any TaskType attached to this object.
 */
using UnityEngine;

public class BaggerBehaviour : MonoBehaviour
{
    public enum RewardGiftType
    {
        none,
        giveUniform,
        Sword,
        Rifle,
        Pistol,
        Bow,
        goToBaggerJust,
        goToShop
    }

    bool isPlayerEnter;
    float currentTime;
    /// <summary>
    /// Seconds the player must stay inside. It is also the divisor of the per-frame filler step.
    /// </summary>
    public float baggerTime = 3;
    public RewardGiftType rewardType;

    public GameObject giftObj;

    /// <summary>
    /// Becomes true when the reward is given and never goes back. After that, Update and both
    /// trigger handlers return early, so the reward fires only once.
    /// </summary>
    bool isTakenReward;
    public Animator boxAnimator;
    public bool isOpenBox = true;

    void OnEnable()
    {
        if (GameSceneController.instance)
        {
            GameSceneController.instance.AddIndicator(transform, 0);
        }
    }

    void Update()
    {
        if (isTakenReward)
        {
            return;
        }
        if (isPlayerEnter)
        {
            if (GameSceneController.instance)
            {
                // The step is deltaTime / baggerTime, so the steps add up to about 1 over the full
                // wait. For example, 3 s at 60 fps gives 180 steps of 1/180 each.
                GameSceneController.instance.hudController.UpdateFiller(Time.deltaTime / baggerTime);
            }
            if (Time.time > currentTime + baggerTime)
            {
                isTakenReward = true;
                GiveReward();
                if (GameSceneController.instance)
                {
                    GameSceneController.instance.hudController.EnableFiller(false);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.tag.Equals("Player"))
        {
            if (isTakenReward)
            {
                return;
            }
            // Each entry restarts the timer from now, so time spent inside before leaving does not
            // count toward a later entry.
            currentTime = Time.time;
            isPlayerEnter = true;
            if (GameSceneController.instance)
            {
                GameSceneController.instance.hudController.EnableFiller(true);
            }
        }
    }

    private void OnTriggerExit(Collider hit)
    {
        if (hit.tag.Equals("Player"))
        {
            if (isTakenReward)
            {
                return;
            }
            isPlayerEnter = false;
            if (GameSceneController.instance)
            {
                GameSceneController.instance.hudController.EnableFiller(false);
            }
        }
    }

    void GiveReward()
    {
        if (isOpenBox)
        {
            boxAnimator.SetTrigger("openBox");
        }
        if (GameSceneController.instance)
        {
            GameSceneController.instance.RemoveIndicator(transform);

            // giftObj is shown and the task completed only when the scene controller instance
            // exists. The box animation plays either way.
            giftObj.SetActive(true);

            if (transform.GetComponent<TaskType>())
            {
                transform.GetComponent<TaskType>().TaskCompleted();
            }

        }

    }
}
