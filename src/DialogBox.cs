/*
 * Shows a popup whose content comes from one of three SetPopUpDetails overloads, and whose button
 * actions depend on the GameObject name those overloads assign. Start wires both buttons to
 * callbacks that switch on that name. Each callback runs a rating, purchase or consent action
 * through Application, PlayerPrefs or AdsManager, then destroys the popup in every case. The
 * overloads differ in what stays visible: two buttons with an optional bottom line, one button
 * with an instruction, or one button with only the heading. With autoDestroy set, the popup also
 * removes itself two seconds after Start whether or not a button was pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour
{
    public Text headingText;
    public Text instructionText;
    public Image displayImage;
    public Button positiveButton;
    public Button negativeButton;
    public Text bottomLineText;

    /// <summary>
    /// When true, Start schedules destruction after 2 seconds, so the popup closes on its own; a
    /// button press before then still destroys it at once.
    /// </summary>
    public bool autoDestroy;
    /// <summary>
    /// Read only by the seven-argument overload. False hides bottomLineText and ignores that
    /// overload's bottomLine argument.
    /// </summary>
    public bool hasBottomLine;

    /// <summary>
    /// Listeners are added once per instance. The lambdas call callbacks that read the GameObject
    /// name at click time, so the name set by SetPopUpDetails decides the action.
    /// </summary>
    void Start()
    {
        positiveButton.onClick.AddListener(() => PositiveButtonCallBack());
        negativeButton.onClick.AddListener(() => NegativeButtonCallBack());
        if (autoDestroy)
        {
            Destroy(this.gameObject, 2);
        }
    }

    /// <summary>
    /// Two-button layout. Assigning this.name on a component renames its GameObject, which is the
    /// key the button callbacks switch on. popUpName must match one of their case labels for a
    /// press to do more than close the popup.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string negativeButtonText, string instruction, Sprite image, string bottomLine)
    {
        this.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            // overrideSprite changes what is drawn without replacing the Image's assigned sprite,
            // and SetNativeSize then sizes the Image to that shown sprite.
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            // With no image, the heading and instruction are centred at x 0 and the buttons are
            // spread to x -150 and 150, keeping each y from the prefab. Example: a button at
            // (-220, -180) moves to (-150, -180).
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        instructionText.text = instruction;
        if (hasBottomLine)
        {
            bottomLineText.text = bottomLine;
        }
        else
        {
            bottomLineText.gameObject.SetActive(false);
        }
        // Captions go to the first Text found under each button, so each button needs a Text
        // child.
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
        negativeButton.GetComponentInChildren<Text>().text = negativeButtonText;
    }
    /// <summary>
    /// One-button layout with an instruction. After the image branch, the negative button is hidden
    /// and the positive one is set to x 0, which overwrites the -150 given when there is no image.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string instruction, Sprite image)
    {
        this.name = popUpName;
        headingText.text = heading;
        instructionText.text = instruction;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
    }
    
    /// <summary>
    /// Heading-only layout: like the one-button overload, but the instruction text is hidden as
    /// well. The no-image branch still moves it before it is hidden.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, Sprite image)
    {
        this.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            displayImage.overrideSprite = image;
            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);
        }
        instructionText.gameObject.SetActive(false);
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
    }
    /// <summary>
    /// Picks an action from the GameObject name and then destroys the popup; names matching no case
    /// only close it. The AdsManager.Instance checks skip the ads and consent actions when no
    /// instance exists.
    /// </summary>
    void PositiveButtonCallBack()
    {
        switch (this.gameObject.name)
        {
            case "RateUsPopUp":
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                // The flag is stored as the string "true", so readers must compare strings rather
                // than read an int or bool.
                PlayerPrefs.SetString("RateUsClicked", "true");
                break;
            case "RemoveAdsPopUp":
                if (AdsManager.Instance)
                {
                    // The handler is attached before the purchase is requested, so it is already
                    // listening whenever the result is raised. The popup itself is destroyed right
                    // after this switch.
                    AdsManager.Instance.OnItemPurchased += Instance_OnPurchaseSucceedCallBack;
                    AdsManager.Instance.PurchaseProduct("remove_ads");
                }
                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {

                    // On the age popup a positive press records consent as false, while on the
                    // consent popup it records true.
                    AdsManager.Instance.SetConsent(false);
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {

                    AdsManager.Instance.SetConsent(true);
                }
                break;

        }
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Negative press: the rate and remove-ads popups just close, the age popup asks AdsManager to
    /// show its consent popup, and the consent popup records consent as false.
    /// </summary>
    void NegativeButtonCallBack()
    {
        switch (this.gameObject.name)
        {
            case "RateUsPopUp":

                break;
            case "RemoveAdsPopUp":

                break;
            case "AgePopUp":
              
                    if (AdsManager.Instance)
                    {
                        AdsManager.Instance.ShowConsentPopup();
                    }
              
                break;
            case "Consent":
                if (AdsManager.Instance)
                {

                    AdsManager.Instance.SetConsent(false);
                }
                break;
        }
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Only a successful result for the remove_ads product writes the RemoveAds flag and detaches
    /// this handler. Failed results or other products leave it attached to OnItemPurchased.
    /// </summary>
    private void Instance_OnPurchaseSucceedCallBack(bool result, string sku)
    {
        if (result)
        {
            if (sku == "remove_ads")
            {
                PlayerPrefs.SetString("RemoveAds", "true");
                AdsManager.Instance.OnItemPurchased -= Instance_OnPurchaseSucceedCallBack;
            }
        }
    }
}
