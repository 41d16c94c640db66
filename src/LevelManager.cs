/*
 * Runs one level: picks the mode from GlobalVars.iCurrentLevel (crush cars, long jump, or a race
 * against AI vehicles), spawns the selected rider and, in races, the AI, then drives that mode's
 * HUD each frame. Start configures the mode and calls SetupRamps, which replaces the placeholder
 * player, resets InGameScript, places the AI around the player and aims the camera. Update fills
 * progress bars, ranks the player against the AI, and counts down the crush timer or measures jump
 * distance. RespawnLevel and both SetRespawn overloads share respawnPos and respawnMoney; the
 * win-status methods read the counters kept by Update and IncrementCarCrushCount.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour
{
	private InGameScript inGameScript;
	private TaskManager taskManager;
	private FireworksStarter fireworksStarter;
	
	/// <summary>
	/// Spawn point found by the PlayerStartPos tag; every rider is instantiated here, and
	/// RespawnLevel then moves it to respawnPos.
	/// </summary>
	private Transform tPlayerPos;
	/// <summary>
	/// AI prefabs; SpawnAIVehicles reorders this array in place and has only four start positions,
	/// so more than four entries would index past startingPositions.
	/// </summary>
	public GameObject[] AIVehicles;
	/// <summary>
	/// Live AI instances, index-matched to AIVehicles and sized once in Start.
	/// </summary>
	private GameObject[] goAIVehicles;
	private RacePositionManager racePositionManager;
	/// <summary>
	/// Gate for SortRacePositions in Update; SpawnAIVehicles sets it, so ranking only starts after
	/// the first spawn.
	/// </summary>
	private bool checkRacePosition;
	
	/// <summary>
	/// Rider prefabs indexed by GlobalVars.iSelectedRider.
	/// </summary>
	public GameObject[] Player = new GameObject[4];
	
	private Transform tFinishPoint;
	
	private GameObject goPlayer;
	
	private Transform tPlayer;
	private Transform tMainCamera;
	
	public UISlider levelProg;
	public UISlider levelCheckpoint;
	public GameObject levelProgAIParent;
	/// <summary>
	/// One slider per child of levelProgAIParent; slot i shows the progress of goAIVehicles[i].
	/// </summary>
	private UISlider[] levelProgAI;
	
	/// <summary>
	/// Checkpoint used by RespawnLevel: the position and the money total to restore.
	/// </summary>
	private Vector3 respawnPos;
	private int respawnMoney;
	
	public UILabel timerText;
	public UILabel crushText;
	public UILabel distanceText;
	/// <summary>
	/// Seconds left in crush mode; only the crush branches set it and count it down.
	/// </summary>
	private float timer;
	/// <summary>
	/// Jump distance in world x units past JumpStartPos, shown with an ft suffix.
	/// </summary>
	private float distance;
	
	private int crushTarget;
	private int crushCurrent;
	
	private int distanceTarget;
	private Vector3 jumpStartPos;
	
	/// <summary>
	/// Per-slot speed bounds filled by SetAISpeedLimits; in every case slot 0 holds the fastest
	/// range.
	/// </summary>
	private float[] aiSpeedMin = new float[4];
	private float[] aiSpeedMax = new float[4];
	
	/// <summary>
	/// Rider index SetupRamps uses when iSelectedRider is below zero, so it must be a valid Player
	/// index.
	/// </summary>
	public int tempVehicleNum;
	
	/// <summary>
	/// False in crush and jump levels; every AI spawn, start and ranking step checks it.
	/// </summary>
	private bool bSpawnAI = true;
	
	// Use this for initialization
	void Start ()
	{
		inGameScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<InGameScript>();
		taskManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<TaskManager>();
		tPlayerPos = GameObject.FindGameObjectWithTag("PlayerStartPos").transform;
		// A first player is spawned from slot 0 only so tPlayer is valid; SetupRamps destroys it
		// and spawns the selected rider.
		goPlayer = Instantiate(Player[0], tPlayerPos.position, Player[0].transform.rotation) as GameObject;
		tPlayer = goPlayer.transform;
		
		tMainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		
		tFinishPoint = GameObject.Find("FinishPoint").transform;
		fireworksStarter = tFinishPoint.FindChild("FireworksParent").GetComponent<FireworksStarter>();
		
		respawnPos = Vector3.zero;
		respawnMoney = 0;
		
		levelProgAI = new UISlider[levelProgAIParent.transform.childCount];
		
		for(int i=0;i<levelProgAI.Length;i++)
		{
			levelProgAI[i]=levelProgAIParent.transform.GetChild(i).GetComponent<UISlider>();
		}
		
		//get current level
		string levelname=Application.loadedLevelName;
		// Remove(0,6) drops the first six characters of the scene name and parses the rest, so a
		// suffix of 12 gives currentLevel 12 and, if no level was preselected, iCurrentLevel 11; a
		// non-numeric suffix makes int.Parse throw.
		int currentLevel = int.Parse(levelname.Remove(0,6));
		if(GlobalVars.iCurrentLevel<0)
		{
			GlobalVars.iCurrentLevel = currentLevel - 1;
		}
		
		//prototype/demo specific
		if(GlobalVars.iCurrentLevel==4 ||
			GlobalVars.iCurrentLevel==10 ||
			GlobalVars.iCurrentLevel==16 ||
			GlobalVars.iCurrentLevel==22 ||
			GlobalVars.iCurrentLevel==28)
		{
			//crush cars
			bSpawnAI = false;
			// Crush mode covers indices 4, 10, 16, 22 and 28, every sixth from 4; these flags
			// choose the branch Update runs.
			GlobalVars.bCrushCars = true;
			GlobalVars.bLongJump = false;
			
			if(GlobalVars.iCurrentLevel==4)
			{
				// Timer is in seconds, e.g. index 4 gives 60 seconds to crush 50 cars.
				timer=60;
				crushTarget=50;
				GlobalVars.crushTarget = 50;
			}
			else if(GlobalVars.iCurrentLevel==10)
			{
				timer=70;
				crushTarget=55;
				GlobalVars.crushTarget = 55;
			}
			else if(GlobalVars.iCurrentLevel==16)
			{
				timer=75;
				crushTarget=65;
				GlobalVars.crushTarget = 65;
			}
			else if(GlobalVars.iCurrentLevel==22)
			{
				timer=85;
				crushTarget=80;
				GlobalVars.crushTarget = 80;
			}
			else if(GlobalVars.iCurrentLevel==28)
			{
				timer=120;
				crushTarget=100;
				GlobalVars.crushTarget = 100;
			}
			
			// CeilToInt shows a partial second as a whole one, e.g. 59.2 displays as 60.
			timerText.text="Time Left: "+Mathf.CeilToInt(timer);
			crushText.text="Crush: "+crushCurrent+"/"+crushTarget;
			
			timerText.gameObject.SetActive(true);
			crushText.gameObject.SetActive(true);
			distanceText.gameObject.SetActive(false);
			levelProgAIParent.SetActive(false);
		}
		else if(GlobalVars.iCurrentLevel==5 ||
			GlobalVars.iCurrentLevel==11 ||
			GlobalVars.iCurrentLevel==17 ||
			GlobalVars.iCurrentLevel==23 ||
			GlobalVars.iCurrentLevel==29)
		{
			//long jump
			bSpawnAI = false;
			GlobalVars.bCrushCars = false;
			// Long jump covers indices 5, 11, 17, 23 and 29, the index after each crush level.
			GlobalVars.bLongJump = true;
			
			timerText.gameObject.SetActive(false);
			crushText.gameObject.SetActive(false);	
			
			// The scene must contain Levels/JumpStartPos; distance is measured along x from it.
			jumpStartPos = GameObject.Find("Levels/JumpStartPos").transform.position;
			distance = 0;
			
			if(GlobalVars.iCurrentLevel==5)
			{
				distanceTarget = 135;
			}
			else if(GlobalVars.iCurrentLevel==11)
			{
				distanceTarget = 200;
			}
			else if(GlobalVars.iCurrentLevel==17)
			{
				distanceTarget = 350;
			}
			else if(GlobalVars.iCurrentLevel==23)
			{
				distanceTarget = 500;
			}
			else if(GlobalVars.iCurrentLevel==29)
			{
				distanceTarget = 700;
			}
			
			GlobalVars.jumpTarget = distanceTarget;
			
			// F2 gives two decimals, e.g. 0.00/135ft at the start of index 5.
			distanceText.text=distance.ToString("F2")+"/"+distanceTarget+"ft";
			distanceText.gameObject.SetActive(true);
			levelProgAIParent.SetActive(false);
		}
		else
		{
			//release prototype
			bSpawnAI = true;
			// Every other index is a race with AI opponents and AI progress bars.
			GlobalVars.bCrushCars = false;
			GlobalVars.bLongJump = false;
			
			timerText.gameObject.SetActive(false);
			crushText.gameObject.SetActive(false);	
			distanceText.gameObject.SetActive(false);
			levelProgAIParent.SetActive(true);
		}
		
		if(bSpawnAI)
		{
			goAIVehicles = new GameObject[AIVehicles.Length];
			
			for(int i=0;i<goAIVehicles.Length;i++)
			{		
				// These first instances sit at the origin only until SetupRamps, through
				// SpawnAIVehicles, destroys them and respawns them at the start line.
				goAIVehicles[i] = Instantiate(AIVehicles[i],Vector3.zero,Quaternion.identity) as GameObject;
			}
		}
		
		// Must follow the mode setup, since SetupRamps reads bSpawnAI and iSelectedRider.
		SetupRamps(GlobalVars.iCurrentLevel);
		if(GlobalVars.iSelectedRider<0)
		{
			GlobalVars.iSelectedRider = 0;
		}
		
		// Update only ranks the player while iLevelMoney stays at or below zero, so ranking stops
		// once level money turns positive.
		GlobalVars.raceEndPos = 0;
		GlobalVars.iLevelMoney = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(inGameScript.bReset)
		{
			// Fireworks are stopped on every frame InGameScript reports a reset.
			fireworksStarter.StopFireworks();
		}
		
		//level progress
		if (tPlayer)
		{
			// Progress is the body's x divided by the finish point's x, e.g. a body at 150 and a
			// finish at 300 give 0.5; this assumes the track runs along positive x from near zero.
			levelProg.value = tPlayer.FindChild("Body").position.x / tFinishPoint.position.x;
		}
		
		if(checkRacePosition&&GlobalVars.iLevelMoney<=0) SortRacePositions();
		
		//countdown
		if(GlobalVars.bCrushCars)
		{
			// The clock only runs while the vehicle is controllable, so time before the start or
			// after control is removed does not count.
			if(VehicleController.isControllable)
			{
				if(timer>0)
				{
					timer-=Time.deltaTime;
					timerText.text="Time Left: "+Mathf.CeilToInt(timer);
				}
				else
				{
					// The finish check makes the out-of-time step run once: it sets the finish
					// status and copies the crush count to GlobalVars.
					if(!inGameScript.GetFinishStatus())
					{
						timer=0;
						timerText.text="Time Left: 0";
						inGameScript.SetFinishStatus(true);
						GlobalVars.crushCurrent = crushCurrent;
					}
					
				}
				
				// The task counter is refreshed every controllable frame, not only when a car is
				// crushed.
				taskManager.SetTaskCounter(TaskList.CrushCars,crushCurrent);
			}
		}
		else if(GlobalVars.bLongJump)
		{
			if(VehicleController.isControllable)
			{
				//measure distance
				if(goPlayer!=null)
				{
					// Distance is the body's x minus the jump start x; it is stored even when
					// negative, but only positive values update the label, crash check,
					// GlobalVars.jumpCurrent and the mission counter, which rounds up, e.g. 134.2
					// gives 135.
					distance = goPlayer.GetComponent<VehicleController>().body.transform.position.x-jumpStartPos.x;
					if(distance>0)
					{
						distanceText.text=distance.ToString("F2")+"/"+distanceTarget+"ft";
						
						// A stunt crash only ends the level once the player has passed the jump
						// start.
						if(VehicleController.bStuntCrash)
						{
							//player has crashed, end level
							inGameScript.SetFinishStatus(true);
						}
						
						//for calculating cash
						GlobalVars.jumpCurrent = distance;
						
						//update missions
						taskManager.SetTaskCounter(TaskList.Distance,Mathf.CeilToInt(distance));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears isReady while it swaps the placeholder player for the selected rider, resets
	/// InGameScript with control disabled, records the start as the respawn point, respawns the AI
	/// and sets the camera, then sets isReady again.
	/// </summary>
	private void SetupRamps(int levelNum)
	{
		VehicleController.isReady = false;
		
		Destroy(goPlayer);
		
		if(GlobalVars.iSelectedRider<0)
		{
			GlobalVars.iSelectedRider = tempVehicleNum;
		}
		
		goPlayer = Instantiate(Player[GlobalVars.iSelectedRider], tPlayerPos.transform.position, Player[GlobalVars.iSelectedRider].transform.rotation) as GameObject;
		goPlayer.SetActive(true);
		tPlayer = goPlayer.transform;
		tPlayer.position = tPlayerPos.position;
		
		//disable vehicle control first
		VehicleController.isControllable = false;
		
		//reset player
		inGameScript.ResetAll();
		
		//reset respawn position
		respawnPos = tPlayer.position;
		// With zero saved, a respawn before any checkpoint sets the money total back to zero.
		respawnMoney = 0;
		
		//reposition AI, after destroying current AI's
		SpawnAIVehicles(tPlayer.position);
		
		//set camera's initial position
		Vector3 cameraInitialPosition = new Vector3(-10,5,-7);
		tMainCamera.position = cameraInitialPosition;
		// The camera and CameraTarget's shared initial position get the same point.
		CameraTarget.v3InitialPosition = cameraInitialPosition;
		
		//reassign camera's target
		Camera.main.GetComponent<SmoothFollow>().target = tPlayer.FindChild("Body/CameraTarget").transform;
		
		VehicleController.isReady = true;
		// SetInitialCam finishes the camera setup two frames later.
		StartCoroutine(SetInitialCam());
		
		// SortRacePositions writes to this component on the current player, so it is fetched again
		// whenever the player is replaced.
		racePositionManager = tPlayer.GetComponent<RacePositionManager>();
	}
	
	/// <summary>
	/// Waits for the end of two frames, then reassigns the follow target to the current player and
	/// fixes distance 10, height 1.5 and zero rotation.
	/// </summary>
	IEnumerator SetInitialCam()
	{
		//need to wait a while before setting camera to initial position
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		tMainCamera.GetComponent<SmoothFollow>().target = tPlayer.FindChild("Body/CameraTarget").transform;
		tMainCamera.GetComponent<SmoothFollow>().distance=10f;
		tMainCamera.GetComponent<SmoothFollow>().height=1.5f;
		tMainCamera.eulerAngles=new Vector3(0,0,0);
	}
	
	/// <summary>
	/// Replaces the crashed player with a new one at respawnPos, restores the money saved with that
	/// checkpoint, clears the static crash flags, stops fireworks and resets the camera; the AI
	/// vehicles are left where they are.
	/// </summary>
	public void RespawnLevel()
	{
		//used when player crashes after starting to race
		GlobalVars.bRespawn = true;
		
		//destroy old player model, spawn new one at new spawn point
		
		Destroy(goPlayer);
		
		goPlayer = Instantiate(Player[GlobalVars.iSelectedRider], tPlayerPos.transform.position, Player[GlobalVars.iSelectedRider].transform.rotation) as GameObject;
		tPlayer = goPlayer.transform;
		tPlayer.position = respawnPos;
		
		// Passes respawnMoney minus the current money, e.g. 120 current and 80 saved give -40,
		// bringing the total back to the checkpoint amount.
		inGameScript.IncrementCurrentMoney(-inGameScript.GetCurrentMoney()+respawnMoney);
		
		VehicleController.crash = false;
		VehicleController.crashed = false;
		
		fireworksStarter.StopFireworks();

		//set camera (and camera's target) to initial position
		Vector3 cameraInitialPosition = new Vector3(-10,5,-7);
		tMainCamera.position = cameraInitialPosition;
		CameraTarget.v3InitialPosition = cameraInitialPosition;
		tMainCamera.GetComponent<SmoothFollow>().distance=10f;
		tMainCamera.GetComponent<SmoothFollow>().height=1.5f;
		tMainCamera.eulerAngles=new Vector3(0,0,0);
		
		//only for respawn; for blinking vehicle
		goPlayer.GetComponent<VehicleController>().BlinkVehicle();
		// The camera is set right away and again two frames later by SetInitialCam.
		StartCoroutine(SetInitialCam());
				
		racePositionManager = tPlayer.GetComponent<RacePositionManager>();
	}
	
	/// <summary>
	/// Records an explicit respawn point together with the money held at that moment.
	/// </summary>
	public void SetRespawn(Vector3 pos)
	{
		respawnPos = pos;
		respawnMoney = inGameScript.GetCurrentMoney();
	}
	
	/// <summary>
	/// Uses the player's body position raised 2 units, e.g. a body at (50, 1, 0) gives (50, 3, 0).
	/// </summary>
	public void SetRespawn()
	{
		//sets respawn position & current money to currently chosen respawn location
		//set spawn position at gameplay instead of choosing spot
		respawnPos = tPlayer.GetComponent<VehicleController>().body.position + new Vector3(0,2,0);
		respawnMoney = inGameScript.GetCurrentMoney();
	}
	
	/// <summary>
	/// Does nothing in crush and jump levels, where goAIVehicles is never created.
	/// </summary>
	public void StartAIVehicles()
	{
		//sets AI vehicles to isControllable = true
		if(bSpawnAI)
		{
			for(int i=0;i<goAIVehicles.Length;i++)
			{		
				if(!goAIVehicles[i].GetComponent<AIVehicleController>().bFinished)
				{
					goAIVehicles[i].GetComponent<AIVehicleController>().isControllable = true;
				}
				// Vehicles that already finished stay uncontrollable, but every vehicle's body
				// drag is reset to 0.
				goAIVehicles[i].GetComponent<AIVehicleController>().body.drag = 0f;
			}
		}
	}
	
	private void DestroyAIVehicles()
	{
		for(int i=0;i<goAIVehicles.Length;i++)
		{		
			Destroy(goAIVehicles[i]);
		}
	}
	
	/// <summary>
	/// Destroys the current AI, then places new ones in a line around the player with speeds drawn
	/// for this level; it sets checkRacePosition even without AI, so SortRacePositions still
	/// reports first place.
	/// </summary>
	private void SpawnAIVehicles(Vector3 playerPos)
	{
		if(bSpawnAI)
		{
			//destroy old ones
			DestroyAIVehicles();
			
			//reset position to player position
			Vector3[] startingPositions = new Vector3[4];
			float posOffsetX = 3f;
			
			// Slot 0 starts 3 units ahead and slots 1 to 3 at 3, 6 and 9 behind, each nudged in z;
			// a player at (0,0,0) gives (3,0,0.4), (-3,0,0.5), (-6,0,0.6) and (-9,0,0.7).
			startingPositions[0] = playerPos + new Vector3(posOffsetX,0,0.4f);
			startingPositions[1] = playerPos - new Vector3(posOffsetX*1,0,-0.5f);
			startingPositions[2] = playerPos - new Vector3(posOffsetX*2,0,-0.6f);
			startingPositions[3] = playerPos - new Vector3(posOffsetX*3,0,-0.7f);
			
			float[] speedNumber = new float[4];
			
			// Bounds must be set before drawing; for a level index with no case they keep earlier
			// values, zero on a fresh component.
			SetAISpeedLimits();
			
			for(int i=0;i<speedNumber.Length;i++)
			{
				// Each slot draws a float within its own range, e.g. slot 0 on index 0 gets 31 to
				// 32.
				speedNumber[i] = Random.Range(aiSpeedMin[i],aiSpeedMax[i]);
			}
			
			//shuffle speed
			int rnd;
			for (int t = 0; t < speedNumber.Length; t++ )
			{
				// With ints, Random.Range(0,t) returns 0 to t-1, so each step from t=1 swaps slot
				// t with an earlier slot; at t=0 it returns 0 and no swap happens.
				rnd = Random.Range(0,t);
				if( rnd != t)
				{
					float temp = speedNumber[t];
					speedNumber[t] = speedNumber[rnd];
					speedNumber[rnd] = temp;
				}
				// A second, separate draw reorders the prefabs, so the fastest speed is not tied
				// to one vehicle model; it changes AIVehicles itself, so the order carries into
				// later spawns.
				rnd = Random.Range(0,t);
				if( rnd != t)
				{
					GameObject temp = AIVehicles[t];
					AIVehicles[t] = AIVehicles[rnd];
					AIVehicles[rnd] = temp;
				}
			}
			
			for(int i=0;i<AIVehicles.Length;i++)
			{		
				// Each AI uses its prefab's rotation and its slot's start position, and is
				// activated before its speed is set.
				goAIVehicles[i] = Instantiate(AIVehicles[i],startingPositions[i],AIVehicles[i].transform.rotation) as GameObject;
				goAIVehicles[i].SetActive(true);
				goAIVehicles[i].GetComponent<AIVehicleController>().speed = speedNumber[i];
			}
		}
		
		checkRacePosition=true;
	}
	
	/// <summary>
	/// Updates the AI progress bars and ranks the player by counting AI vehicles whose first child
	/// is further along x.
	/// </summary>
	private void SortRacePositions()
	{
		if(!bSpawnAI)
		{
			// Without AI the player is always first.
			GlobalVars.raceEndPos = 1;
			racePositionManager.SetPosition(0);
			return;
		}

		// levelProgAI must not have more sliders than there are AI vehicles.
		for(int i=0;i<levelProgAI.Length;i++)
		{
			//set AI vehicle's level progress bar
			levelProgAI[i].value = goAIVehicles[i].transform.GetChild(0).transform.position.x/tFinishPoint.position.x;
		}
		
		checkRacePosition = false;
		
		//count AI vehicles ahead of player
		int checkValue = 0;
		
		for(int i=0;i<goAIVehicles.Length;i++)
		{
			// Equal x does not count as ahead. Example: player at 100 and AI at 120, 90, 130 and
			// 50 give checkValue 2, raceEndPos 3 and SetPosition(2).
			if(tPlayer.GetChild(0).transform.position.x<goAIVehicles[i].transform.GetChild(0).transform.position.x)
			{
				checkValue++;
			}
		}
		
		//use checkValue (0-4) to display rank
		GlobalVars.raceEndPos = checkValue+1;
		racePositionManager.SetPosition(checkValue);
		
		checkRacePosition=true;
	}
	
	/// <summary>
	/// Fills the four speed ranges for race levels; each higher race index gets faster ranges, and
	/// crush and jump indices have no case since they spawn no AI.
	/// </summary>
	private void SetAISpeedLimits()
	{
		switch(GlobalVars.iCurrentLevel)
		{
			case 0:
					aiSpeedMin[0]=31f;
					aiSpeedMax[0]=32f;
					aiSpeedMin[1]=30f;
					aiSpeedMax[1]=31f;
					aiSpeedMin[2]=27f;
					aiSpeedMax[2]=29f;
					aiSpeedMin[3]=25f;
					aiSpeedMax[3]=27f;
					break;
			case 1:
					aiSpeedMin[0]=34f;
					aiSpeedMax[0]=35f;
					aiSpeedMin[1]=33f;
					aiSpeedMax[1]=34f;
					aiSpeedMin[2]=30f;
					aiSpeedMax[2]=32f;
					aiSpeedMin[3]=28f;
					aiSpeedMax[3]=30f;
					break;
			case 2:
					aiSpeedMin[0]=36f;
					aiSpeedMax[0]=37f;
					aiSpeedMin[1]=35f;
					aiSpeedMax[1]=36f;
					aiSpeedMin[2]=33f;
					aiSpeedMax[2]=35f;
					aiSpeedMin[3]=31f;
					aiSpeedMax[3]=33f;
					break;
			case 3:
					aiSpeedMin[0]=38f;
					aiSpeedMax[0]=39f;
					aiSpeedMin[1]=37f;
					aiSpeedMax[1]=38f;
					aiSpeedMin[2]=35f;
					aiSpeedMax[2]=36f;
					aiSpeedMin[3]=33f;
					aiSpeedMax[3]=35f;
					break;
			case 6:
					aiSpeedMin[0]=42f;
					aiSpeedMax[0]=43f;
					aiSpeedMin[1]=41f;
					aiSpeedMax[1]=42f;
					aiSpeedMin[2]=39f;
					aiSpeedMax[2]=40f;
					aiSpeedMin[3]=37f;
					aiSpeedMax[3]=39f;
					break;
			case 7:
					aiSpeedMin[0]=44f;
					aiSpeedMax[0]=45f;
					aiSpeedMin[1]=42f;
					aiSpeedMax[1]=44f;
					aiSpeedMin[2]=40f;
					aiSpeedMax[2]=42f;
					aiSpeedMin[3]=38f;
					aiSpeedMax[3]=40f;
					break;
			case 8:
					aiSpeedMin[0]=45f;
					aiSpeedMax[0]=46f;
					aiSpeedMin[1]=43f;
					aiSpeedMax[1]=45f;
					aiSpeedMin[2]=41f;
					aiSpeedMax[2]=43f;
					aiSpeedMin[3]=39f;
					aiSpeedMax[3]=41f;
					break;
			case 9:
					aiSpeedMin[0]=46f;
					aiSpeedMax[0]=47f;
					aiSpeedMin[1]=45f;
					aiSpeedMax[1]=46f;
					aiSpeedMin[2]=43f;
					aiSpeedMax[2]=45f;
					aiSpeedMin[3]=41f;
					aiSpeedMax[3]=43f;
					break;
			case 12:
					aiSpeedMin[0]=49f;
					aiSpeedMax[0]=50f;
					aiSpeedMin[1]=48f;
					aiSpeedMax[1]=49f;
					aiSpeedMin[2]=46f;
					aiSpeedMax[2]=47f;
					aiSpeedMin[3]=45f;
					aiSpeedMax[3]=46f;
					break;
			case 13:
					aiSpeedMin[0]=50f;
					aiSpeedMax[0]=51f;
					aiSpeedMin[1]=49f;
					aiSpeedMax[1]=50f;
					aiSpeedMin[2]=47f;
					aiSpeedMax[2]=48f;
					aiSpeedMin[3]=46f;
					aiSpeedMax[3]=47f;
					break;
			case 14:
					aiSpeedMin[0]=52f;
					aiSpeedMax[0]=53f;
					aiSpeedMin[1]=51f;
					aiSpeedMax[1]=52f;
					aiSpeedMin[2]=49f;
					aiSpeedMax[2]=50f;
					aiSpeedMin[3]=48f;
					aiSpeedMax[3]=49f;
					break;
			case 15:
					aiSpeedMin[0]=53f;
					aiSpeedMax[0]=54f;
					aiSpeedMin[1]=52f;
					aiSpeedMax[1]=53f;
					aiSpeedMin[2]=51f;
					aiSpeedMax[2]=52f;
					aiSpeedMin[3]=50f;
					aiSpeedMax[3]=51f;
					break;
			case 18:
					aiSpeedMin[0]=56f;
					aiSpeedMax[0]=57f;
					aiSpeedMin[1]=55f;
					aiSpeedMax[1]=56f;
					aiSpeedMin[2]=54f;
					aiSpeedMax[2]=55f;
					aiSpeedMin[3]=53f;
					aiSpeedMax[3]=54f;
					break;
			case 19:
					aiSpeedMin[0]=57f;
					aiSpeedMax[0]=58f;
					aiSpeedMin[1]=56f;
					aiSpeedMax[1]=57f;
					aiSpeedMin[2]=55f;
					aiSpeedMax[2]=56f;
					aiSpeedMin[3]=54f;
					aiSpeedMax[3]=55f;
					break;
			case 20:
					aiSpeedMin[0]=58f;
					aiSpeedMax[0]=59f;
					aiSpeedMin[1]=57f;
					aiSpeedMax[1]=58f;
					aiSpeedMin[2]=56f;
					aiSpeedMax[2]=57f;
					aiSpeedMin[3]=55f;
					aiSpeedMax[3]=56f;
					break;
			case 21:
					aiSpeedMin[0]=59f;
					aiSpeedMax[0]=60f;
					aiSpeedMin[1]=58f;
					aiSpeedMax[1]=59f;
					aiSpeedMin[2]=57f;
					aiSpeedMax[2]=58f;
					aiSpeedMin[3]=56f;
					aiSpeedMax[3]=57f;
					break;	
			case 24:
					aiSpeedMin[0]=65f;
					aiSpeedMax[0]=66f;
					aiSpeedMin[1]=64f;
					aiSpeedMax[1]=65f;
					aiSpeedMin[2]=63f;
					aiSpeedMax[2]=64f;
					aiSpeedMin[3]=62f;
					aiSpeedMax[3]=63f;
					break;
			case 25:
					aiSpeedMin[0]=66f;
					aiSpeedMax[0]=67f;
					aiSpeedMin[1]=65f;
					aiSpeedMax[1]=66f;
					aiSpeedMin[2]=64f;
					aiSpeedMax[2]=65f;
					aiSpeedMin[3]=63f;
					aiSpeedMax[3]=64f;
					break;
			case 26:
					aiSpeedMin[0]=67f;
					aiSpeedMax[0]=68f;
					aiSpeedMin[1]=66f;
					aiSpeedMax[1]=67f;
					aiSpeedMin[2]=65f;
					aiSpeedMax[2]=66f;
					aiSpeedMin[3]=64f;
					aiSpeedMax[3]=65f;
					break;
			case 27:
					aiSpeedMin[0]=69f;
					aiSpeedMax[0]=70f;
					aiSpeedMin[1]=68f;
					aiSpeedMax[1]=69f;
					aiSpeedMin[2]=67f;
					aiSpeedMax[2]=68f;
					aiSpeedMin[3]=66f;
					aiSpeedMax[3]=67f;
					break;	
		}
	}
	
	/// <summary>
	/// Called per crushed car; keeps the label in step with the count Update reports to tasks.
	/// </summary>
	public void IncrementCarCrushCount()
	{
		crushCurrent+=1;
		crushText.text="Crush: "+crushCurrent+"/"+crushTarget;
	}
	
	/// <summary>
	/// True once crushCurrent reaches crushTarget, e.g. 50 of 50 on index 4; outside crush levels
	/// crushTarget stays 0, so it returns true.
	/// </summary>
	public bool GetCrushWinStatus()
	{
		if(crushCurrent>=crushTarget)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Compares the latest distance, which Update recomputes each controllable frame from the body
	/// position, so it reflects where the body is now rather than the best distance reached.
	/// </summary>
	public bool GetJumpWinStatus()
	{
		if(distance>=distanceTarget)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
