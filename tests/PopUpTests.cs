/*
 * Exercises DialogBox, which fills its texts and buttons from SetPopUpDetails and acts on a click
 * according to the name of its game object. PopUp builds a box by hand with named child Text,
 * Image and Button objects, puts each button at (50, -80) with a Label child, then activates the
 * box and runs a frame. The constructor creates an AdsManager whose consent pop-up is built the
 * same way and left inactive, so the age, consent and remove-ads buttons have a manager to act on.
 * Click invokes onClick and then runs a frame before the checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopUpTests : SceneTest
{
    readonly AdsManager ads;

    public PopUpTests()
    {
        ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.consentPopUp = PopUp(false);
        ads.consentPopUp.gameObject.SetActive(false);
    }

    static DialogBox PopUp(bool hasBottomLine, bool autoDestroy = false)
    {
        GameObject obj = new GameObject("PopUp");
        // The object stays inactive while the fields are wired. Unity does not run a component's
        // activation callbacks on an inactive object, so they only run once every reference is
        // set.
        obj.SetActive(false);
        DialogBox popUp = obj.AddComponent<DialogBox>();
        popUp.hasBottomLine = hasBottomLine;
        popUp.autoDestroy = autoDestroy;
        popUp.headingText = Child<Text>(obj, "Heading");
        popUp.instructionText = Child<Text>(obj, "Instruction");
        popUp.bottomLineText = Child<Text>(obj, "BottomLine");
        popUp.displayImage = Child<Image>(obj, "Image");
        popUp.positiveButton = Child<Button>(obj, "Positive");
        popUp.negativeButton = Child<Button>(obj, "Negative");
        foreach (Button button in new[] { popUp.positiveButton, popUp.negativeButton })
        {
            // Every button starts at (50, -80). The layout checks read the x that SetPopUpDetails
            // chooses and confirm that y is left unchanged.
            button.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -80);
            // GetComponentInChildren<Text> on a button finds this Label, which is where the
            // caption is written.
            Child<Text>(button.gameObject, "Label");
        }
        obj.SetActive(true);
        Host.Frame();
        return popUp;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    static Vector2 Place(Component component)
    {
        return component.GetComponent<RectTransform>().anchoredPosition;
    }

    static void Click(Button button)
    {
        button.onClick.Invoke();
        Host.Frame();
    }

    [Fact]
    public void EachFormFillsItsTextsAndLaysOutItsButtons()
    {
        DialogBox twoButtons = PopUp(false);
        // The seven arguments are the object name, heading, positive caption, negative caption,
        // instruction, sprite and bottom line. Because hasBottomLine is false, the bottom line
        // stays hidden even though text is given. The null sprite hides the image, and the two
        // buttons move to x = -150 and x = 150.
        twoButtons.SetPopUpDetails("RateUsPopUp", "Rate us", "Yes", "Later", "Do you like it?", null, "unused");
        Assert.Equal("RateUsPopUp", twoButtons.gameObject.name);
        Assert.Equal("Rate us", twoButtons.headingText.text);
        Assert.Equal("Do you like it?", twoButtons.instructionText.text);
        Assert.Equal("Yes", twoButtons.positiveButton.GetComponentInChildren<Text>().text);
        Assert.Equal("Later", twoButtons.negativeButton.GetComponentInChildren<Text>().text);
        Assert.False(twoButtons.displayImage.gameObject.activeSelf);
        Assert.False(twoButtons.bottomLineText.gameObject.activeSelf);
        Assert.Equal(-150, Place(twoButtons.positiveButton).x);
        Assert.Equal(150, Place(twoButtons.negativeButton).x);
        Assert.Equal(-80, Place(twoButtons.negativeButton).y);

        // With hasBottomLine true, the bottom line text is shown and the sprite is used as the
        // image override. The positive button keeps the x = 50 it started with.
        DialogBox withBottomLine = PopUp(true);
        Sprite picture = new Sprite();
        withBottomLine.SetPopUpDetails("AgePopUp", "Age", "Yes", "No", "Over 16?", picture, "Read the terms");
        Assert.Equal("Read the terms", withBottomLine.bottomLineText.text);
        Assert.Equal(picture, withBottomLine.displayImage.overrideSprite);
        Assert.Equal(50, Place(withBottomLine.positiveButton).x);

        DialogBox oneButton = PopUp(false);
        // Five arguments give the one-button form: the negative button is hidden, the positive one
        // is centred at x = 0, and the instruction stays visible.
        oneButton.SetPopUpDetails("Info", "Saved", "OK", "Your game is saved", null);
        Assert.False(oneButton.negativeButton.gameObject.activeSelf);
        Assert.Equal(0, Place(oneButton.positiveButton).x);
        Assert.Equal("OK", oneButton.positiveButton.GetComponentInChildren<Text>().text);
        Assert.True(oneButton.instructionText.gameObject.activeSelf);

        DialogBox headingOnly = PopUp(false);
        // Four arguments also drop the instruction, which hides its text.
        headingOnly.SetPopUpDetails("Info", "Saved", "OK", picture);
        Assert.False(headingOnly.instructionText.gameObject.activeSelf);
        Assert.False(headingOnly.negativeButton.gameObject.activeSelf);
        Assert.Equal(0, Place(headingOnly.positiveButton).x);
    }

    [Fact]
    public void RateUsOpensTheStorePageAndRemembersTheClick()
    {
        // The store page address is built from Application.identifier, so the test sets it before
        // clicking.
        Application.identifier = "com.example.town";
        DialogBox popUp = PopUp(false);
        popUp.SetPopUpDetails("RateUsPopUp", "Rate us", "Yes", "Later", "", null, "");
        Click(popUp.positiveButton);

        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.town", Application.openedURL);
        Assert.Equal("true", PlayerPrefs.GetString("RateUsClicked"));
        // A destroyed UnityEngine.Object converts to false, so this checks that the pop-up closed
        // itself after opening the Play Store page.
        Assert.False(popUp);
    }

    [Fact]
    public void RemovingAdsTakesEffectOnlyWhenThePurchaseIsPaid()
    {
        DialogBox unpaid = PopUp(false);
        unpaid.SetPopUpDetails("RemoveAdsPopUp", "No ads", "Buy", "Later", "", null, "");
        Click(unpaid.positiveButton);
        // Without a paid purchase the click leaves RemoveAds unset, but it still closes the
        // pop-up.
        Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));
        Assert.False(unpaid);

        // From here on, a purchase counts as paid, so the same click stores RemoveAds as true.
        ads.SetPurchasesPaidForTest(true);
        DialogBox paid = PopUp(false);
        paid.SetPopUpDetails("RemoveAdsPopUp", "No ads", "Buy", "Later", "", null, "");
        Click(paid.positiveButton);
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
    }

    [Fact]
    public void AgeAndConsentButtonsSetConsentOrAskForIt()
    {
        DialogBox age = PopUp(false);
        // On the age pop-up the positive button ("Under 16") turns consent off and closes the
        // pop-up.
        age.SetPopUpDetails("AgePopUp", "Age", "Under 16", "Over 16", "", null, "");
        ads.consent = true;
        Click(age.positiveButton);
        Assert.False(ads.consent);
        Assert.False(age);

        age = PopUp(false);
        age.SetPopUpDetails("AgePopUp", "Age", "Under 16", "Over 16", "", null, "");
        // The negative button does not set consent. Instead it shows the manager's consent pop-up,
        // renamed to Consent, whose positive button grants consent and destroys it.
        Click(age.negativeButton);
        Assert.True(ads.consentPopUp.gameObject.activeSelf);
        Assert.Equal("Consent", ads.consentPopUp.name);
        Click(ads.consentPopUp.positiveButton);
        Assert.True(ads.consent);
        Assert.False(ads.consentPopUp);

        DialogBox consent = PopUp(false);
        consent.SetPopUpDetails("Consent", "Ads", "Yes", "No", "", null, "");
        // On a separately created Consent pop-up, the negative button withdraws consent and closes
        // the pop-up.
        Click(consent.negativeButton);
        Assert.False(ads.consent);
        Assert.False(consent);
    }

    [Fact]
    public void AnAutoDestroyPopUpClosesTwoSecondsAfterStart()
    {
        // With autoDestroy set, the pop-up is still alive after about 1.9 s of frames and gone
        // after about 2.1 s.
        DialogBox popUp = PopUp(false, true);
        RunFor(1.9f);
        Assert.True(popUp);
        RunFor(0.2f);
        Assert.False(popUp);
    }
}
