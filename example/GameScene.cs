using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that a Unity scene file plays: the level scene's objects are made under an
/// inactive root and wired as the Inspector would, then Load wakes them together (Awake, OnEnable),
/// the scene controller first. Start follows on the first frame.
/// </summary>
public class GameScene
{
    public readonly GameObject root = new GameObject("Scene");
    public readonly GameSceneController controller;
    public readonly HudController hud;
    public readonly TaskManager taskManager;
    public readonly Level[] levels;

    /// <summary>
    /// One level for each task list; each objective gets an object under its level to hold its
    /// pieces (level.taskObjects).
    /// </summary>
    public GameScene(params Level.LevelTasks[][] levelTasks)
    {
        root.SetActive(false);
        controller = Add<GameSceneController>("GameSceneController");
        hud = Add<HudController>("HUD");
        taskManager = Add<TaskManager>("TaskManager");
        controller.hudController = hud;
        controller.taskManager = taskManager;
        taskManager.audioSource = taskManager.gameObject.AddComponent<AudioSource>();
        taskManager.achievementsSounds = new[] { new AudioClip("achievement") };

        Transform hudPanel = hud.transform;
        hud.taskText = Add<Text>("TaskText", hudPanel);
        hud.filler = Add<Image>("Filler", hudPanel);
        hud.filler.gameObject.SetActive(false);
        hud.joyStick = Add("JoyStick", hudPanel);
        hud.combatButton = Add<Button>("CombatButton", hudPanel);
        hud.takeDownButton = Add<Button>("TakeDownButton", hudPanel);
        hud.carButton = Add("CarButton", hudPanel);
        hud.gameFailPanel = Add("GameFailPanel", hudPanel);
        hud.gameFailText = Add<Text>("GameFailText", hud.gameFailPanel.transform);
        hud.gameFailPanel.SetActive(false);
        hud.levelCompletePanel = Add("LevelCompletePanel", hudPanel);
        hud.levelCompletePanel.SetActive(false);
        hud.indicatorsParent = Add("Indicators", hudPanel).transform;
        hud.indicatorIcons = new[] { new GameObject("IndicatorIcon").AddComponent<Image>().gameObject };

        levels = new Level[levelTasks.Length];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = Add<Level>("Level" + (i + 1));
            levels[i].levelTasks = levelTasks[i];
            levels[i].totalTasks = levelTasks[i].Length;
            levels[i].taskObjects = new GameObject[levelTasks[i].Length];
            for (int j = 0; j < levelTasks[i].Length; j++)
            {
                levels[i].taskObjects[j] = Add(levelTasks[i][j].ToString(), levels[i].transform);
            }
        }
        controller.levels = levels;
    }

    public GameObject Add(string name, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent ? parent : root.transform;
        return obj;
    }

    public T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Add(name, parent).AddComponent<T>();
    }

    public void Load()
    {
        root.SetActive(true);
    }
}
