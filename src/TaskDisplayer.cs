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
		// A negative count hides the label without changing its text. A count of zero updates the
		// text first, then hides.
		if(count < 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			// The cases follow TaskList's underlying values 0-5. Any other value leaves the text
			// unchanged.
			switch((int)taskList)
			{
			case 0:
				taskText.text = string.Format("Perform {0} Chopper", count);
				break;
			case 1:
				taskText.text = string.Format("Perform {0} Rotate 360", count);
				break;
			case 2:
				taskText.text = string.Format("Perform {0} Twister", count);
				break;
			case 3:
				taskText.text = string.Format("Break {0} Objects", count);
				break;
			case 4:
				taskText.text = string.Format("Crush {0} Cars", count);
				break;
			case 5:
				taskText.text = string.Format("Jump {0}", count);
				break;
			}

			if(count <= 0)
				gameObject.SetActive(false);
		}
	}
}
