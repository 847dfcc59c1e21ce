using UnityEngine;

public class TaskHandler : MonoBehaviour
{
    public TaskManager.TasksToDo task;
    bool isTaskCompleted;
    public bool isUseThisTask = true;


    public void TaskCompleted()
    {
        if(!isUseThisTask)
        {
            return;
        }

        // Guards against reporting the same step twice on repeated triggers.
        if(isTaskCompleted)
        {
            return;
        }

        if(GameSceneController.instance)
        {
            GameSceneController.instance.TaskAchieved(task);
            // Marked done only after reporting, so a call made with no GameSceneController present can
            // still report later.
            isTaskCompleted = true;
        }
    }
}
