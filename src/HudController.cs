using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: objective text, the reward filler, fail and level-complete panels, the joystick,
/// the combat, take-down and car buttons, and the indicator icons of marked objects.
/// </summary>
public class HudController : MonoBehaviour
{
    public Text taskText;
    public Image filler;
    public GameObject joyStick;
    public Button combatButton;
    public Button takeDownButton;
    public GameObject carButton;

    [Space(10)]
    public GameObject gameFailPanel;
    public Text gameFailText;
    public GameObject levelCompletePanel;

    [Header("Indicators")]
    public GameObject[] indicatorIcons;
    public Transform indicatorsParent;
    public Dictionary<Transform, GameObject> indicators = new Dictionary<Transform, GameObject>();

    public void UpdateTaskText(string task)
    {
        taskText.text = task;
    }

    public void GameFail(string message)
    {
        gameFailText.text = message;
        gameFailPanel.SetActive(true);
    }

    public void LevelComplete()
    {
        levelCompletePanel.SetActive(true);
    }

    /// <summary>
    /// The filler starts empty each time it is shown or hidden, as the reward countdown restarts.
    /// </summary>
    public void EnableFiller(bool isEnable)
    {
        filler.fillAmount = 0;
        filler.gameObject.SetActive(isEnable);
    }

    public void UpdateFiller(float amount)
    {
        filler.fillAmount += amount;
    }

    public void EnableJoyStick(bool isEnable)
    {
        joyStick.SetActive(isEnable);
    }

    public void EnableTakeDownIntractable(bool isEnable)
    {
        takeDownButton.interactable = isEnable;
    }

    public void EnableCarButton(bool isEnable)
    {
        carButton.SetActive(isEnable);
    }

    /// <summary>
    /// One icon of the given type per target; adding again replaces it.
    /// </summary>
    public void AddIndicator(Transform target, int indicatorType)
    {
        RemoveIndicator(target);
        indicators.Add(target, Instantiate(indicatorIcons[indicatorType], indicatorsParent));
    }

    public void RemoveIndicator(Transform target)
    {
        if (indicators.ContainsKey(target))
        {
            Destroy(indicators[target]);
            indicators.Remove(target);
        }
    }
}
