/*
 * Drives the level flow through the task manager. Each test builds a GameScene from per-level
 * objective lists, adds TaskType reporters, loads the scene and runs one frame. It then calls
 * TaskCompleted and checks the HUD texts and panels, the task objects, the played clips and the
 * LevelsCleared preference. Objectives must be reported in list order, and a report that arrives
 * out of order fails the level.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Objective list for the first level, which asks for the bagger first and then the key. Two
    /// tests pass a second level that asks only for GetSword.
    /// </summary>
    static readonly Level.LevelTasks[] BaggerThenKey = { Level.LevelTasks.GoToBagger, Level.LevelTasks.GetAKey };

    /// <summary>
    /// Adds an object to the scene, named after the task, whose TaskType is set to that task. The
    /// tests call this before scene.Load and keep the result so they can report it later.
    /// </summary>
    static TaskType Report(GameScene scene, TaskManager.TasksToDo task)
    {
        TaskType taskType = scene.Add<TaskType>(task.ToString());
        taskType.task = task;
        return taskType;
    }

    [Fact]
    public void ObjectivesAdvanceInOrderAndTheLastClearsTheLevel()
    {
        GameScene scene = new GameScene(BaggerThenKey, new[] { Level.LevelTasks.GetSword });
        TaskType bagger = Report(scene, TaskManager.TasksToDo.GoToBagger);
        TaskType key = Report(scene, TaskManager.TasksToDo.GetAKey);
        scene.Load();
        Host.Frame();
        Assert.Equal("Meet A Bagger.", scene.hud.taskText.text);
        Assert.True(scene.levels[0].taskObjects[0].activeSelf);
        Assert.False(scene.levels[0].taskObjects[1].activeSelf);

        // Completing objective 0 hides task object 0, shows task object 1, switches the HUD text
        // and plays exactly one clip, but does not finish the level.
        bagger.TaskCompleted();
        Assert.Equal("Find A key.", scene.hud.taskText.text);
        Assert.False(scene.levels[0].taskObjects[0].activeSelf);
        Assert.True(scene.levels[0].taskObjects[1].activeSelf);
        Assert.Single(scene.taskManager.audioSource.playedClips);
        Assert.False(scene.hud.levelCompletePanel.activeSelf);

        key.TaskCompleted();
        Assert.True(scene.hud.levelCompletePanel.activeSelf);
        // No PlayerPrefs exist at the start of a test, so clearing the only finished level moves
        // LevelsCleared from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCleared"));
        Assert.False(scene.hud.gameFailPanel.activeSelf);
    }

    [Fact]
    public void StartPlaysTheLevelAfterTheClearedOnesAndTheLastLevelKeepsTheCountInRange()
    {
        // With one level cleared, Load starts the second level (GetSword). Clearing that last
        // level leaves the count at 1 rather than 2, so it stays below the two levels defined.
        PlayerPrefs.SetInt("LevelsCleared", 1);
        GameScene scene = new GameScene(BaggerThenKey, new[] { Level.LevelTasks.GetSword });
        TaskType sword = Report(scene, TaskManager.TasksToDo.GetSword);
        scene.Load();
        Host.Frame();
        Assert.Equal("Get A Sword.", scene.hud.taskText.text);

        sword.TaskCompleted();
        Assert.True(scene.hud.levelCompletePanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCleared"));
    }

    [Fact]
    public void AWrongObjectiveFailsTheLevelAndStopsTheGame()
    {
        GameScene scene = new GameScene(BaggerThenKey);
        TaskType key = Report(scene, TaskManager.TasksToDo.GetAKey);
        scene.Load();
        Host.Frame();
        int stops = 0;
        GameSceneController.StopGame onStop = () => stops++;
        GameSceneController.stopGame += onStop;
        // GetAKey arrives while GoToBagger (id 0) is current, so the level fails: stopGame fires
        // once, the fail panel shows and currentTaskId stays 0. The handler is removed again
        // before the checks so this static event does not reach later tests.
        key.TaskCompleted();
        GameSceneController.stopGame -= onStop;

        Assert.Equal(1, stops);
        Assert.True(scene.hud.gameFailPanel.activeSelf);
        Assert.Equal("You haven't completed the task with given condition. Try again... ", scene.hud.gameFailText.text);
        Assert.Equal(0, scene.taskManager.currentTaskId);
    }

    [Fact]
    public void ATaskTypeReportsOnlyOnce()
    {
        GameScene scene = new GameScene(BaggerThenKey);
        TaskType bagger = Report(scene, TaskManager.TasksToDo.GoToBagger);
        scene.Load();
        Host.Frame();
        bagger.TaskCompleted();
        // The repeat is ignored. It would otherwise count as a wrong report against GetAKey and
        // fail the level, but the id stays 1 and no fail panel appears.
        bagger.TaskCompleted();

        Assert.Equal(1, scene.taskManager.currentTaskId);
        Assert.False(scene.hud.gameFailPanel.activeSelf);
    }
}
