/*
 * Shows one entry of levels at a time with an n/15 label, starting one past the count saved under
 * LevelsCleared. Next and Back step through the entries, staying within 1 to 15.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelSelectionController : MonoBehaviour {

    public GameObject[] levels;
    int CurrLevel;
    public Text LevelText;
    void Start()
    {


    }

    void OnEnable()
    {
        foreach (GameObject g in levels)
        {
            g.SetActive(false);
        }
        // With no saved value this gives 0 + 1 = 1. With 3 cleared, CurrLevel is 4, levels[3] is
        // shown and the label reads 4/15, so levels needs at least CurrLevel entries.
        CurrLevel = PlayerPrefs.GetInt("LevelsCleared", 0) +1;
        // Only reached when the saved count is -1.
        if (CurrLevel == 0)
            CurrLevel = 1;
        print("CurrLevelEnable: " + CurrLevel);
        levels[CurrLevel - 1].SetActive(true);
        LevelText.text = CurrLevel + "/15";
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Next()
    {
        levels[CurrLevel - 1].SetActive(false);
        CurrLevel++;
       
        print("currLevel: " + CurrLevel);
        // At 15, Next hides level 15, counts to 16, then clamps back and shows level 15 again.
        if (CurrLevel > 15)
        {
            CurrLevel = 15;
            levels[CurrLevel - 1].SetActive(true);
            LevelText.text = CurrLevel + "/15";
        }
        else
        {
            levels[CurrLevel - 1].SetActive(true);
            LevelText.text = CurrLevel + "/15";
        }

    }


    public void Back()
    {
        levels[CurrLevel - 1].SetActive(false);
        CurrLevel--;

        print("currLevel: " + CurrLevel);
        // At 1, Back counts to 0, then clamps to 1 and shows the first entry again.
        if (CurrLevel < 1)
        {
            CurrLevel = 1;
            levels[CurrLevel - 1].SetActive(true);
            LevelText.text = CurrLevel + "/15";
        }
        else
        {
            levels[CurrLevel - 1].SetActive(true);
            LevelText.text = CurrLevel + "/15";
        }
    }
}
