using UnityEngine;

/// <summary>
/// A level's ordered objectives and, per objective, the scene object that holds what it needs.
/// </summary>
public class Level : MonoBehaviour
{
    /// <summary>
    /// Mirrors TaskManager.TasksToDo by name.
    /// </summary>
    public enum LevelTasks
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

    public int totalTasks;
    public LevelTasks[] levelTasks;
    /// <summary>
    /// Index i holds the objects of objective i, in TaskManager's order.
    /// </summary>
    public GameObject[] taskObjects;

    public void EnableTaskObjects(int taskId)
    {
        for (int i = 0; i < taskObjects.Length; i++)
        {
            taskObjects[i].SetActive(i == taskId);
        }
    }
}
