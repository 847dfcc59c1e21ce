/*
 * Tags a scene object with one task type and reports that task to GameSceneController only the
 * first time TaskCompleted runs.
 */
using UnityEngine;

public class TaskType : MonoBehaviour
{
    public TaskManager.TasksToDo task;
    bool isTaskCompleted;

    void Start () {
		
	}

   public void TaskCompleted()
    {
        if (isTaskCompleted)
        {
            return;
        }
        isTaskCompleted = true;
        if (GameSceneController.instance)
        {
            GameSceneController.instance.TaskAchieved(task);
        }
    }
}
