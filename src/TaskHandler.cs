using UnityEngine;

public class TaskHandler : MonoBehaviour
{
    public Task task;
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

        if(GameController.instance)
        {
            GameController.instance.TaskAccomplished(true, task, 1);
            // Marked done only after reporting, so a call made with no GameController present can
            // still report later.
            isTaskCompleted = true;
        }
    }
}
