/*
 * Writes a task description with its count into the label cached in Start, choosing the wording by
 * taskList, and hides the object once the count is used up.
 */
using UnityEngine;

public class TaskDisplayer : MonoBehaviour
{
	public TaskList taskList;
	public int count;
	public int taskNum;
	UILabel taskText;

	// Use this for initialization
	void Start ()
	{
		taskText = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        
	}

	public void DisplayTask()
	{
		// A negative count hides the object and leaves the text as it was.
		if(count < 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			// Any other value leaves the text unchanged.
			switch(taskList)
			{
			case TaskList.Chopper:
				taskText.text = string.Format("Perform {0} Chopper", count);
				break;
			case TaskList.Rotate360:
				taskText.text = string.Format("Perform {0} Rotate 360", count);
				break;
			case TaskList.Twister:
				taskText.text = string.Format("Perform {0} Twister", count);
				break;
			case TaskList.BreakObjects:
				taskText.text = string.Format("Break {0} Objects", count);
				break;
			case TaskList.CrushCars:
				taskText.text = string.Format("Crush {0} Cars", count);
				break;
			case TaskList.Distance:
				// Distance shows only the number after "Jump".
				taskText.text = string.Format("Jump {0}", count);
				break;
			}

			// A count of zero still writes the text, such as "Break 0 Objects", before the object
			// is hidden.
			if(count <= 0)
				gameObject.SetActive(false);
		}
	}
}
