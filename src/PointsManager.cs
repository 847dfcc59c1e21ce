using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the scene's points to civilians, one civilian per point until it is freed, and runs
/// the shop and standing conversations between them.
/// </summary>
public class PointsManager : MonoBehaviour
{
    public static PointsManager instance;

    public delegate void CivilianReachedOnShop(int shopNumber, GameObject customer);
    public static event CivilianReachedOnShop civilianReachedOnShop;

    [System.Serializable]
    public class ShopKeeperPoints
    {
        public GameObject sitPoint;
        public GameObject talkWithCustomerPoint;
    }

    /// <summary>
    /// Index shopId - 1 holds that shop's keeper points.
    /// </summary>
    public ShopKeeperPoints[] shopKeeperPoints;

    [Header("Points by task")]
    public List<GameObject> tablePoints;
    public List<GameObject> shopPoints;
    public List<GameObject> randomPoints;

    public float standingChatTime = 10;

    List<GameObject> takenPoints = new List<GameObject>();
    Dictionary<int, CivilianBehaviour[]> chats = new Dictionary<int, CivilianBehaviour[]>();
    int lastChatId = -1;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Frees currentPoint and takes a free point of the task's kind, another one where there is one;
    /// with none free the civilian keeps currentPoint.
    /// </summary>
    public GameObject GetPoint(GameObject currentPoint, CivilianBehaviour.Tasks task, GameObject civilian)
    {
        MakePointFree(currentPoint);
        List<GameObject> points = randomPoints;
        if (task == CivilianBehaviour.Tasks.SitOnTable)
        {
            points = tablePoints;
        }
        else if (task == CivilianBehaviour.Tasks.GoToShop)
        {
            points = shopPoints;
        }
        List<GameObject> freePoints = points.FindAll(point => point != currentPoint && !takenPoints.Contains(point));
        GameObject newPoint = freePoints.Count > 0 ? freePoints[Random.Range(0, freePoints.Count)] : currentPoint;
        if (newPoint)
        {
            takenPoints.Add(newPoint);
        }
        return newPoint;
    }

    public void MakePointFree(GameObject point)
    {
        takenPoints.Remove(point);
    }

    public void CallShopKeeperEvent(int shopNumber, GameObject customer)
    {
        if (civilianReachedOnShop != null)
        {
            civilianReachedOnShop(shopNumber, customer);
        }
    }

    public void StartShopConversation(GameObject shopKeeper, GameObject customer, float seconds)
    {
        StartCoroutine(ShopConversation(shopKeeper.GetComponent<CivilianBehaviour>(), customer.GetComponent<CivilianBehaviour>(), seconds));
    }

    IEnumerator ShopConversation(CivilianBehaviour shopKeeper, CivilianBehaviour customer, float seconds)
    {
        customer.isTalkingWithShopKeeper = true;
        shopKeeper.StartTalkOnShop(true);
        customer.StartTalkOnShop(true);
        yield return new WaitForSeconds(seconds);
        customer.isTalkingWithShopKeeper = false;
        shopKeeper.StartTalkOnShop(false);
        customer.StartTalkOnShop(false);
    }

    /// <summary>
    /// Both must be free for a chat; they stop and talk under one chatId for standingChatTime.
    /// </summary>
    public void StartStandingConversation(CivilianBehaviour first, CivilianBehaviour second)
    {
        if (!first.ChatAvailability || !second.ChatAvailability)
        {
            return;
        }
        lastChatId++;
        CivilianBehaviour[] chatters = { first, second };
        chats.Add(lastChatId, chatters);
        foreach (CivilianBehaviour chatter in chatters)
        {
            chatter.chatId = lastChatId;
            chatter.ChatAvailability = false;
            chatter.PasueCivilian(true);
            chatter.StartIdleChat(true);
        }
        StartCoroutine(EndChatAfter(lastChatId, standingChatTime));
    }

    IEnumerator EndChatAfter(int chatId, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        MakeChatFree(chatId);
    }

    /// <summary>
    /// Ends the chat at once: both walk on and are free for another. An ended chat is left alone.
    /// </summary>
    public void MakeChatFree(int chatId)
    {
        if (!chats.ContainsKey(chatId))
        {
            return;
        }
        foreach (CivilianBehaviour chatter in chats[chatId])
        {
            chatter.StartIdleChat(false);
            chatter.PasueCivilian(false);
            chatter.chatId = -1;
            chatter.ChatAvailability = true;
        }
        chats.Remove(chatId);
    }
}
