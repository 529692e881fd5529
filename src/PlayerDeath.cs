/*
 * Plays the death sequence as a frame-driven state machine. Respawn records where to spawn and
 * starts phase 1. Update then fades in a black cover, zooms a copy of the player to the interface
 * camera's center, shrinks it under an explosion, spawns a new player and fades back out. Once the
 * save's died flag is set, which the final phase does, fades run 2.5 times faster and the zoom and
 * shrink steps are skipped. In challenge mode the sequence closes the game instead.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour {
	
	private Game_Data gameData;
	
	public GameObject blackMesh;
	public ParticleSystem explosionParticles;
	enum ANIM{NONE,PHASE1,PHASE2,PHASE3,PHASE4,PHASE5,PHASE6,PHASE7};
	ANIM myPhase;
	
	public GameObject myPlayer;
	
	string roomSpawn;
	string doorSpawn;
	
	public float moveTimer = 0.25f;
	public float zoomSize = 2;
	public float blackTimer = 0.5f;
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive(true);
		blackMesh.SetActive(false);
		explosionParticles.gameObject.SetActive(false);
		myPlayer.SetActive(false);
	}
	
	/// <summary>
	/// Leaves the explosion active but stopped and emptied, so Play in phase 2 starts it fresh. It
	/// also resets the shared material to transparent.
	/// </summary>
	public void TurnOn(){
		gameObject.SetActive(true);
		blackMesh.SetActive(false);
		blackMesh.GetComponent<Renderer>().sharedMaterial.color = new Color(0,0,0,0);
		myPlayer.SetActive(false);
		explosionParticles.gameObject.SetActive(true);
		explosionParticles.Stop();
		explosionParticles.Clear();
	}
	
	// Update is called once per frame
	void Update () {
		////////you get killed by the game!////////
		if(myPhase == ANIM.PHASE1){//black screen to cover up
			if(blackMesh.GetComponent<Renderer>().sharedMaterial.color.a < 0.5f){
				
				if(gameData.saveIO.HasDied()){
					// Alpha rises by blackTimer per second, so 0.5 reaches half cover in 1 s. With
					// the died flag set it rises 2.5 times faster. Phase 1 ends at half cover.
					blackMesh.GetComponent<Renderer>().sharedMaterial.color += new Color(0,0,0,blackTimer*2.5f*gameData.GetCoreDelta());
				}else{
					blackMesh.GetComponent<Renderer>().sharedMaterial.color += new Color(0,0,0,blackTimer*gameData.GetCoreDelta());
				}
			}else{
				myPhase = ANIM.PHASE2;
			}
		}else if(myPhase == ANIM.PHASE2){//move to camera center and grow
			if(!gameData.saveIO.HasDied()){
				if(blackMesh.GetComponent<Renderer>().sharedMaterial.color.a < 1){
					blackMesh.GetComponent<Renderer>().sharedMaterial.color += new Color(0,0,0,blackTimer*gameData.GetCoreDelta());
				}
				
				//move
				Vector3 posNew = Vector3.MoveTowards(myPlayer.transform.position,gameData.InterfaceCamera.gameObject.transform.position,moveTimer);
				posNew.z = blackMesh.transform.position.z - 1;
				myPlayer.transform.position = posNew;
				//grow
				if(myPlayer.transform.localScale.x < 3 && myPlayer.transform.localScale.x > 0){
					myPlayer.gameObject.transform.localScale += new Vector3(1.5f,0,0)*gameData.GetCoreDelta();
				}else if(myPlayer.transform.localScale.x > -3 && myPlayer.transform.localScale.x < 0){
					myPlayer.gameObject.transform.localScale -= new Vector3(1.5f,0,0)*gameData.GetCoreDelta();
				}
				if(myPlayer.transform.localScale.y < 3 && myPlayer.transform.localScale.y > 0){
					myPlayer.gameObject.transform.localScale += new Vector3(0,1.5f,0)*gameData.GetCoreDelta();
				}else if(myPlayer.transform.localScale.y > -3 && myPlayer.transform.localScale.y < 0){
					myPlayer.gameObject.transform.localScale -= new Vector3(0,1.5f,0)*gameData.GetCoreDelta();
				}
			}else{
				blackMesh.GetComponent<Renderer>().sharedMaterial.color += new Color(0,0,0,blackTimer*2.5f*gameData.GetCoreDelta());
			}
			
			// The full path advances only when the cover is opaque, the truncated x and y match
			// the interface camera's, and both scale magnitudes reach 3.
			if(blackMesh.GetComponent<Renderer>().sharedMaterial.color.a >= 1 && gameData.saveIO.HasDied()){
				myPhase = ANIM.PHASE3;
			}else if(blackMesh.GetComponent<Renderer>().sharedMaterial.color.a >= 1 &&
			(int)myPlayer.transform.position.x == (int)gameData.InterfaceCamera.gameObject.transform.position.x &&
			(int)myPlayer.transform.position.y == (int)gameData.InterfaceCamera.gameObject.transform.position.y &&
			(myPlayer.transform.localScale.x >= 3 || myPlayer.transform.localScale.x <= -3) &&
			(myPlayer.transform.localScale.y >= 3 || myPlayer.transform.localScale.y <= -3)){
				myPhase = ANIM.PHASE3;
				explosionParticles.Play();
			}
			
		}else if(myPhase == ANIM.PHASE3){
			
			if(gameData.saveIO.HasDied()){
				myPhase = ANIM.PHASE4;
			}else{
				// Shrinks each axis toward zero at 2 per second. The phase ends once y is within
				// 0.1 of zero, whatever x has reached.
				if(myPlayer.transform.localScale.x > 0){
					if(myPlayer.transform.localScale.x > 0.1f){
						myPlayer.gameObject.transform.localScale -= new Vector3(2,0,0)*gameData.GetCoreDelta();
					}
				}else if(myPlayer.transform.localScale.x < 0){
					if(myPlayer.transform.localScale.x < -0.1f){
						myPlayer.gameObject.transform.localScale += new Vector3(2,0,0)*gameData.GetCoreDelta();
					}
				}
				if(myPlayer.transform.localScale.y > 0.1f){
					myPlayer.gameObject.transform.localScale -= new Vector3(0,2,0)*gameData.GetCoreDelta();
				}else if(myPlayer.transform.localScale.y < -0.1f){
					myPlayer.gameObject.transform.localScale += new Vector3(0,2,0)*gameData.GetCoreDelta();
				}
				else{
					myPhase = ANIM.PHASE4;
				}
			}
			
		}else if(myPhase == ANIM.PHASE4){
			myPlayer.SetActive(false);
			myPhase = ANIM.PHASE5;
			
			// Challenge mode resets everything and closes the game rather than spawning a new
			// player.
			if(gameData.inChallengeMode){
				myPlayer.SetActive(true);
				gameData.CloseGame();
				myPhase = ANIM.NONE;
				blackMesh.SetActive(false);
				explosionParticles.gameObject.SetActive(false);
				myPlayer.SetActive(false);
				return;
			}
			
			// The new player appears at the stored room and door but stays hidden until phase 7.
			gameData.NewPlayer(roomSpawn,doorSpawn);
			gameData.thePlayer.playerSprite.Hide(true);
		}else if(myPhase == ANIM.PHASE5){//wait for explosion to go
			if(gameData.saveIO.HasDied()){
				myPhase = ANIM.PHASE6;
			}else{
				// Uncovering waits until the explosion has played half its duration.
				if(explosionParticles.time > explosionParticles.duration / 2){
					myPhase = ANIM.PHASE6;
				}
			}
		}else if(myPhase == ANIM.PHASE6){//remove black screen
			if(blackMesh.GetComponent<Renderer>().sharedMaterial.color.a > 0){
				if(gameData.saveIO.HasDied()){
					blackMesh.GetComponent<Renderer>().sharedMaterial.color -= new Color(0,0,0,blackTimer*2.5f*gameData.GetCoreDelta());
				}else{
					blackMesh.GetComponent<Renderer>().sharedMaterial.color -= new Color(0,0,0,blackTimer*gameData.GetCoreDelta());
				}
			}else{
				myPhase = ANIM.PHASE7;
			}
		}else if(myPhase == ANIM.PHASE7){//end the anim
			// Setting the flag here makes every later sequence take the short path.
			gameData.saveIO.SetHasDied();
			gameData.thePlayer.RespawnParticles();
			gameData.thePlayer.playerSprite.Hide(false);
			myPhase = ANIM.NONE;
		}
	}
	
	public void Respawn(Room_Info theRoom, GameObject theDoor){
		// Only the names are kept, for NewPlayer in phase 4.
		roomSpawn = theRoom.name;
		doorSpawn = theDoor.name;
		
		myPhase = ANIM.PHASE1;
		
		//draw the player
		Vector3 scaleNew = gameData.thePlayer.gameObject.transform.localScale;
		scaleNew.z = 1;
		scaleNew *= (gameData.InterfaceCamera.orthographicSize / Camera.main.orthographicSize);
		myPlayer.transform.localScale = scaleNew;
		
		// Maps the player's offset from the main camera into interface space by the ratio of
		// orthographic sizes. With sizes 5 and 10 the ratio is 0.5, so a player 4 units right of
		// the main camera appears 2 units right of the interface camera.
		Vector3 posNew = gameData.thePlayer.transform.position - Camera.main.transform.position;
		posNew = gameData.InterfaceCamera.transform.position + (posNew * (gameData.InterfaceCamera.orthographicSize / Camera.main.orthographicSize));
		posNew.z = blackMesh.transform.position.z - 1;
		myPlayer.transform.position = posNew;
		// With the died flag set the figure stays hidden, matching the skipped zoom.
		if(!gameData.saveIO.HasDied()){
			myPlayer.SetActive(true);
		}
		gameData.thePlayer.gameObject.SetActive(false);
		//turn on the blackmesh
		blackMesh.GetComponent<Renderer>().sharedMaterial.color = new Color(0,0,0,0);
		blackMesh.SetActive(true);
	}
	
	public bool IsOn(){
		return myPhase != ANIM.NONE;
	}
}
