using UnityEngine;

/// <summary>
/// Keeps the level's tasks. Each task's count starts as its target and then shows what remains;
/// a task is done once nothing remains, and the tasks done are the level's stars.
/// </summary>
public class TaskManager : MonoBehaviour
{
	public TaskDisplayer[] tasks;
	private int[] iTargets;

	void Awake ()
	{
		iTargets = new int[tasks.Length];
		for(int i = 0; i < tasks.Length; i++)
		{
			iTargets[i] = tasks[i].count;
		}
	}

	public void SetTaskCounter(TaskList task, int done)
	{
		for(int i = 0; i < tasks.Length; i++)
		{
			if(tasks[i].taskList == task)
			{
				tasks[i].count = iTargets[i] - done;
				tasks[i].DisplayTask();
			}
		}
	}

	public int GetTaskCount()
	{
		int iDone = 0;
		for(int i = 0; i < tasks.Length; i++)
		{
			if(tasks[i].count <= 0)
			{
				iDone++;
			}
		}
		return iDone;
	}
}
