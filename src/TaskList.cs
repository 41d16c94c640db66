/// <summary>
/// The kinds of level task, in the order TaskDisplayer.DisplayTask switches on.
/// </summary>
public enum TaskList
{
	Chopper = 0,
	Rotate360 = 1,
	Twister = 2,
	BreakObjects = 3,
	CrushCars = 4,
	Distance = 5
}
