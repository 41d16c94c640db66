/*
 * Runs a vehicle garage screen in which the player browses six trucks, buys them and buys upgrades
 * for them. Ownership, upgrade levels and money are read from and written back to a
 * PlayerPrefsData component. Start and OnEnable both go through ResetGarage, which picks the truck
 * to show and then calls NextRider or PrevRider. Those methods move the index iCurRiderCount and
 * call SwitchRider, which rebuilds the models, labels, buttons and camera for that truck. Trucks
 * before iSuper1Num are bought with in-game money; the last two go through an in-app purchase
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSelection : MonoBehaviour {
	/// <summary>
	/// Prefix for the three upgrade price labels, so a price of 500 shows as "$ 500".
	/// </summary>
	private const string currency = "$ ";
	private PlayerPrefsData playerPrefsData;
	public GameObject boostUpgrade;
	public GameObject powerUpgrade;
	public GameObject wheelUpgrade;
	/// <summary>
	/// These three labels are taken in Start from the last child of each upgrade object.
	/// </summary>
	private UILabel boostPriceText;
	private UILabel powerPriceText;
	private UILabel wheelPriceText;
	/// <summary>
	/// Upgrade prices for the current truck. SetUpgrades computes them, and the Upgrade methods
	/// check against them, so they must be recomputed whenever the truck changes.
	/// </summary>
	private int iBoostPrice;
	private int iPowerPrice;
	private int iWheelPrice;
	public UITexture riderLeft;
	public UITexture riderRight;
	public GameObject bikePriceTxt;
	public GameObject[] bikeSpecs;
	public UILabel totalMoney;
	public UILabel bikePrice;

	public GameObject buyButton;
	public GameObject playButton;
	public GameObject lockImg;
	public GameObject noMoney;
	public GameObject fireworksL;
	public GameObject fireworksR;
	/// <summary>
	/// Index of the truck now shown, from 0 to iCharCount - 1. It indexes every per-truck array
	/// here.
	/// </summary>
	private int iCurRiderCount = 0;
	/// <summary>
	/// Set in Start to the first regular truck the player can afford but does not own; read by
	/// NewTruckAvailable.
	/// </summary>
	private int iNewTruckNum;
	public GameObject newTruckButton;

	public GameObject[] vehicles = new GameObject[6];
	public GameObject[] vehicle_0_Wheels = new GameObject[4];
	public GameObject[] vehicle_1_Wheels = new GameObject[4];
	public GameObject[] vehicle_2_Wheels = new GameObject[4];
	public GameObject[] vehicle_3_Wheels = new GameObject[4];
	/// <summary>
	/// Only trucks 0 to 3 have these swappable parts. Each parent holds four children, one per
	/// upgrade level 0 to 3, and only one child is active at a time.
	/// </summary>
	public Transform[] parentEngine = new Transform[4];
	public Transform[] parentBoost = new Transform[4];
	
	/// <summary>
	/// Copies of the saved upgrade levels for each truck. ResetGarage loads them, and the Upgrade
	/// methods increment them alongside the saved value.
	/// </summary>
	private int[] boostLevel = new int[6];
	private int[] powerLevel = new int[6];
	private int[] wheelLevel = new int[6];
	
	public GameObject[] wheelParticle;
	public GameObject[] powerParticle;
	public GameObject[] boostParticle;
	/// <summary>
	/// Ownership as this screen sees it. While a free super truck flag is set, only that truck
	/// counts as owned, whatever is saved.
	/// </summary>
	private bool[] bOwned = new bool[6];
	
	public static int[] iBikePrice = new int[6];
	private int iCharCount = 6;
	/// <summary>
	/// Trucks at indices 4 and 5 are the super trucks. They are bought through in-app purchase
	/// rather than with in-game money.
	/// </summary>
	private int iSuper1Num = 4;
	private int iSuper2Num = 5;
	
	/// <summary>
	/// In Unity, OnEnable runs before Start on the first activation. This flag makes that first
	/// OnEnable skip ResetGarage, because playerPrefsData is not assigned until Start.
	/// </summary>
	private bool first = true;
	
	/// <summary>
	/// Camera position for each truck index. Indices 4 and 5 use their own positions.
	/// </summary>
	private Vector3[] camPosition = new Vector3[6];
	
	void Start(){
		playerPrefsData = GameObject.FindGameObjectWithTag("Cake").GetComponent<PlayerPrefsData>();
		// The price label must be the last child of each upgrade object. SetUpgrades relies on
		// child 1 holding the level indicators.
		boostPriceText = boostUpgrade.transform.GetChild(boostUpgrade.transform.childCount - 1).GetComponent<UILabel>();
		powerPriceText = powerUpgrade.transform.GetChild(powerUpgrade.transform.childCount - 1).GetComponent<UILabel>();
		wheelPriceText = wheelUpgrade.transform.GetChild(wheelUpgrade.transform.childCount - 1).GetComponent<UILabel>();
		
		iBikePrice[0] = 0;
		iBikePrice[1] = 3500;
		iBikePrice[2] = 7000;
		iBikePrice[3] = 15000;
		iBikePrice[4] = 99999;
		iBikePrice[5] = 999999;
		
		camPosition[0] = new Vector3(-2.6f, -1.87f, 17.49f);
		camPosition[1] = new Vector3(-2.6f, -1.87f, 17.49f);
		camPosition[2] = new Vector3(-2.6f, -1.87f, 17.49f);
		camPosition[3] = new Vector3(-2.6f, -1.87f, 17.49f);
		camPosition[4] = new Vector3(-4.24f, 0.83f, 23.21f);
		camPosition[5] = new Vector3(-5.13f, -0.57f, 25.94f);
		
		// A free super truck award overrides saved ownership. Every other truck is locked, and the
		// awarded one becomes the selected truck.
		if (playerPrefsData.GetFreeSuperTruck1Status())
		{
			//lock all other Trucks
			for (int i=0; i<bOwned.Length; i++)
			{
				bOwned[i] = false;
			}
			//unlock first Super Truck
			bOwned[iSuper1Num] = true;
			lockImg.SetActive(true);
			GlobalVars.iSelectedRider = iSuper1Num;
		}
		else if (playerPrefsData.GetFreeSuperTruck2Status())
		{
			//lock all other Trucks
			for (int i=0; i<bOwned.Length; i++)
			{
				bOwned[i] = false;
			}
			//unlock 2nd Super Truck
			bOwned[iSuper2Num] = true;
			GlobalVars.iSelectedRider = iSuper2Num;
		}
		else
		{
			//unlock owned trucks
			for (int i=0; i<bOwned.Length; i++)
			{
				bOwned[i] = playerPrefsData.GetRiderOwnedStatus(i);
			}
			//check if selected truck is still owned
			if (GlobalVars.iSelectedRider >= 0 && playerPrefsData.GetRiderOwnedStatus(GlobalVars.iSelectedRider) == false)
			{
				GlobalVars.iSelectedRider = -1;
			}
			int iTotalCoins = playerPrefsData.GetTotalMoney();
			// Scans only regular trucks 1 to 3, and stops at the first that is affordable and not
			// yet owned. For example, with 8000 coins and only truck 0 owned, this picks truck 1.
			for (int i=1; i<iSuper1Num; i++)
			{
				if (iTotalCoins >= iBikePrice[i] && bOwned[i] == false)
				{
					iNewTruckNum = i;
					newTruckButton.SetActive(true);
					break;
				}
			}
		}
		
		buyButton.SetActive(false);
		playButton.SetActive(true);
		ResetGarage();
	}
	
	void OnEnable(){
		if (!first){
			ResetGarage();
		}
		first = false;
	}
	
	/// <summary>
	/// Reloads ownership, upgrade levels and money from prefs, then chooses which truck to display.
	/// Unless a GarageBlink flag is set, it shows the selected truck, or truck 0 when none is
	/// selected.
	/// </summary>
	private void ResetGarage(){
		playButton.SetActive(true);
		totalMoney.text = playerPrefsData.GetTotalMoney().ToString();
		
		for (int i=0;i<iCharCount;i++){
			if (playerPrefsData.GetFreeSuperTruck1Status()){
				//lock all other Trucks
				if (i == iSuper1Num)
				{
					bOwned[iSuper1Num] = true;
				}
				else
				{
					bOwned[i] = false;
				}
				lockImg.SetActive(true);
				GlobalVars.iSelectedRider = iSuper1Num;
			}
			else if (playerPrefsData.GetFreeSuperTruck2Status())
			{
				//lock all other Trucks
				if (i == iSuper2Num)
				{
					bOwned[iSuper2Num] = true;
				}
				else
				{
					bOwned[i] = false;
				}
				GlobalVars.iSelectedRider = iSuper2Num;
			}
			else
			{
				bOwned[i] = playerPrefsData.GetRiderOwnedStatus(i);
			}
			
			boostLevel[i] = playerPrefsData.GetVehicleBoostLevel(i);
			powerLevel[i] = playerPrefsData.GetVehiclePowerLevel(i);
			wheelLevel[i] = playerPrefsData.GetVehicleWheelLevel(i);
		}
		
		// Each GarageBlink flag forces a fixed starting truck. For example, bGarage2 sets the
		// index to 1, and NextRider moves it to 2 and runs SwitchRider. Both flags are cleared at
		// the end so they act once.
		if (GarageBlink.bGarage2){
			GlobalVars.iSelectedRider = -1;
			iCurRiderCount = 1;
			NextRider();
		}else if (GarageBlink.bGarage1){
			GlobalVars.iSelectedRider = -1;
			iCurRiderCount = 0;
			NextRider();
		}else{
			buyButton.SetActive(false);
			playButton.SetActive(true);
			lockImg.SetActive(false);
			if (GlobalVars.iSelectedRider == -1){
				iCurRiderCount = 1;
				PrevRider();
				buyButton.SetActive(false);
				playButton.SetActive(true);
				lockImg.SetActive(false);
			}else{
				// SelectRider only updates state. The branch below still has to refresh the
				// display.
				iCurRiderCount = GlobalVars.iSelectedRider;
				SelectRider();
			}
			
			// Each branch moves the index one step away and then back with PrevRider or NextRider,
			// so that SwitchRider runs for the same truck. For example, index 2 becomes 3, and
			// PrevRider returns it to 2 and redraws. The two ends step inward first so that the
			// move back is within range.
			if (iCurRiderCount == 0){
				iCurRiderCount = 1;
				PrevRider();
				riderLeft.enabled = false;
				riderRight.enabled = true;
			}else if (iCurRiderCount == iCharCount - 1){
				iCurRiderCount--;
				NextRider();
				riderLeft.enabled = true;
				riderRight.enabled = false;
			}else{
				iCurRiderCount++;
				PrevRider();
				riderLeft.enabled = true;
				riderRight.enabled = true;
			}
		}
		GarageBlink.bGarage1 = GarageBlink.bGarage2 = false;
	}
	
	/// <summary>
	/// Advances to the next truck if one exists, then redraws. The price label is updated even when
	/// the index is already at the last truck.
	/// </summary>
	public void NextRider (){
		if (iCurRiderCount < iCharCount -1){
			iCurRiderCount++;
			SwitchRider();
			riderLeft.enabled = true;
			if (iCurRiderCount >= iCharCount -1){
				riderRight.enabled = false;
			}
		}
		bikePrice.text = iBikePrice[iCurRiderCount].ToString();
		if (iCurRiderCount == iSuper1Num)
		{
			// The super truck prices are fixed strings here rather than entries from iBikePrice.
			bikePrice.text = "0.99";
		}
		else if (iCurRiderCount == iSuper2Num)
		{
			bikePrice.text = "1.99";
		}
	}
	
	/// <summary>
	/// Moves to the previous truck if one exists. Otherwise it only rewrites the price label.
	/// </summary>
	public void PrevRider (){
		if (iCurRiderCount > 0){
			iCurRiderCount--;
			SwitchRider();
			riderRight.enabled = true;
			if (iCurRiderCount <= 0){
				riderLeft.enabled = false;
			}		
		}
		bikePrice.text = iBikePrice[iCurRiderCount].ToString();
		if (iCurRiderCount == iSuper1Num)
		{
			bikePrice.text = "0.99";
		}
		else if (iCurRiderCount == iSuper1Num)
		{
			bikePrice.text = "1.99";
		}
	}
	
	/// <summary>
	/// Rebuilds the whole display for iCurRiderCount. It drops the garage object to y = 24 and
	/// tweens it down to y = 0 over 0.4 seconds. It also resets every truck's parts to its saved
	/// levels and sets the buy, play and lock state from selection and ownership.
	/// </summary>
	private void SwitchRider (){
		fireworksL.SetActive(false);
		fireworksR.SetActive(false);
		
		transform.position = new Vector3(transform.position.x, 24f, transform.position.z);
		iTween.MoveTo(gameObject,iTween.Hash ("y", 0, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuart));
		for (int i=0;i<iCharCount;i++){
			vehicles[i].SetActive(false);
			if (i<4){
				vehicle_0_Wheels[i].SetActive(false);
				vehicle_1_Wheels[i].SetActive(false);
				vehicle_2_Wheels[i].SetActive(false);
				vehicle_3_Wheels[i].SetActive(false);
				for (int j=0;j<4;j++){
					parentBoost[i].GetChild(j).gameObject.SetActive(false);
					parentEngine[i].GetChild(j).gameObject.SetActive(false);
				}
				// The saved upgrade level is used directly as a child index, so it must stay
				// between 0 and 3.
				parentEngine[i].GetChild(playerPrefsData.GetVehiclePowerLevel(i)).gameObject.SetActive(true);
				parentBoost[i].GetChild(playerPrefsData.GetVehicleBoostLevel(i)).gameObject.SetActive(true);
			}
		}
		vehicle_0_Wheels[playerPrefsData.GetVehicleWheelLevel(0)].SetActive(true);
		vehicle_1_Wheels[playerPrefsData.GetVehicleWheelLevel(1)].SetActive(true);
		vehicle_2_Wheels[playerPrefsData.GetVehicleWheelLevel(2)].SetActive(true);
		vehicle_3_Wheels[playerPrefsData.GetVehicleWheelLevel(3)].SetActive(true);
		vehicles[iCurRiderCount].SetActive(true);
		SetUpgrades();
		SwitchSpecs(iCurRiderCount);
		noMoney.SetActive(false);
		bikePrice.gameObject.SetActive(true);
		buyButton.SetActive(false);
		bikePriceTxt.SetActive(true);
		lockImg.SetActive(true);
		
		// The selected truck and owned trucks show Play with no price or lock. Unowned trucks show
		// Buy instead.
		if (GlobalVars.iSelectedRider == iCurRiderCount){
			bikePrice.gameObject.SetActive(false);
			bikePriceTxt.SetActive(false);
			lockImg.SetActive(false);
			playButton.SetActive(true);
		}else if (bOwned[iCurRiderCount]){
			bikePriceTxt.SetActive(false);
			bikePrice.gameObject.SetActive(false);
			lockImg.SetActive(false);
			playButton.SetActive(true);
		}else{
			//not shown if free super truck is awarded
			if (!playerPrefsData.GetFreeSuperTruck1Status() && !playerPrefsData.GetFreeSuperTruck2Status())
			{
				buyButton.SetActive(true);
			}
			playButton.SetActive(false);
		}
		
		if (iCurRiderCount == 0){
			riderLeft.enabled = false;
			riderRight.enabled = true;
		}else if(iCurRiderCount == iCharCount){
			riderLeft.enabled = true;
			riderRight.enabled = false;
		}else{
			riderLeft.enabled = true;
			riderRight.enabled = true;
		}
	
		Camera.main.transform.position = camPosition[iCurRiderCount];
	}
	
	/// <summary>
	/// Does nothing for unowned trucks. For owned ones it records the selection and marks super
	/// trucks, at index 4 and above, in GlobalVars.bSuperTruck.
	/// </summary>
	public void SelectRider(){
		if (bOwned[iCurRiderCount] == true){
			playButton.SetActive(true);
			buyButton.SetActive(false);
			bikePriceTxt.SetActive(false);
			GlobalVars.iSelectedRider = iCurRiderCount;
			GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_MenuSound(2);
			
			if (iCurRiderCount >= iSuper1Num)
			{
				GlobalVars.bSuperTruck = true;
			}
			else
			{
				GlobalVars.bSuperTruck = false;
			}
		}
	}
	
	//Buy Rider With Money.
	public void Buy(){
		// Regular trucks are paid for with saved money. For example, buying truck 2 with 9000
		// coins leaves 2000, and ownership is saved straight away.
		if (iCurRiderCount < iSuper1Num)
		{
			if (iBikePrice[iCurRiderCount] <= playerPrefsData.GetTotalMoney()){
				lockImg.SetActive(false);
				playerPrefsData.IncrementTotalMoney(-iBikePrice[iCurRiderCount]);
				bOwned[iCurRiderCount] = true;
				buyButton.SetActive(false);
				SelectRider();
				totalMoney.text = playerPrefsData.GetTotalMoney().ToString();
				playerPrefsData.SetRiderOwnedStatus(iCurRiderCount,true);
				playerPrefsData.Save();
				StartCoroutine(BoughtFireworks());
				if (iCurRiderCount >= iSuper1Num) {
					GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().UnlockAchievement(eAchievements.COLLECTOR);
				}
				// The FOLLOW achievement is unlocked once four or more trucks are counted as
				// owned, including truck 0 if it is owned.
				int TrucksBought = 0;
				for (int i=0; i<iCharCount; i++)
				{
					if (bOwned[i])
					{TrucksBought++;}
				}
				if (TrucksBought >= 4)
				{
					GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().UnlockAchievement(eAchievements.FOLLOW);
				}
			}else{
				noMoney.SetActive(true);
			}
		}
		else if (iCurRiderCount == iSuper1Num)
		{
			StartCoroutine(BuySuperTruck("super_truck_1"));
		}
		else if (iCurRiderCount == iSuper2Num)
		{
			StartCoroutine(BuySuperTruck("super_truck_2"));
		}
	}
	
	/// <summary>
	/// Starts the store purchase for the given product id, then waits one frame at a time until the
	/// purchase is done. Ownership is saved only if the purchase succeeded. UnbindOpenIAB runs
	/// whether the purchase succeeded or failed.
	/// </summary>
	private IEnumerator BuySuperTruck(string sku){
		IAPScript iapScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<IAPScript>();
		
		iapScript.PurchaseProduct(sku);
		iapScript.ResetPurchaseBools();
		while(!iapScript.GetPurchaseDone()){
			yield return null;
		}
		
		if (iapScript.GetPurchaseSuccess()){
			lockImg.SetActive(false);
			bOwned[iCurRiderCount] = true;
			buyButton.SetActive(false);
			SelectRider();
			playerPrefsData.SetRiderOwnedStatus(iCurRiderCount,true);
			playerPrefsData.Save();
			StartCoroutine(BoughtFireworks());
			GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().UnlockAchievement(eAchievements.COLLECTOR);
			int TrucksBought = 0;
			for (int i=0; i<iCharCount; i++)
			{
				if (bOwned[i])
				{TrucksBought++;}
			}
			if (TrucksBought >= 4)
			{
				GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().UnlockAchievement(eAchievements.FOLLOW);
			}
		}
		iapScript.UnbindOpenIAB();
	}
	
	/// <summary>
	/// Makes the current truck the selection and shows only its model. Unlike SwitchRider, it does
	/// not refresh labels or buttons.
	/// </summary>
	public void ResetRider (){
		GlobalVars.iSelectedRider = iCurRiderCount;
		for (int i=0;i<iCharCount;i++){
			vehicles[i].SetActive(false);
		}
		vehicles[iCurRiderCount].SetActive(true);
	}
	
	/// <summary>
	/// index must be valid for bikeSpecs, because exactly one spec panel is left active.
	/// </summary>
	private void SwitchSpecs(int index){
		for (int i=0;i<bikeSpecs.Length;i++){
			bikeSpecs[i].SetActive(false);
		}
		bikeSpecs[index].SetActive(true);
	}
	
	private IEnumerator BoughtFireworks(){
		fireworksL.SetActive(true);
		fireworksR.SetActive(true);
		yield return new WaitForSeconds(1.2f);
		fireworksL.SetActive(false);
		fireworksR.SetActive(false);
	}
	
	/// <summary>
	/// Shows the upgrade level indicators and part models from the cached levels, then recomputes
	/// prices as (level + 1) × 250 × (truck index + 1). For example, power level 1 on truck 2 gives
	/// 2 × 250 × 3 = 1500. It then may unlock achievements for regular trucks.
	/// </summary>
	private void SetUpgrades(){
		for (int i=0;i<4;i++){
			boostUpgrade.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
			powerUpgrade.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
			wheelUpgrade.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
		}
		boostUpgrade.transform.GetChild(1).GetChild(boostLevel[iCurRiderCount]).gameObject.SetActive(true);
		powerUpgrade.transform.GetChild(1).GetChild(powerLevel[iCurRiderCount]).gameObject.SetActive(true);
		wheelUpgrade.transform.GetChild(1).GetChild(wheelLevel[iCurRiderCount]).gameObject.SetActive(true);
		
		for (int i=0;i<4;i++){
			vehicle_0_Wheels[i].SetActive(false);
			vehicle_1_Wheels[i].SetActive(false);
			vehicle_2_Wheels[i].SetActive(false);
			vehicle_3_Wheels[i].SetActive(false);
			if (i<4){
				for (int j=0;j<4;j++){
					parentBoost[i].GetChild(j).gameObject.SetActive(false);
					parentEngine[i].GetChild(j).gameObject.SetActive(false);
				}
				parentEngine[i].GetChild(powerLevel[i]).gameObject.SetActive(true);
				parentBoost[i].GetChild(boostLevel[i]).gameObject.SetActive(true);
			}
		}
		vehicle_0_Wheels[wheelLevel[0]].SetActive(true);
		vehicle_1_Wheels[wheelLevel[1]].SetActive(true);
		vehicle_2_Wheels[wheelLevel[2]].SetActive(true);
		vehicle_3_Wheels[wheelLevel[3]].SetActive(true);
		
		iPowerPrice = (powerLevel[iCurRiderCount]+1) * 250 * (iCurRiderCount+1);
		iBoostPrice = (boostLevel[iCurRiderCount]+1) * 250 * (iCurRiderCount+1);
		iWheelPrice = (wheelLevel[iCurRiderCount]+1) * 250 * (iCurRiderCount+1);
		
		// When a free upgrade is pending, all three prices show 0. The first upgrade bought uses
		// up the free upgrade instead of charging money.
		if (playerPrefsData.GetFreeUpgradeStatus())
		{
			iWheelPrice = iBoostPrice = iPowerPrice = 0;
		}
		
		boostPriceText.text = currency + iBoostPrice.ToString();
		powerPriceText.text = currency + iPowerPrice.ToString();
		wheelPriceText.text = currency + iWheelPrice.ToString();
		totalMoney.text = playerPrefsData.GetTotalMoney().ToString();
		
		if (iCurRiderCount < iSuper1Num)
		{
			// MAXIMISE requires all three levels at 3. AMPLIFICATION requires any level above 0.
			// These are checked again on every redraw.
			if (	(powerLevel[iCurRiderCount] == boostLevel[iCurRiderCount])
				&& 	(powerLevel[iCurRiderCount] == wheelLevel[iCurRiderCount])
				&& 	(powerLevel[iCurRiderCount] == 3))
			{
				GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().UnlockAchievement(eAchievements.MAXIMISE);
			}
			else if (powerLevel[iCurRiderCount] > 0 || boostLevel[iCurRiderCount] > 0 || wheelLevel[iCurRiderCount] > 0)
			{
				GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().UnlockAchievement(eAchievements.AMPLIFICATION);
			}
		}
	}
	
	public void UpgradeBoost(){
		// An upgrade needs the level below the cap of 3, enough money for the cached price, and
		// ownership. Otherwise a menu sound is played.
		if (boostLevel[iCurRiderCount] < 3 
				&& playerPrefsData.GetTotalMoney() >= iBoostPrice
				&& bOwned[iCurRiderCount])
		{		
			boostLevel[iCurRiderCount]++;
			playerPrefsData.IncrementVehicleBoostLevel(iCurRiderCount,1);
			
			if (playerPrefsData.GetFreeUpgradeStatus())
			{
				playerPrefsData.SetFreeUpgradeStatus(false);
			}
			else
			{
				playerPrefsData.IncrementTotalMoney(-iBoostPrice);
			}
			
			StartCoroutine(ShowBoostParticle());
			// Redrawing here shows the new level and the next price, which may be a full price if
			// the free upgrade was just used.
			SetUpgrades();
		}
		else
		{
			GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_MenuSound(3);
		}
	}
	
	public void UpgradePower(){
		if (powerLevel[iCurRiderCount] < 3 
				&& playerPrefsData.GetTotalMoney() >= iPowerPrice
				&& bOwned[iCurRiderCount])
		{
			powerLevel[iCurRiderCount]++;
			playerPrefsData.IncrementVehiclePowerLevel(iCurRiderCount,1);
			
			if (playerPrefsData.GetFreeUpgradeStatus())
			{
				playerPrefsData.SetFreeUpgradeStatus(false);
			}
			else
			{
				playerPrefsData.IncrementTotalMoney(-iPowerPrice);
			}
			
			StartCoroutine(ShowPowerParticle());
			SetUpgrades();
		}
		else
		{
			GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_MenuSound(3);
		}
	}
	
	public void UpgradeWheel(){
		if (wheelLevel[iCurRiderCount] < 3 
				&& playerPrefsData.GetTotalMoney() >= iWheelPrice
				&& bOwned[iCurRiderCount])
		{
			wheelLevel[iCurRiderCount]++;
			playerPrefsData.IncrementVehicleWheelLevel(iCurRiderCount,1);
			
			if (playerPrefsData.GetFreeUpgradeStatus())
			{
				playerPrefsData.SetFreeUpgradeStatus(false);
			}
			else
			{
				playerPrefsData.IncrementTotalMoney(-iWheelPrice);
			}
			
			StartCoroutine(ShowWheelParticle());
			SetUpgrades();
		}
		else
		{
			GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_MenuSound(3);
		}
	}
	
	/// <summary>
	/// Jumps the view to the truck chosen in Start. PrevRider and then NextRider run SwitchRider
	/// and finish on that index, which works because the index is always 1 or more.
	/// </summary>
	public void NewTruckAvailable()
	{
		iCurRiderCount = iNewTruckNum;
		PrevRider();
		NextRider();
		newTruckButton.SetActive(false);
	}
	/// <summary>
	/// Plays every ParticleSystem under the current truck's boost effect object for one second.
	/// Every child must have that component.
	/// </summary>
	private IEnumerator ShowBoostParticle(){
		ParticleSystem[] particles = new ParticleSystem[boostParticle[iCurRiderCount].transform.childCount];
		for(int i=0; i<particles.Length; i++)
		{
			particles[i] = boostParticle[iCurRiderCount].transform.GetChild(i).GetComponent<ParticleSystem>();
		}
		
		foreach(ParticleSystem particle in particles){ particle.Play(); }
		GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_BikeSounds(4);
		
		yield return new WaitForSeconds(1f);
		
		foreach(ParticleSystem particle in particles){ particle.Stop(); }
	}
	
	private IEnumerator ShowPowerParticle(){
		// Turns on emission for each child emitter of the current truck's power effect, then turns
		// it off after one second.
		EllipsoidParticleEmitter[] particles = new EllipsoidParticleEmitter[powerParticle[iCurRiderCount].transform.childCount];
		for(int i=0; i<particles.Length; i++) 
		{
			particles[i] = powerParticle[iCurRiderCount].transform.GetChild(i).GetComponent<EllipsoidParticleEmitter>();
			particles[i].emit = true;
		}
		
		GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_OtherSounds(5);
		yield return new WaitForSeconds(1f);
		
		foreach(EllipsoidParticleEmitter particle in particles){ particle.emit = false; }
	}
	
	private IEnumerator ShowWheelParticle(){
		// Does the same for the wheel effect. Each child must carry an EllipsoidParticleEmitter.
		EllipsoidParticleEmitter[] particles = new EllipsoidParticleEmitter[wheelParticle[iCurRiderCount].transform.childCount];
		for(int i=0; i<particles.Length; i++) 
		{
			particles[i] = wheelParticle[iCurRiderCount].transform.GetChild(i).GetComponent<EllipsoidParticleEmitter>();
			particles[i].emit = true;
		}
		
		GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().Play_OtherSounds(6);
		yield return new WaitForSeconds(1f);
		
		foreach(EllipsoidParticleEmitter particle in particles){ particle.emit = false; }
	}
}
