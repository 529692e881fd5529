/*
 * Runs the rune room: at start it shows one rune per rune collected. When the player enters, fewer
 * than 20 runes drop under gravity and a text follows; with 20 or more, the runes fly into the
 * key, and the key falls once all have finished. Update drives these steps through one-shot flags
 * and a shared runeWait timer. If challenge mode is already unlocked this game, the room's pieces
 * are destroyed at start.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneRoomTrigger : MonoBehaviour {
	private Game_Data gameData;
	
	public GameObject movePos;
	public GameObject particleSystemCollection;
	public GameObject particleSystemStatic;
	public GameObject upPlayer;
	public GameObject theWhite;
	public GameObject runecollection;
	
	bool dropRunes;
	int droppedRunes;
	
	bool moveRunesIn;
	
	bool waitForRunes;
	bool waitForText;
	
	bool runesHaveDropped;
	float runeWait;
	
	List<GameObject> activeRunes;
	
	public GameObject key;
	
	public Pickup_Popup myPopup;
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Start () {
		if(gameData.SaveFile().HasUnlockedChallengeMode_ThisGame()){
			Destroy(runecollection);
			Destroy(particleSystemCollection);
			Destroy(particleSystemStatic);
			Destroy(gameObject);
			Destroy(upPlayer);
			Destroy(theWhite);
			return;
		}
		activeRunes = new List<GameObject>();
		
		
		//show one random rune for each collected rune
		runecollection.SetActive(true);
		for(int i = 0; i < runecollection.transform.childCount;i++){
			runecollection.transform.GetChild(i).gameObject.SetActive(false);
		}
		// Random indices below the collected count are retried on duplicates through i--. The
		// result is always the first N children active, in random order, so the collection needs
		// at least N children.
		for(int i =0;i<gameData.SaveFile().getRunesCollected().Count;i++){
			int randomRune = Random.Range(0,gameData.SaveFile().getRunesCollected().Count);
			
			if(!activeRunes.Contains(runecollection.transform.GetChild(randomRune).gameObject)){
				activeRunes.Add(runecollection.transform.GetChild(randomRune).gameObject);
				runecollection.transform.GetChild(randomRune).gameObject.SetActive(true);
			}else{
				i--;
			}
		}
		particleSystemCollection.SetActive(false);
		particleSystemStatic.SetActive(true);
		//end random
	}
	
	void Update () {
		if(moveRunesIn){
			waitForRunes = true;
			moveRunesIn = false;
			List<float> waitTimers = new List<float>();
			
			//move em
			for(int i = 0; i < activeRunes.Count / 3;i++){
				waitTimers.Add(Random.Range(0,60)/ 60.0f);
			}
			for(int i = activeRunes.Count / 3; i < (activeRunes.Count / 3)*2;i++){
				waitTimers.Add(Random.Range(60,120)/ 60.0f);
			}
			for(int i = (activeRunes.Count / 3)*2; i < activeRunes.Count;i++){
				waitTimers.Add(Random.Range(120,180)/ 60.0f);
			}
			foreach(GameObject gameObj in activeRunes){
				// Each rune takes a random remaining delay, so the thirds are shuffled across
				// runes and every delay is used exactly once.
				int random = Random.Range(0,waitTimers.Count);
				gameObj.GetComponent<RuneCollect>().MoveToPointAfterDelay(key.transform.position,waitTimers[random]);
				waitTimers.RemoveAt(random);
				gameObj.GetComponent<RuneCollect>().canBeDestroyed = true;
			}
		}
		
		if(dropRunes){
			if(runeWait > 0){
				runeWait -= gameData.GetDelta();
			}else{
				// With no runes collected nothing drops, and the stop below comes at once.
				if(activeRunes.Count > 0){
					int random = Random.Range(0,activeRunes.Count-1);
					activeRunes[random].gameObject.GetComponent<Rigidbody>().useGravity = true;
					droppedRunes++;
					activeRunes.RemoveAt(random);
					// The next drop comes 0.2 to 0.35 seconds later.
					runeWait = (0.1f)+Random.Range(0.1f,0.25f);
				}
				
				if(droppedRunes == 20 || activeRunes.Count == 0){
					dropRunes = false;
					// runeWait is reused as a 1.5 second pause before the text.
					runeWait = 1.5f;
					runesHaveDropped = true;
				}
			}
		}
		
		if(runesHaveDropped){
			if(runeWait > 0){
				runeWait -= gameData.GetDelta();
			}else{
				runesHaveDropped = false;
				gameData.textFactory.DisplayText("RuneRoom_MoreRunes");
			}
		}
		
		if(waitForRunes){
			// At most one rune is removed per frame, and the method returns at once, because
			// changing the list during foreach would throw.
			foreach(GameObject rune in activeRunes){
				if(rune == null){
					activeRunes.Remove(rune);
					return;
				}
				if(rune.GetComponent<RuneCollect>().particleIdle.isPlaying == false &&
				rune.GetComponent<RuneCollect>().particleCollect.isPlaying == false){
					activeRunes.Remove(rune);
					return;
				}
			}
			if(activeRunes.Count <= 0){
				waitForRunes = false;
				key.GetComponent<Rigidbody>().useGravity = true;
				particleSystemCollection.SetActive(true);
				particleSystemStatic.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag != "Player"){
			return;
		}
		// Disabling the collider makes the entry fire only once.
		gameObject.GetComponent<Collider>().enabled = false;

		
		if(gameData.SaveFile().getRunesCollected().Count < 20){
			dropRunes = true;
		}else{
			moveRunesIn = true;
		}
		particleSystemCollection.SetActive(false);
		
		Destroy(upPlayer);
		Destroy(theWhite);
	}
	
	void OnDrawGizmos() {
        // Marks movePos in the editor.
        Gizmos.DrawSphere(movePos.transform.position, 0.25f);
    }
}
