using UnityEngine;

/// <summary>
/// The level scene's controller: starts the level LevelsCleared points at, hands objective reports
/// to the TaskManager, and ends the game for every listener of stopGame.
/// </summary>
public class GameSceneController : MonoBehaviour
{
    public static GameSceneController instance;

    public delegate void StopGame();
    public static event StopGame stopGame;

    public HudController hudController;
    public TaskManager taskManager;
    public WeaponInventory weaponInventory;
    /// <summary>
    /// In the same order as LevelSelectionController's levels, so LevelsCleared indexes both.
    /// </summary>
    public Level[] levels;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        taskManager.AddTask(levels[PlayerPrefs.GetInt("LevelsCleared", 0)]);
    }

    public void TaskAchieved(TaskManager.TasksToDo task)
    {
        taskManager.TaskCompleted(task);
    }

    /// <summary>
    /// LevelsCleared counts up only while a next level exists, so it always indexes a level.
    /// </summary>
    public void GameCompleted()
    {
        int levelsCleared = PlayerPrefs.GetInt("LevelsCleared", 0);
        if (levelsCleared + 1 < levels.Length)
        {
            PlayerPrefs.SetInt("LevelsCleared", levelsCleared + 1);
        }
        StopGameIsEnded();
        hudController.LevelComplete();
    }

    public void StopGameIsEnded()
    {
        if (stopGame != null)
        {
            stopGame();
        }
    }

    public void AddIndicator(Transform target, int indicatorType)
    {
        hudController.AddIndicator(target, indicatorType);
    }

    public void RemoveIndicator(Transform target)
    {
        hudController.RemoveIndicator(target);
    }

    /// <summary>
    /// Indices as in WeaponInventory: 0 unarmed, 1 sword, 2 bow, 3 rifle, 4 pistol. Only the chosen
    /// weapon stays in the player's hands.
    /// </summary>
    public void ChangePlayerWeapon(int index)
    {
        for (int i = 0; i < weaponInventory.inventoryDetails.Count; i++)
        {
            weaponInventory.inventoryDetails[i].weapon.SetActive(i == index);
        }
    }

    public void EnableCarButton(bool isEnable, GetCar car)
    {
        hudController.EnableCarButton(isEnable);
    }
}
