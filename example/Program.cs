/*
 * Builds a two-level scene, adds the reward zone, key and player before Load, then drives it
 * through one frame lambda that wraps Host.Frame and prints the reward once and each change of HUD
 * text. Frames run until the gift shows, and only then does the key report.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the host for one level: builds the scene, runs frames, walks the player into the reward
/// zone and keeps it there, then has the key report. Prints the HUD's task text as it changes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene scene = new GameScene(
            new[] { Level.LevelTasks.GoToBagger, Level.LevelTasks.GetAKey },
            new[] { Level.LevelTasks.GoToBagger });

        // Placed under objective 0's holder, so Level.EnableTaskObjects shows the zone only while
        // that objective is current.
        BaggerBehaviour bagger = scene.Add<BaggerBehaviour>("RewardZone", scene.levels[0].taskObjects[0].transform);
        bagger.gameObject.AddComponent<TaskType>().task = TaskManager.TasksToDo.GoToBagger;
        bagger.boxAnimator = bagger.gameObject.AddComponent<Animator>();
        bagger.giftObj = scene.Add("Gift", bagger.transform);
        bagger.giftObj.SetActive(false);
        TaskType key = scene.Add<TaskType>("Key", scene.levels[0].taskObjects[1].transform);
        key.task = TaskManager.TasksToDo.GetAKey;
        Collider player = scene.Add<BoxCollider>("Player");
        player.tag = "Player";
        // Load comes last so that every piece added above wakes in the same activation.
        scene.Load();

        string shownTask = "";
        bool rewarded = false;
        Action frame = () =>
        {
            Host.Frame();
            if (!rewarded && bagger.giftObj.activeSelf)
            {
                rewarded = true;
                Console.WriteLine("Reward given at " + Time.time.ToString("F2") + " s: box opened " + bagger.boxAnimator.GetBool("openBox") + ", gift shown");
            }
            if (scene.hud.taskText.text != shownTask)
            {
                shownTask = scene.hud.taskText.text;
                Console.WriteLine("HUD task: " + shownTask);
            }
        };

        // This first frame runs each Start, so the controller adds the level LevelsCleared names
        // (0 while PlayerPrefs is empty) before the player arrives.
        frame();
        Console.WriteLine("Player enters the reward zone at " + Time.time.ToString("F2") + " s");
        bagger.gameObject.SendMessage("OnTriggerEnter", player);
        // There is no frame cap: the loop ends only once the gift becomes active.
        while (!rewarded)
        {
            frame();
        }
        Console.WriteLine("The player picks up the key");
        key.TaskCompleted();
        frame();
        Console.WriteLine("Level complete: " + scene.hud.levelCompletePanel.activeSelf);
        Console.WriteLine("LevelsCleared stored: " + PlayerPrefs.GetInt("LevelsCleared"));
    }
}
