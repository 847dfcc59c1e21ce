/*
 * Holds inspector settings for a shopkeeper (move timing, sit and talk points, a layer mask, a
 * shop number and an engagement flag), while StartConversation only records in a private flag that
 * a conversation began.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class ShopKeeperBehaviour : MonoBehaviour
{
    bool isStartConversation;


    [Space(20)]
    [Header("ShopKeeperWork")]
    public float timeToChangePos;
    public GameObject sitPointOnShop;
    public GameObject talkWithCustomerPoint;
    public LayerMask layer;

    public int shopNumber;

    public bool isEngageWithCustomer;

    private void OnEnable()
    {
    }

   

    private void Update()
    {
      
    }

   

    public void StartConversation()
    {
      
        isStartConversation = true;
    }

    public void SitShopkeeper()
    {
       
    }
}
