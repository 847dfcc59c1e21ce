/*
 * Moves an NPC, either a civilian or a shopkeeper, through its tasks array on a NavMeshAgent.
 * WaitForNextPoint turns tasks[currentTaskId] into a destination from PointsManager and starts the
 * agent. Update walks the NPC there; on arrival it swaps the agent for the obstacle, moves the
 * index on and calls SetPlayerBehaviour, which poses the NPC and sometimes schedules the next
 * WaitForNextPoint. Shopkeepers also react to PointsManager.civilianReachedOnShop by walking to
 * their talk point and starting a shop conversation. Animation events in AnimComplete vary the sit
 * and talk poses or resume the cycle. Enough hits kill the NPC and fail the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CivilianBehaviour : MonoBehaviour
{
    /// <summary>
    /// These strings are the Animator parameter names used by the animation helpers at the end of
    /// the class.
    /// </summary>
    public static string canWalk = "canWalk";
    public static string canRun = "canRun";
    public static string canSit = "canSit";
    public static string canTalk = "canTalk";
    public static string sittingValue = "sitting";
    public static string talkValue = "talk";
    public static string shopKeeperTalkAnimString = "shopKeeperTalk";
    public static string shopKeeperConversationValues = "shopKeeperConversationValues";
    /// <summary>
    /// WaitForNextPoint sets this together with the destination, and SetPlayerBehaviour reads it on
    /// arrival to choose the pose and whether to schedule the next task.
    /// </summary>
    public enum BehaviourOnPoint
    {
        idle,
        talk,
        walk,
        run,
        sit,
        tableSit,
    }

    /// <summary>
    /// Civilians handle SitOnTable, GoToShop and GoToRandomPoint. Shopkeepers handle
    /// talkWithNeighbour, sitOnShopTable, SitOnTable and GoToRandomPoint. Any other task leaves
    /// destinationPoint and pointBehaviour as they were, but the agent still starts.
    /// </summary>
    public enum Tasks { none, GoToShop, SitOnTable, GoToRandomPoint, talkWithNeighbour, sitOnShopTable };
    public enum CivilianType { civilian, shopKeeper };
    public CivilianType civilianType;
    /// <summary>
    /// Must hold at least one entry, because currentTaskId is wrapped to 0 and then used to index
    /// this array.
    /// </summary>
    public Tasks[] tasks;
    BehaviourOnPoint pointBehaviour;
    public GameObject destinationPoint;
    /// <summary>
    /// CivilianDetector reads this before starting a standing chat. ChatAvailability also reads and
    /// writes it.
    /// </summary>
    public bool isFreeForChat = true;
    bool isStartMoving;
    /// <summary>
    /// EnableAgent always sets agent and agentObstacle to opposite states. A moving NPC navigates,
    /// and a stopped one blocks other agents.
    /// </summary>
    NavMeshAgent agent;
    NavMeshObstacle agentObstacle;
    /// <summary>
    /// Index into tasks. It can briefly equal tasks.Length after an arrival; WaitForNextPoint and
    /// ChatAvailability wrap it to 0 before using it.
    /// </summary>
    public int currentTaskId;
    public float runSpeed = 5;
    public float walkSpeed = 2.5f;

    public float timeToChangePosition = 15;
    [HideInInspector]
    public bool isTalkingWithShopKeeper;

    [Header("Shopkeeper Stuff")]
    [Space(10)]
    public int shopId;
    /// <summary>
    /// Negative means the NPC is not in a standing chat. CivilianDetector starts one only while
    /// this is below 0.
    /// </summary>
    public int chatId = -1;
    bool isMoveToShop;
    GameObject customer;
    public GameObject shopKeeperSitPoint;
    public GameObject shopKeeperTalkPoint;
    public AudioClip[] shopKeeperTalkSounds;
    public AudioClip[] civilianTalkSounds;
    AudioSource audioSource;

    void OnEnable()
    {
        agent = GetComponent<NavMeshAgent>();
        agentObstacle = GetComponent<NavMeshObstacle>();
        audioSource = GetComponent<AudioSource>();
        // The first task is chosen one second after the object is enabled.
        StartCoroutine(WaitForNextPoint(1));
        if (civilianType == CivilianType.shopKeeper)
        {
            // Only shopkeepers subscribe. The unconditional removal in OnDisable does nothing for
            // civilians, because removing a handler that was never added is a no-op.
            PointsManager.civilianReachedOnShop += CivilianReached;
        }

        GameSceneController.stopGame += GameEnded;
    }

    void OnDisable()
    {
        PointsManager.civilianReachedOnShop -= CivilianReached;
        GameSceneController.stopGame -= GameEnded;
    }

    void Start()
    {
        if (civilianType == CivilianType.shopKeeper)
        {
            // Start runs before the first frame, so shopKeeperSitPoint is set before the coroutine
            // begun in OnEnable finishes its one-second wait and reads it.
            SetShopKeeperBasicPoints();
        }
    }

    bool isChangeState;
    int randomChoice;

    int currentHits;
    public int totalHitsToDie = 2;
    bool isDied;
    bool isStop;
    /// <summary>
    /// Handler for GameSceneController.stopGame. It silences audio and sets isStop, which makes
    /// Update return before any movement code, so the NPC stops following its path.
    /// </summary>
    void GameEnded()
    {
        if (audioSource.isActiveAndEnabled)
        {
            audioSource.enabled = false;
        }
        isStop = true;
    }

    void Update()
    {
        // A dead NPC only keeps its audio off each frame; no movement or task logic runs.
        if (isDied)
        {
            if (audioSource.isActiveAndEnabled)
            {
                audioSource.enabled = false;
            }
            return;
        }

        if (isStop)
        {
            return;
        }
        

        // While a shopkeeper heads for a customer, this branch replaces normal task movement and
        // returns early every frame.
        if (civilianType == CivilianType.shopKeeper)
        {
            if (isMoveToShop)
            {
                agent.SetDestination(destinationPoint.transform.position);
                // While the path is still being computed the frame waits rather than starting the
                // conversation.
                if (agent.pathPending)
                {
                    return;
                }
                // This uses a fixed 0.1 threshold rather than stoppingDistance. On arrival the
                // agent turns off before the conversation starts, so the normal task cycle does
                // not resume here.
                if (agent.remainingDistance <= 0.1f)
                {
                    isMoveToShop = false;
                    isStartMoving = false;
                    EnableAgent(false);
                    StartShopConversation();
                }
                else
                {
                    WalkAnim();
                }

                return;
            }
        }
        if (isStartMoving && agent)
        {

            // The destination is set again every frame, so a destination object that moves is
            // followed.
            agent.SetDestination(destinationPoint.transform.position);

            // With no path yet or only a partial path, the walk animation keeps playing until a
            // complete path brings the NPC within range.
            if (agent && agent.hasPath)
            {
                if (agent.pathStatus.Equals(NavMeshPathStatus.PathComplete))
                {
                    // Arrival allows a 0.1 margin beyond stoppingDistance. For example,
                    // stoppingDistance 0.5 counts anything within 0.6 as arrived.
                    if (agent.remainingDistance <= agent.stoppingDistance + 0.1f)
                    {
                        isStartMoving = false;
                        EnableAgent(false);
                        currentTaskId++;
                        // The check is >, so with 3 tasks an index of 2 becomes 3 and stays there.
                        // WaitForNextPoint then resets it to 0 before indexing.
                        if (currentTaskId > tasks.Length)
                        {
                            currentTaskId = 0;
                        }
                        // pointBehaviour still describes the point just reached, because the next
                        // task's values are set only by the next WaitForNextPoint.
                        SetPlayerBehaviour();
                    }
                    else
                    {
                        WalkAnim();
                    }
                }
                else
                {
                    WalkAnim();
                }
            }
            else
            {
                WalkAnim();
            }

        }
    }

    public void EnableAgent(bool isEnable)
    {
        agent.enabled = isEnable;
        agentObstacle.enabled = !isEnable;
    }

    /// <summary>
    /// Pausing turns off the agent and Update movement. Unpausing turns the agent back on and
    /// resumes walking toward the current destinationPoint.
    /// </summary>
    public void PasueCivilian(bool isPause)
    {
        EnableAgent(!isPause);
        isStartMoving = !isPause;
    }
    /// <summary>
    /// Chooses the next destination and pose after the given delay, then turns on the agent with
    /// walkSpeed so Update starts moving. The index is wrapped before the wait so it is valid when
    /// read afterward.
    /// </summary>
    IEnumerator WaitForNextPoint(float seconds)
    {
        if (currentTaskId >= tasks.Length)
        {
            currentTaskId = 0;
        }
        yield return new WaitForSeconds(seconds);
        if (civilianType == CivilianType.civilian)
        {
            if (PointsManager.instance)
            {
                if (tasks[currentTaskId] == Tasks.SitOnTable)
                {
                    destinationPoint = PointsManager.instance.GetPoint(destinationPoint, Tasks.SitOnTable, gameObject);
                    pointBehaviour = BehaviourOnPoint.sit;
                }
                else if (tasks[currentTaskId] == Tasks.GoToShop)
                {
                    destinationPoint = PointsManager.instance.GetPoint(destinationPoint, Tasks.GoToShop, gameObject);
                    pointBehaviour = BehaviourOnPoint.talk;
                }
                else if (tasks[currentTaskId] == Tasks.GoToRandomPoint)
                {
                    destinationPoint = PointsManager.instance.GetPoint(destinationPoint, Tasks.GoToRandomPoint, gameObject);
                    pointBehaviour = BehaviourOnPoint.idle;
                }
            }

        }

        if (civilianType == CivilianType.shopKeeper)
        {
            if (currentTaskId >= tasks.Length)
            {
                currentTaskId = 0;
            }
            // A shopkeeper with no sit point skips sitOnShopTable by moving the index on and
            // starting a fresh one-second wait. yield break stops this run before the agent is
            // turned on.
            if (shopKeeperSitPoint == null && PointsManager.instance)
            {
                if( tasks[currentTaskId] == Tasks.sitOnShopTable)
                {
                    currentTaskId++;
                     if (currentTaskId >= tasks.Length)
                    {
                        currentTaskId = 0;
                    }
                    StartCoroutine(WaitForNextPoint(1));
                    yield break;
                }
            }
            if (PointsManager.instance)
            {
                // The previous destination is released before a new one is requested. This happens
                // only on the shopkeeper path.
                PointsManager.instance.MakePointFree(destinationPoint);

                if (tasks[currentTaskId] == Tasks.talkWithNeighbour)
                {
                    destinationPoint = GetFreeNeighbour();
                    pointBehaviour = BehaviourOnPoint.idle;
                }
                else if (tasks[currentTaskId] == Tasks.sitOnShopTable)
                {
                    if (shopKeeperSitPoint)
                    {
                        destinationPoint = shopKeeperSitPoint;
                    }
                    pointBehaviour = BehaviourOnPoint.sit;
                }
                else if (tasks[currentTaskId] == Tasks.SitOnTable)
                {
                    destinationPoint = PointsManager.instance.GetPoint(destinationPoint, Tasks.SitOnTable, gameObject);
                    pointBehaviour = BehaviourOnPoint.tableSit;
                }
                else if (tasks[currentTaskId] == Tasks.GoToRandomPoint)
                {
                    destinationPoint = PointsManager.instance.GetPoint(destinationPoint, Tasks.GoToRandomPoint, gameObject);
                    pointBehaviour = BehaviourOnPoint.idle;
                }
            }
        }
        // Runs for both types after any branch, but not for a shopkeeper that skipped a
        // sitOnShopTable task.
        EnableAgent(true);
        isStartMoving = true;
        agent.speed = walkSpeed;

    }

    /// <summary>
    /// Picks a neighbour spot with the same query as GoToRandomPoint.
    /// </summary>
    GameObject GetFreeNeighbour()
    {
        return PointsManager.instance.GetPoint(destinationPoint, Tasks.GoToRandomPoint, gameObject);
    }

    /// <summary>
    /// customer comes from CivilianReached. The shopkeeper hands itself and the customer to
    /// PointsManager, then turns to face the customer.
    /// </summary>
    void StartShopConversation()
    {
        if (PointsManager.instance)
        {
            PointsManager.instance.StartShopConversation(gameObject, customer,10);
        }
        transform.LookAt(customer.transform);

    }

    /// <summary>
    /// true plays the talk pose, and a shopkeeper also faces the customer. false ends the talk: the
    /// NPC goes idle and the next task starts after one second.
    /// </summary>
    public void StartTalkOnShop(bool isStart)
    {
        if (isStart)
        {

            if (civilianType == CivilianType.civilian)
            {

                TalkAnim();
            }

            if (civilianType == CivilianType.shopKeeper)
            {
                ShopkeeperTalkAnim();
                transform.LookAt(customer.transform);
            }
        }
        else
        {
            StartCoroutine(WaitForNextPoint(1));
            IdleAnim();
        }
    }
    /// <summary>
    /// Runs on arrival. Only idle points (and shopkeeper tableSit points) schedule the next task
    /// here, after the point's stopTime. Sitting resumes through AnimComplete, and a civilian's
    /// shop talk resumes through StartTalkOnShop(false) or AnimComplete.
    /// </summary>
    void SetPlayerBehaviour()
    {
        if (civilianType == CivilianType.civilian)
        {
            if (pointBehaviour == BehaviourOnPoint.sit)
            {

                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }

                }
                SitAnim();
            }

            if (pointBehaviour == BehaviourOnPoint.talk)
            {
                if (PointsManager.instance)
                {
                    if (destinationPoint.GetComponent<PointBehaviour>())
                    {
                        // Tells the shop numbered on the point that this civilian has arrived,
                        // passing it as the customer.
                        PointsManager.instance.CallShopKeeperEvent(destinationPoint.GetComponent<PointBehaviour>().shopNumber, gameObject);
                    }
                }

                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }

                }

                IdleAnim();
            }
            if (pointBehaviour == BehaviourOnPoint.idle)
            {
                // Without a PointBehaviour on the point, no next task is scheduled from here.
                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    StartCoroutine(WaitForNextPoint(destinationPoint.GetComponent<PointBehaviour>().stopTime));
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }
                }
                IdleAnim();
            }
        }

        if (civilianType == CivilianType.shopKeeper)
        {
            if (pointBehaviour == BehaviourOnPoint.sit)
            {

                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }
                }
                SitAnim();
            }

            if (pointBehaviour == BehaviourOnPoint.talk)
            {
                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }
                }


                IdleAnim();
            }
            if (pointBehaviour == BehaviourOnPoint.tableSit)
            {
                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    StartCoroutine(WaitForNextPoint(destinationPoint.GetComponent<PointBehaviour>().stopTime));
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }
                }
                SitAnim();
            }

            if (pointBehaviour == BehaviourOnPoint.idle)
            {
                // stopTime is read before the check below, so a shopkeeper's idle destination must
                // carry a PointBehaviour.
                StartCoroutine(WaitForNextPoint(destinationPoint.GetComponent<PointBehaviour>().stopTime));
                if (destinationPoint.GetComponent<PointBehaviour>())
                {
                    if (destinationPoint.GetComponent<PointBehaviour>().isChangeRotation)
                    {
                        transform.localRotation = destinationPoint.transform.localRotation;
                    }
                }
                IdleAnim();
            }
        }

    }

    /// <summary>
    /// The getter is true only while the current task is GoToRandomPoint, the NPC is not heading to
    /// the shop, and isFreeForChat is set. It wraps currentTaskId as a side effect. The setter
    /// writes only isFreeForChat, so setting true does not make the getter return true.
    /// </summary>
    public bool ChatAvailability
    {
        get
        {
            if (currentTaskId >= tasks.Length)
            {
                currentTaskId = 0;
            }
            if (tasks[currentTaskId] == Tasks.GoToRandomPoint)
            {
                if (isMoveToShop)
                {
                    return false;
                }
                return isFreeForChat;
            }
            else
            {
                return false;
            }
        }
        set
        {
            isFreeForChat = value;
        }

    }

    /// <summary>
    /// IdleAnim runs first to clear the bools and floats before the talk pose. When the chat ends,
    /// walk is set after that reset.
    /// </summary>
    public void StartIdleChat(bool isStart)
    {
        if (isStart)
        {
            IdleAnim();
            if (civilianType == CivilianType.shopKeeper)
            {
                ShopkeeperTalkAnim();
            }
            else
            {
                TalkAnim();
            }
        }
        else
        {
            IdleAnim();
            WalkAnim();
        }
    }

    /// <summary>
    /// shopId is 1-based: shopId 1 reads shopKeeperPoints[0], so it must be at least 1. A point is
    /// overwritten only when the entry holds one, so values set in the Inspector otherwise stay.
    /// </summary>
    void SetShopKeeperBasicPoints()
    {
        if (PointsManager.instance)
        {
            if (PointsManager.instance.shopKeeperPoints[shopId - 1].sitPoint)
            {
                shopKeeperSitPoint = PointsManager.instance.shopKeeperPoints[shopId - 1].sitPoint;
            }

            if (PointsManager.instance.shopKeeperPoints[shopId - 1].talkWithCustomerPoint)
            {
                shopKeeperTalkPoint = PointsManager.instance.shopKeeperPoints[shopId - 1].talkWithCustomerPoint;
            }
        }
    }

    /// <summary>
    /// Only the shopkeeper whose shopId matches reacts. ChatAvailability is false whenever the
    /// current task is not GoToRandomPoint, not only during a chat, so this branch also runs then.
    /// StopAllCoroutines cancels any pending WaitForNextPoint so it cannot redirect the shopkeeper
    /// away from the customer.
    /// </summary>
    void CivilianReached(int id, GameObject customerOnShop)
    {
        if (shopId == id)
        {
            if (!ChatAvailability)
            {
                ChatAvailability = true;
                if (PointsManager.instance)
                {
                    PointsManager.instance.MakeChatFree(chatId);
                }
            }
            customer = customerOnShop;
            isStartMoving = false;
            StopAllCoroutines();
            destinationPoint = shopKeeperTalkPoint;
            EnableAgent(true);
            isMoveToShop = true;

        }
    }

    /// <summary>
    /// Animation event handler that reads the state of layer 0 to decide what follows a finished
    /// sit or talk loop.
    /// </summary>
    public void AnimComplete(AnimationEvent animationEvent)
    {
        AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);

        if (currentState.IsName("Sitting"))
        {
            if (civilianType == CivilianType.civilian)
            {
                // Civilians stand up about half the time; shopkeepers only when randomChoice is 0,
                // about one cycle in six.
                randomChoice = Random.Range(0, 2);
                if (randomChoice == 0)
                {
                    // The int overload excludes the maximum, so this picks a sitting variant from
                    // 0 to 5.
                    anim.SetFloat(sittingValue, Random.Range(0, 6));
                }
                else
                {
                    StartCoroutine(WaitForNextPoint(1));
                    IdleAnim();
                }
            }
            if (civilianType == CivilianType.shopKeeper)
            {
                randomChoice = Random.Range(0, 6);
                if (randomChoice == 0)
                {
                    StartCoroutine(WaitForNextPoint(1));
                    IdleAnim();
                }
                else
                {
                    // Picks from -1 to 5; only shopkeepers can get -1.
                    anim.SetFloat(sittingValue, Random.Range(-1, 6));
                }
            }
        }
        // Half the time a new talk variant (0 to 5) is chosen. Otherwise the NPC leaves only if it
        // is free for chat and not talking with a shopkeeper.
        if (currentState.IsName("TalkBlend"))
        {
            randomChoice = Random.Range(0, 2);
            if (randomChoice == 0)
            {
                anim.SetFloat(talkValue, Random.Range(0, 6));
            }
            else
            {
                if (!isFreeForChat)
                {
                    return;
                }
                if (isTalkingWithShopKeeper)
                {
                    return;
                }
                StartCoroutine(WaitForNextPoint(1));
                IdleAnim();
            }
        }
    }

    public void PlaySound()
    {
        if (civilianType == CivilianType.civilian)
        {
            // The clip array for this NPC's type must be non-empty, because the random index is
            // taken from its length.
            audioSource.PlayOneShot(civilianTalkSounds[Random.Range(0, civilianTalkSounds.Length)]);
        }
        else if (civilianType == CivilianType.shopKeeper)
        {
            audioSource.PlayOneShot(shopKeeperTalkSounds[Random.Range(0, shopKeeperTalkSounds.Length)]);
        }
    }

    public AudioClip dieSound;
    public Animator anim;

    #region animation

    /// <summary>
    /// Hits are counted even after death, but Die runs only once. With the default of 2, the second
    /// hit kills.
    /// </summary>
    public void CivilianHit()
    {
        currentHits++;
        if (isDied)
        {
            return;
        }
        if (currentHits >= totalHitsToDie)
        {
            Die();
        }
    }

    /// <summary>
    /// Stopping coroutines first keeps a pending WaitForNextPoint from turning the agent back on.
    /// The death then fails the whole game.
    /// </summary>
    void Die()
    {
        isDied = true;
        StopAllCoroutines();
        EnableAgent(false);
        anim.SetTrigger("isDied");
        if (GameSceneController.instance)
        {

            GameSceneController.instance.StopGameIsEnded();
            GameSceneController.instance.hudController.GameFail("Don't kill innocent civilians....!!! Better luck next time...");
            GameSceneController.instance.taskManager.PlaySound(dieSound);

        }

    }

    /// <summary>
    /// Each movement helper sets exactly one of the four bools. Only IdleAnim and
    /// ShopkeeperTalkAnim also reset the shopkeeper-talk flag and the variant floats.
    /// </summary>
    public void WalkAnim()
    {
        anim.SetBool(canWalk, true);
        anim.SetBool(canRun, false);
        anim.SetBool(canSit, false);
        anim.SetBool(canTalk, false);
    }

    public void RunAnim()
    {
        anim.SetBool(canWalk, false);
        anim.SetBool(canRun, true);
        anim.SetBool(canSit, false);
        anim.SetBool(canTalk, false);
    }

    public void SitAnim()
    {
        anim.SetBool(canWalk, false);
        anim.SetBool(canRun, false);
        anim.SetBool(canSit, true);
        anim.SetBool(canTalk, false);
    }

    public void TalkAnim()
    {
        anim.SetBool(canWalk, false);
        anim.SetBool(canRun, false);
        anim.SetBool(canSit, false);
        anim.SetBool(canTalk, true);
    }

    public void IdleAnim()
    {
        anim.SetBool(canWalk, false);
        anim.SetBool(canRun, false);
        anim.SetBool(canSit, false);
        anim.SetBool(canTalk, false);
        anim.SetBool(shopKeeperTalkAnimString, false);
        anim.SetFloat(sittingValue, 0);
        anim.SetFloat(talkValue, 0);

    }

    public void ShopkeeperTalkAnim()
    {
        anim.SetBool(canWalk, false);
        anim.SetBool(canRun, false);
        anim.SetBool(canSit, false);
        anim.SetBool(canTalk, false);
        anim.SetBool(shopKeeperTalkAnimString, true);
        anim.SetFloat(sittingValue, 0);
        anim.SetFloat(talkValue, 0);
        anim.SetFloat(shopKeeperConversationValues, 0);
    }
    #endregion

}
