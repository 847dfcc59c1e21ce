// Stand-in for the game's ad and in-app-purchase service, which is not in this repository: it shows
// no ads and sells nothing. A purchase answers unpaid unless a test's own call to
// SetPurchasesPaidForTest has made it pay; consent is only recorded.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public event Action<bool, string> OnItemPurchased;

    // The consent pop-up the scene hands over; shown under the name whose buttons call SetConsent.
    public DialogBox consentPopUp;
    public bool consent;
    bool purchasesPaid;

    void Awake()
    {
        Instance = this;
    }

    public void SetPurchasesPaidForTest(bool paid)
    {
        purchasesPaid = paid;
    }

    public void PurchaseProduct(string sku)
    {
        if (OnItemPurchased != null)
        {
            OnItemPurchased(purchasesPaid, sku);
        }
    }

    public void SetConsent(bool isConsent)
    {
        consent = isConsent;
    }

    public void ShowConsentPopup()
    {
        consentPopUp.name = "Consent";
        consentPopUp.gameObject.SetActive(true);
    }
}
