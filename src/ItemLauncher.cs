/*
 * Pools items and launches them on TimerManager timers. Awake clones each prefab in
 * listObjectsToThrow ten times, so prefab k owns slots k*10 to k*10+9 of listTotalObjectsToThrow,
 * and hooks every clone's events. LaunchItem fires a free clone from one of the first
 * totalObjectsInList prefabs and reschedules itself every spawnRate seconds. EnableAnotherItem
 * unlocks prefabs and shortens that interval. Ground hits spend lives until E_EventGameOver.
 * ResetLauncher stops all timers, so call it before RestartLauncher.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemLauncher : MonoBehaviour {
	
	public List<Item> listObjectsToThrow = new List<Item>();
	
	public float spawnRate = 4.5f;
	public float increaseSpawnRate = 0.2f;
	public float timerToSpawnMoreItems = 30f;
	/// <summary>
	/// Clamped to maxLives in Awake; the clamped start value is kept in initialMaxLives for resets.
	/// </summary>
	public int numberOfLives = 8;
	public int initialAmountOfItems = 2;
	
	
	public GameObject cannonObject;
	
	public PlayerController thePlayer;
	
	public tk2dSpriteAnimator animationCannon;
	
	public string cannonClipName = "Butt";
	
	private float _nextItemTime = 1.5f;
	private int randomItemNumber = -1;
	private int maxLives = 9;
	
	private int totalObjectsInList;
	private float initSpawnRate;
	private int initialMaxLives;
	
	public delegate void EventScored();
    public event EventScored E_EventScored;
	public delegate void EventTouchGround(int lifeNumber);
    public event EventTouchGround E_EventTouchGround;
	public delegate void EventGameOver();
    public event EventGameOver E_EventGameOver;
	
	public List<Item> listTotalObjectsToThrow = new List<Item>();
	
	void Awake () {
		if(numberOfLives > maxLives){
			numberOfLives = maxLives;	
			initialMaxLives = maxLives;
		}else{
			initialMaxLives = numberOfLives;
		}
		
		initSpawnRate = spawnRate;
		
		for (int i = 0; i < listObjectsToThrow.Count; i++){
			for (int y = 0; y < 10; y++){
				GameObject tempObject = Instantiate(listObjectsToThrow[i].gameObject, listObjectsToThrow[i].transform.position, listObjectsToThrow[i].transform.rotation) as GameObject;
				listTotalObjectsToThrow.Add(tempObject.GetComponent<Item>());
				tempObject.GetComponent<Item>().E_EventItemTouchPaperToilet += CallPlayerAnim;
				tempObject.GetComponent<Item>().E_EventItemTouchGround += LoseOneLife;
				tempObject.GetComponent<Item>().E_EventItemScored += UpdateScore;
			}
		}
		
		// Only the first initialAmountOfItems prefabs can be launched at first.
		totalObjectsInList = initialAmountOfItems;

	}
	
	void OnDisable(){
		for (int i = 0; i < listTotalObjectsToThrow.Count; i++){
			if(listTotalObjectsToThrow[i] != null){
				listTotalObjectsToThrow[i].E_EventItemTouchPaperToilet -= CallPlayerAnim;
				listTotalObjectsToThrow[i].E_EventItemTouchGround -= LoseOneLife;
				listTotalObjectsToThrow[i].E_EventItemScored -= UpdateScore;
			}
		}
	}
	
	
	void StartItemLauncher(){
		TimerManager.StartTimer(_nextItemTime, LaunchItem);
		TimerManager.StartTimer(timerToSpawnMoreItems, EnableAnotherItem);
	}
	
	public void RestartLauncher () {
		TimerManager.StartTimer(0.2f, StartItemLauncher);
	}
	
	public void ResetLauncher () {
		TimerManager.StopAllTimers();
		
		for (int i = 0; i < listTotalObjectsToThrow.Count; i++){
			 listTotalObjectsToThrow[i].DisableItem();
		}
		
		totalObjectsInList = initialAmountOfItems;
		numberOfLives = initialMaxLives;
		spawnRate = initSpawnRate;
		
		thePlayer.ResetPlayerPosition();
	}
	
	public void PauseAllItems (bool isPause) {
		TimerManager.PauseAllTimers(isPause);
		thePlayer.gameisPaused = isPause;	
	}

	void LaunchItem(){
		PickupFreeItem();
		
		if(randomItemNumber != -1){
			// Integer Random.Range excludes its upper bound, so this is 1 or 2.
			int rndSound = Random.Range(1, 3);
			switch(rndSound){
				case 1:
					SoundManager.instance.PlaySound(RootLoader.instance.soundFartType1);
				break;
				case 2:
					SoundManager.instance.PlaySound(RootLoader.instance.soundFartType2);
				break;
				default:
					SoundManager.instance.PlaySound(RootLoader.instance.soundFartType1);
				break;
			}
			animationCannon.Play();
			listTotalObjectsToThrow[randomItemNumber].LaunchItem(cannonObject.transform.position);
		}
		
		
		
		// Rescheduled even when no free item was found, so the loop keeps running.
		TimerManager.StartTimer(spawnRate, LaunchItem);
	}
	
	/// <summary>
	/// Example: with totalObjectsInList 2 and a roll of 1, slots 10 to 19 are scanned and the first
	/// inactive one is used; if all ten are in flight the result is -1 and that tick launches
	/// nothing.
	/// </summary>
	void PickupFreeItem () {
		randomItemNumber = -1;
		randomItemNumber = Random.Range(0, totalObjectsInList);
		
		int firstNumber = randomItemNumber * 10;
		int numberTop = randomItemNumber * 10 + 10;
		
		for (int i = firstNumber; i < numberTop; i++){
			if(listTotalObjectsToThrow[i].isActive){
				randomItemNumber = -1;
			}else{
				randomItemNumber = i;
				break;	
			}
		}
	}
	
	void EnableAnotherItem(){
		if(totalObjectsInList < listObjectsToThrow.Count){
			totalObjectsInList += 1;
			TimerManager.StartTimer(timerToSpawnMoreItems, EnableAnotherItem);
			// With the defaults, each unlock cuts the interval by 0.2 s, e.g. 4.5 to 4.3.
			spawnRate -= increaseSpawnRate;
		}else{
			// Once every prefab is unlocked, IncreaseSpawnRate runs every 20 s while it still
			// speeds up the launches.
			TimerManager.StartTimer(20f, IncreaseSpawnRate);
		}
	}
	
	void IncreaseSpawnRate(){
		// The check comes before the subtraction, so a rate of 0.6 still drops to 0.4 before the
		// chain stops.
		if(spawnRate > .5f){
			spawnRate -= increaseSpawnRate;
			TimerManager.StartTimer(20f, IncreaseSpawnRate);
		}
	}

	void CallPlayerAnim(){
		SoundManager.instance.PlaySound(RootLoader.instance.soundRicochet);
		thePlayer.PlayAnimation();
	}
	
	void UpdateScore(){
		SoundManager.instance.PlaySound(RootLoader.instance.soundPoonToilet);
		if(E_EventScored != null){
			E_EventScored();
		}
	}
	
	/// <summary>
	/// With 8 lives the first ground hit skips the splash sound and sends index 0. The eighth sends
	/// 7 and leaves 0 lives, and the ninth ends the game.
	/// </summary>
	void LoseOneLife(){
		if(numberOfLives > 0){
			if(numberOfLives < initialMaxLives){
				SoundManager.instance.PlaySound(RootLoader.instance.soundPooSplash);
			}
			numberOfLives -= 1;
			if(E_EventTouchGround != null){
				E_EventTouchGround((initialMaxLives - (numberOfLives + 1)));
			}
		}else{
			// Stops player input, every timer and every item before raising game over.
			thePlayer.gameisPaused = true;
			TimerManager.StopAllTimers();
			for (int i = 0; i < listTotalObjectsToThrow.Count; i++){
			 	listTotalObjectsToThrow[i].DisableItem();
			}
			
			if(E_EventGameOver != null){
				E_EventGameOver();
			}
		}
	}
}
