/*
 * Holds the ordered tasks of the running level and advances through them as completions are
 * reported. AddTask turns the Level's task list into TasksToDo values. UpdateTask then makes the
 * current step active, lets the Level enable that step's objects, and sends its text to the HUD.
 * Each TaskCompleted call compares the reported task with the current one. A match plays an
 * achievement sound and moves to the next step or ends the level; a mismatch fails the game, so
 * tasks must be done strictly in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Filled only by AddTask, because Awake empties it. Each entry is one step, indexed by
    /// currentTaskId.
    /// </summary>
    public List<TasksToDo> totalTasksInLevel;
    /// <summary>
    /// currentTask caches totalTasksInLevel[currentTaskId]; CheckForTask and GetTaskString both
    /// compare against it.
    /// </summary>
    [Space(20)]
    public TasksToDo currentTask;
    /// <summary>
    /// Starts at 0 and only grows. It equals totalTasksInLevel.Count once the last step is done,
    /// and nothing in this class resets it.
    /// </summary>
    public int currentTaskId = 0;

    public Level selectedLevel;
    /// <summary>
    /// Last text produced by GetTaskString. It persists between calls, so a task with no text
    /// branch reuses the previous text.
    /// </summary>
    public string currentTaskString;
    public AudioSource audioSource;

    /// <summary>
    /// Pool for PlayAchievementSound, which picks one clip at random for each completed task.
    /// </summary>
    public AudioClip[] achievementsSounds;
    /// <summary>
    /// AddTask maps Level.LevelTasks to these values by name, not by numeric value, so the two
    /// enums need not share an order. none has no mapping and is never added.
    /// </summary>
    public enum TasksToDo
    {
        none,
        GetSword,
        GetABow,
        GetARifle,
        GetAPistol,
        GoToBagger,
        KillACivilian,
        GoToAShop,
        KillASolider,
        GetAKey,
        KillCivilianWithoutAnyArmour,
        KillCivilianWithSword,
        KillCivilianWithBow,
        KillCivilianWithRifle,
        KillCivilianWithPistol,
        KillEnemyWithSowrd,
        KillEnemyWithBow,
        KillEnemyWithRifle,
        KillEnemyWithPistol,
        KillEnemyWithoutAnyArmour,
        TakeDownEnemy,
        TakeDownCivilian

    }



    /// <summary>
    /// Drops any entries serialised in the scene or prefab, so the list holds only what AddTask
    /// adds at runtime.
    /// </summary>
    void Awake()
    {
        if (totalTasksInLevel.Count>0)
        {
            totalTasksInLevel.Clear();
        }
       
      
    }
    /// <summary>
    /// Appends one TasksToDo per Level entry in positions 0 to totalTasks-1, keeping their order,
    /// then activates step currentTaskId. A LevelTasks value not named in these branches adds
    /// nothing, so the list can end up shorter than totalTasks. The list is not cleared first, so a
    /// second call appends another copy. Example: GetSword then KillEnemyWithSowrd gives a two-step
    /// list that first shows "Get A Sword."
    /// </summary>
    public void AddTask(Level currentLevel)
    {
        selectedLevel = currentLevel;

       // totalTasks bounds the loop, so levelTasks must hold at least that many entries.
       for (int i = 0; i < currentLevel.totalTasks; i++)
        {

            if (currentLevel.levelTasks[i] == Level.LevelTasks.GetSword)
            {
                totalTasksInLevel.Add(TasksToDo.GetSword);
            }
           
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.GetABow)
            {
                totalTasksInLevel.Add(TasksToDo.GetABow);

            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.GetARifle)
            {
                totalTasksInLevel.Add(TasksToDo.GetARifle);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.GetAPistol)
            {
                totalTasksInLevel.Add(TasksToDo.GetAPistol);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.GoToBagger)
            {
                totalTasksInLevel.Add(TasksToDo.GoToBagger);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillACivilian)
            {
                totalTasksInLevel.Add(TasksToDo.KillACivilian);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.GoToAShop)
            {
                totalTasksInLevel.Add(TasksToDo.GoToAShop);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillASolider)
            {
                totalTasksInLevel.Add(TasksToDo.KillASolider);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.GetAKey)
            {
                totalTasksInLevel.Add(TasksToDo.GetAKey);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillCivilianWithSword)
            {
                totalTasksInLevel.Add(TasksToDo.KillCivilianWithSword);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillCivilianWithBow)
            {
                totalTasksInLevel.Add(TasksToDo.KillCivilianWithBow);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillCivilianWithRifle)
            {
                totalTasksInLevel.Add(TasksToDo.KillCivilianWithRifle);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillCivilianWithPistol)
            {
                totalTasksInLevel.Add(TasksToDo.KillCivilianWithPistol);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillEnemyWithSowrd)
            {
                totalTasksInLevel.Add(TasksToDo.KillEnemyWithSowrd);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillEnemyWithBow)
            {
                totalTasksInLevel.Add(TasksToDo.KillEnemyWithBow);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillEnemyWithRifle)
            {
                totalTasksInLevel.Add(TasksToDo.KillEnemyWithRifle);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillEnemyWithPistol)
            {
                totalTasksInLevel.Add(TasksToDo.KillEnemyWithPistol);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.TakeDownEnemy)
            {
                totalTasksInLevel.Add(TasksToDo.TakeDownEnemy);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.TakeDownCivilian)
            {
                totalTasksInLevel.Add(TasksToDo.TakeDownCivilian);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillCivilianWithoutAnyArmour)
            {
                totalTasksInLevel.Add(TasksToDo.KillCivilianWithoutAnyArmour);
            }
            else if(currentLevel.levelTasks[i] == Level.LevelTasks.KillEnemyWithoutAnyArmour)
            {
                totalTasksInLevel.Add(TasksToDo.KillEnemyWithoutAnyArmour);
            }
        }
        // The list must be non-empty here, since UpdateTask indexes it directly with
        // currentTaskId.
        UpdateTask();
        
    }
    /// <summary>
    /// Refreshes everything tied to the current step: it caches the task, lets the Level enable
    /// objects for this step index, and sets the HUD text. The HUD update is skipped when no
    /// GameSceneController instance exists.
    /// </summary>
    void UpdateTask()
    {
        currentTask = totalTasksInLevel[currentTaskId];
        selectedLevel.EnableTaskObjects(currentTaskId);
       
        if (GameSceneController.instance)
        {
            GameSceneController.instance.hudController.UpdateTaskText(GetTaskString());
        }
    }
    /// <summary>
    /// Example with three steps: completing steps 0 and 1 raises currentTaskId to 2 and shows step
    /// 2. Completing step 2 raises it to 3, which equals Count, so GameCompleted runs instead of
    /// UpdateTask. Any task other than the current one fails the game, even if it comes later in
    /// the list.
    /// </summary>
    public void TaskCompleted(TasksToDo completedtask)
    {
        if (CheckForTask(completedtask))
        {
            currentTaskId++;
            // The sound plays for intermediate steps and for the final one alike.
            PlayAchievementSound();
            if (currentTaskId>=totalTasksInLevel.Count)
            {
                if (GameSceneController.instance)
                {
                    GameSceneController.instance.GameCompleted();
                }
            }
            else
            {
                UpdateTask();
            }

        }
        else
        {
            if (GameSceneController.instance)
            {
                GameSceneController.instance.hudController.GameFail("You haven't completed the task with given condition. Try again... ");
                GameSceneController.instance.StopGameIsEnded();
            }
        }
    }
    /// <summary>
    /// Uses exact enum equality, so a general task such as KillACivilian does not satisfy
    /// KillCivilianWithSword, and the reverse also fails.
    /// </summary>
    bool CheckForTask(TasksToDo completedTask)
    {
        if (currentTask == completedTask)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps the current task to its HUD text. none matches no branch, so it returns whatever text
    /// was stored last, which is null if nothing was ever assigned.
    /// </summary>
    string GetTaskString()
    {
        if (currentTask == TasksToDo.GetSword)
        {
            currentTaskString = "Get A Sword.";
        }
        else if(currentTask == TasksToDo.GetABow)
        {
            currentTaskString = "Get A Bow.";
        }
        else if(currentTask == TasksToDo.GetARifle)
        {
            currentTaskString = "Get A Rifle.";
        }
        else if(currentTask == TasksToDo.GetAPistol)
        {
            currentTaskString = "Get A Pistol.";
        }
        else if(currentTask == TasksToDo.GoToBagger)
        {
            currentTaskString = "Meet A Bagger.";
        }
        else if(currentTask == TasksToDo.KillACivilian)
        {
            currentTaskString = "Kill A Civilian.";
        }
        else if(currentTask == TasksToDo.GoToAShop)
        {
            currentTaskString = "Meet A ShopKeeper.";
        }
        else if(currentTask == TasksToDo.KillASolider)
        {
            currentTaskString = "Kill A Soldier.";
        }
        else if (currentTask == TasksToDo.GetAKey)
        {
            currentTaskString = "Find A key.";
        }
        else if(currentTask == TasksToDo.KillCivilianWithSword)
        {
            currentTaskString = "Kill Civilian With Sword.";
        }
        else if (currentTask == TasksToDo.KillCivilianWithBow)
        {
            currentTaskString = "Kill Civilian With Bow.";
        }
        else if (currentTask == TasksToDo.KillCivilianWithRifle)
        {
            currentTaskString = "Kill Civilian With Rifle.";
        }
        else if (currentTask == TasksToDo.KillCivilianWithPistol)
        {
            currentTaskString = "Kill Civilian With Pistol.";
        }
        else if (currentTask == TasksToDo.KillEnemyWithSowrd)
        {
            currentTaskString = "Kill Enemy With Sword.";
        }
        else if (currentTask == TasksToDo.KillEnemyWithBow)
        {
            currentTaskString = "Kill Enemy With Bow.";
        }
        else if (currentTask == TasksToDo.KillEnemyWithRifle)
        {
            currentTaskString = "Kill Enemy With Rifle.";
        }
        else if (currentTask == TasksToDo.KillEnemyWithPistol)
        {
            currentTaskString = "Kill Enemy With Pistol.";
        }
        else if (currentTask == TasksToDo.TakeDownEnemy)
        {
            currentTaskString = "TakeDown An Enemy.";
        }
        else if (currentTask == TasksToDo.TakeDownCivilian)
        {
            currentTaskString = "TakeDown A Civilian.";
        }
        else if (currentTask == TasksToDo.KillCivilianWithoutAnyArmour)
        {
            currentTaskString = "Kill Civilian With Punches.";
        }
        else if (currentTask == TasksToDo.KillEnemyWithoutAnyArmour)
        {
            currentTaskString = "Kill Enemy With Punches.";
        }
        return currentTaskString;
    }
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index lies in 0..Length-1.
    /// An empty clip array still throws when indexed.
    /// </summary>
    public void PlayAchievementSound()
    {
       
         audioSource.PlayOneShot(achievementsSounds[Random.Range(0, achievementsSounds.Length)]);
        
    }
    
    /// <summary>
    /// PlayOneShot layers the clip over anything this source is already playing without stopping
    /// it.
    /// </summary>
    public void PlaySound(AudioClip soundToPlay)
    {
        audioSource.PlayOneShot(soundToPlay);
    }
    
}
