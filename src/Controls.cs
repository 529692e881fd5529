/*
 * Runs the player character: the jump, fire and move handlers act on touch input, and Update maps
 * desktop keys onto those same handlers through gameData after capping velocity. LateUpdate then
 * applies pause, shrink and regrow, buoyancy, horizontal motion, facing, ground detection and idle
 * animation, sharing grounded, doubleJump, myJumpDelay and dashTimer with the handlers. SetNewRoom
 * places the player at a door's spawn point and resets per-room state. Electrocute starts a small
 * state machine held in afterShockText, which LateUpdate advances. Awake must find GAME_DATA, and
 * Start or ActivatePlayer must cache thisTransform before LateUpdate runs.
 */
using UnityEngine;
using System;

public class Controls : MonoBehaviour
{
	
	/// <summary>
	/// When set, PlayerDied returns before any heart loss or death is recorded.
	/// </summary>
	public bool _TESTING_INVINCIBLE ;
	
	private Game_Data gameData;
	/// <summary>
	/// Releasing a move key sets dashTimer to this value. Pressing the same direction again while
	/// it is still above zero sets dashTimer to 10. With the default of 1, LateUpdate uses dash
	/// speed while dashTimer is above 2.
	/// </summary>
	public float dashTimeNeeded = 1;
	/// <summary>
	/// Direction released most recently; a dash triggers only when the next press matches it.
	/// </summary>
	DIRECTION lastDashDir = DIRECTION.NONE;
	public float moveSpeed = 4;
	public float jumpHeight = 10;
	public float doubleJumpHeight = 10;
	public float shootSpeed = 5;
	public float ShootDelay = 0.5f;
	/// <summary>
	/// After the player walks off a ledge, myJumpDelay is set to this, so JumpButton still accepts
	/// a ground jump for that many seconds.
	/// </summary>
	public float jumpDelay = 0.25f;
	public PackedSprite playerSprite;
	public Room_Info currentRoom;
	public Room_Info roomPrefab;
	public GameObject currentDoor;
	public PackedSprite ElectricBlast;
	Vector3 raycastDir = Vector3.down;
	/// <summary>
	/// True means the air jump is spent; landing and ground jumps set it back to false.
	/// </summary>
	public bool doubleJump = true;
	public Life_Point_Collection myHearts;
	public GameObject Fireball_Prefab;
	/// <summary>
	/// Set by SetRoomEffect in HALFSIZE rooms; it halves both the player's scale and the fireballs'
	/// scale.
	/// </summary>
	bool halfSize = false;
	public float dashTimer = 0;
	bool swimming = false;
	public float myJumpDelay=0;
	/// <summary>
	/// Counts down from ShootDelay in Update; Shoot refuses to fire while it is positive.
	/// </summary>
	float myShootDelay=0;
	[HideInInspector]
	public bool overrideAnimations;
	Transform thisTransform;
	bool moving = false;
	bool movingLeft = false;
	bool movingRight= false;
	float baseMoveSpeed=0;
	
	bool fireKeyHeld = false;
	
	public Vector2 StartPosition = new Vector2(0,0);
	
	public bool grounded = false;
	
	/// <summary>
	/// Horizontal distance moved this frame; zero while grounded selects the idle animation.
	/// </summary>
	float movement = 0;
	/// <summary>
	/// Electrocution state: empty means idle, "null" means a shock with no text, any other text is
	/// shown when the blast ends, and "_RemoveGravity" or "_Unfreeze" mark follow-up steps for
	/// LateUpdate.
	/// </summary>
	string afterShockText = string.Empty;
	
	[HideInInspector]
	public ROOMEFFECT forcedEffect = ROOMEFFECT.NONE;
	
	public ParticleSystem spawnParticles;
	int currentChallengeHealth=3;
	
	public bool SetStartPosition=false;
	
		//water level
	float waterLevel;
	/// <summary>
	/// Surface height used for buoyancy without the water spell; LateUpdate raises it by a small
	/// amount each frame.
	/// </summary>
	float waterLevelOffset;
	bool waterLevelOffsetUp = true;
	/// <summary>
	/// Uplift falls to zero once the body is floatHeight above the surface; bounceDamp subtracts a
	/// share of vertical speed to calm the bobbing.
	/// </summary>
	float floatHeight = 0.1f;
	Vector3 buoyancyCentreOffset = new Vector3(0,0,0);
	float bounceDamp = 0.25f;
	//end water level
	
	float bossLiquidTimer = 0;
	
	/// <summary>
	/// Vector3.zero doubles as the not-frozen marker; any other value pins the position in
	/// LateUpdate.
	/// </summary>
	[HideInInspector]
	public Vector3 frozenPos= Vector3.zero;
	
	/// <summary>
	/// Incremented by Shoot and reset to zero by SetNewRoom and Respawn.
	/// </summary>
	[HideInInspector]
	public int bulletsShotThisRoom=0;
	void Awake()
	{
		// Nearly every method reads gameData, so an object named GAME_DATA must exist when this
		// runs.
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	public void Electrocute(string afterText){
		ElectricBlast.gameObject.SetActive(true);
		ElectricBlast.PlayAnim(0);
		afterShockText = afterText;
		// Empty text is swapped for "null" so LateUpdate still sees a pending shock, since empty
		// means idle, yet displays nothing.
		if(afterShockText == string.Empty) afterShockText = "null";
	}
	
		/// <summary>
		/// True while touching a Brick_SlantedRight collider; LateUpdate treats it as standing on
		/// floor.
		/// </summary>
		bool onSlope = false;
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Brick_SlantedRight")
		{
			onSlope=true;
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == "Brick_SlantedRight")
		{
			onSlope=false;
			// Leaving a slope opens the same late-jump window as walking off a ledge.
			myJumpDelay=jumpDelay;
		}
	}
	
	public void FreezePosition(){
		frozenPos = thisTransform.position;
	}
	
	public void UnFreezePosition(){
		frozenPos = Vector3.zero;
	}
	void Start()
	{
		thisTransform = transform;
	}
	
	public void ActivatePlayer(){
		gameObject.SetActive(true);
		spawnParticles.gameObject.SetActive(false);
		// Start runs only once the object is active, so the transform is cached here too for calls
		// made in the same frame.
		thisTransform = transform;
		playerSprite.gameObject.SetActive(true);
		ElectricBlast.gameObject.SetActive(false);
		myHearts.gameObject.SetActive(false);
	}
	
	public void RespawnParticles(){
		// In challenge mode the spawn effect is skipped, and so are the unfreeze and unpause
		// below.
		if(gameData.inChallengeMode){
			return;
		}
		spawnParticles.gameObject.SetActive(true);
		spawnParticles.Clear();
		spawnParticles.Play();
		gameData.thePlayer.playerSprite.gameObject.SetActive(true);
		gameData.FreezePlayer(false);
		gameData.PauseGame(false);
	}
	
	public void SetRoomEffect(){
		ROOMEFFECT room = currentRoom.myRoomEffect;
		if(room == ROOMEFFECT.HALFSIZE) halfSize = true;
		else halfSize = false;
		
		forcedEffect = room;
	}
	
	/// <summary>
	/// Three cases, checked in order. A swimmer with the water spell, or in challenge mode, can
	/// stroke upward without limit. A grounded player, or one inside the late-jump window, gets a
	/// ground jump. Otherwise one air jump is allowed if the jump level is above 1. At jump level 0
	/// outside challenge mode, a jumpHeight of 10 gives a ground jump of about 3.33.
	/// </summary>
	public void JumpButton(bool touched)
	{
		if (!gameData.CanMove())
		{
			return;
		}
		
		if(!touched) return;
		// Cleared so LateUpdate's slope branch does not force grounded back to true right after
		// takeoff.
		onSlope = false;
		if (swimming && (gameData.SaveFile().HasSpell("WATER")||gameData.inChallengeMode))
		{
			GetComponent<Rigidbody>().velocity = new Vector3(0, jumpHeight, 0);
			AnimateJump();
			grounded=false;
			
			return;
		}
		
		if (grounded || myJumpDelay > 0)
		{
			if(gameData.SaveFile().GetJumpLevel() == 0 &&!gameData.inChallengeMode){
				GetComponent<Rigidbody>().velocity = new Vector3(0, jumpHeight/3, 0);
			}else{
				GetComponent<Rigidbody>().velocity = new Vector3(0, jumpHeight, 0);
			}
			grounded=false;
			// Closing the late-jump window stops a second ground jump in the same airtime.
			myJumpDelay=0;
			AnimateJump();
			// Leaves the single air jump available after a ground jump.
			doubleJump=false;
		}
		else
		{
			if(!doubleJump){
				if(gameData.SaveFile().GetJumpLevel() > 1||gameData.inChallengeMode){
			        doubleJump = true;
					myJumpDelay=0;
			        GetComponent<Rigidbody>().velocity = new Vector3(0, doubleJumpHeight, 0);	        
					AnimateJump();
				}
			}
		}
	}
	
	public void FireButton(bool touched)
	{
		if (!gameData.CanMove())
		{
			return;
		}
		if (touched){
			Shoot();
		}
		
	}
	
	
	/// <summary>
	/// Firing needs, in order: not stone, an expired cooldown, and a wand level above 0 (challenge
	/// mode skips the wand check). A swimmer with the Water spell and a wand below level 3 cannot
	/// fire.
	/// </summary>
	void Shoot(){
		if (isStone)
		{
			return;
		}
		if (myShootDelay > 0) return;
		
		
		
		if (gameData.SaveFile().GetWandLevel() <= 0 &&!gameData.inChallengeMode) return;
		
		if (gameData.SaveFile().GetWandLevel() < 3 && gameData.SaveFile().HasSpell("Water") 
			&& swimming&&!gameData.inChallengeMode) return;
		
		
		

		
		//ready	
		GameObject fireball = null;
		Vector3 shootPosition = gameObject.transform.position;
		
		fireball = Instantiate(Fireball_Prefab,shootPosition,gameObject.transform.rotation);
		if (!gameData.inChallengeMode)
		{
			// Outside challenge mode the fireball takes the saved wand level; challenge mode
			// always uses level 3.
			fireball.GetComponent<Fireball_Script>().SetLevel(gameData.SaveFile().GetWandLevel());
		}
		else
		{
			fireball.GetComponent<Fireball_Script>().SetLevel(3);
		}
		
		// Parenting to the room means destroying the room also destroys its fireballs.
		fireball.transform.parent = currentRoom.transform;
		Vector3 shootVelocity;
		// LateUpdate gives a positive x scale for leftward movement, so the fireball travels with
		// negative speed and its sprite is mirrored.
		if (gameObject.transform.localScale.x >0)
		{
			shootVelocity = new Vector3(-shootSpeed,0,0);
			shootPosition += new Vector3(-0.5f,0,0);
			fireball.transform.localScale = new Vector3(-fireball.transform.localScale.x,fireball.transform.localScale.y,fireball.transform.localScale.z);
		}
		else
		{
			shootVelocity = new Vector3(shootSpeed,0,0);
			shootPosition += new Vector3(0.5f,0,0);
		}
		// A shrunk player, whose x scale is ±0.5, halves the fireball; a halfSize room halves it
		// again, down to a quarter.
		if (Mathf.Abs(gameObject.transform.localScale.x) == 0.5f)
		{
			fireball.transform.localScale /=2;
		}
		if (halfSize)
		{
			fireball.transform.localScale /= 2;
		}
		
		
		fireball.GetComponent<Fireball_Script>().SetVelocity(shootVelocity);
		myShootDelay = ShootDelay;
		bulletsShotThisRoom++;
		
	}
	
	/// <summary>
	/// A release records the direction and opens a window of dashTimeNeeded seconds. A press in
	/// that same direction inside the window sets dashTimer to 10, which marks a dash.
	/// </summary>
	public void MoveButton(bool touched,DIRECTION dir){
		
		if (!touched)
		{
			if(movingLeft){
				lastDashDir =DIRECTION.LEFT;
			}else if (movingRight){
				lastDashDir =DIRECTION.RIGHT;
			}
			
			this.movingLeft = false;
			this.movingRight = false;
			
			dashTimer=dashTimeNeeded;
			
			return;
		}
		
		// Releases are handled above this check, so a release is recorded even while the player
		// cannot move.
		if (!gameData.CanMove())
		{
			return;
		}
		
		if(dir == DIRECTION.LEFT)
		{
			if (dashTimer >0)
			{
				if (lastDashDir ==DIRECTION.LEFT)
				{
					dashTimer=10;
				}
			}
			if (!movingLeft)
			{
				movingLeft = true;
				movingRight = false;
				AnimateWalk();
			}
		}else if (dir == DIRECTION.RIGHT)
		{
			if (dashTimer >0)
			{
				if (lastDashDir ==DIRECTION.RIGHT)
				{
					dashTimer=10;
				}
			}
			if(!movingRight)
			{
				movingLeft = false;
				movingRight = true;
				AnimateWalk();
			}
		}
	}
	
	
	/// <summary>
	/// Caps each velocity axis to ±10 and zeroes z to keep motion in the 2D plane, then ticks the
	/// cooldowns. On desktop only, it polls keys and routes them into the same handlers the touch
	/// interface uses.
	/// </summary>
	void Update()
	{
		if(GetComponent<Rigidbody>().velocity.x > 10.0f) {
     		GetComponent<Rigidbody>().velocity = new Vector3(10.0f, GetComponent<Rigidbody>().velocity.y);
  		} else if (GetComponent<Rigidbody>().velocity.x < -10.0f){
			GetComponent<Rigidbody>().velocity = new Vector3(-10.0f, GetComponent<Rigidbody>().velocity.y);
		}
		
		if(GetComponent<Rigidbody>().velocity.y > 10.0f) {
     		GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 10.0f);
  		} else if (GetComponent<Rigidbody>().velocity.y < -10.0f){
			GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, -10.0f);
		}
		
		if (GetComponent<Rigidbody>().velocity.z != 0){
			// The two-argument Vector3 constructor sets z to 0.
			GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x,GetComponent<Rigidbody>().velocity.y);
		}
		
		if(myShootDelay>0) myShootDelay -= gameData.GetDelta();
		
		if (dashTimer >0 && myShootDelay<10)
		{
			dashTimer -= gameData.GetDelta();
		}
			
		// On Windows Phone the hardware back key acts as a jump.
		if(Application.platform == RuntimePlatform.WP8Player){
			if(Input.GetKeyUp(KeyCode.Escape)){
				JumpButton(true);
			}
		}
		
		// Touch platforms return here, so keyboard polling runs only on desktop.
		if(Application.platform == RuntimePlatform.IPhonePlayer||
		Application.platform ==RuntimePlatform.Android||
		Application.platform == RuntimePlatform.WP8Player){
			return;
		}
		
		//keyboard type
		if(gameData.GetKeyboardType() == "QWERTY")
		{
			// Key down starts one jump; the held state only lights the on-screen button. QWERTZ
			// uses y for the same key position.
			if (Input.GetKeyDown("z")){
				JumpButton(true);
			}
				
			if (Input.GetKey("z")){
				gameData.theInterface.jumpButton_Key(true);
			}
			else{
				gameData.theInterface.jumpButton_Key(false);
			}
		}
		if(gameData.GetKeyboardType() == "QWERTZ")
		{
			if (Input.GetKeyDown("y")){
				JumpButton(true);
			}
			if (Input.GetKey("y")){
				gameData.theInterface.jumpButton_Key(true);
			}
			else{
				gameData.theInterface.jumpButton_Key(false);
			}
		}
		//end keyboard type
		
		if (Input.GetKey("down")){
			gameData.ShrinkButton(true);
			gameData.theInterface.shrinkButton_Key(true);
		}else{
			gameData.theInterface.shrinkButton_Key(false);
			gameData.ShrinkButton(false);
		}
		

		if (Input.GetKey("left")){
			
			gameData.theInterface.leftArrow_Key(true);
			// Arrow keys go through gameData.MoveButton rather than calling this class directly.
			gameData.MoveButton(true,DIRECTION.LEFT);
		}else{
			gameData.theInterface.leftArrow_Key(false);
		}
		if (Input.GetKey("right" )){
			gameData.MoveButton(true,DIRECTION.RIGHT);
			gameData.theInterface.rightArrow_Key(true);
		}else{
			gameData.theInterface.rightArrow_Key(false);
		}
		
		// Once neither arrow is held, one release is sent, which records lastDashDir and opens the
		// dash window.
		if (gameData.moveDir != 0 && !Input.GetKey("left" ) && !Input.GetKey("right" ))
		{
			gameData.MoveButton(false,DIRECTION.LEFT);
		}
		
		if (Input.GetKey("x"))
		{
			// fireKeyHeld makes a held x fire once per press rather than every frame.
			if (!fireKeyHeld)
			{
				fireKeyHeld = true;
				FireButton(true);
			}
		}
		else
		{
			if (fireKeyHeld)
			{
				fireKeyHeld = false;
				FireButton(false);
				
			}
		}
				
		if (Input.GetKey("x"))
		{
			// Holding x also speeds up text while it is shown.
			gameData.DoubleTextSpeed();
			gameData.theInterface.shootButton_Key(true);
		}
		else
		{
			gameData.NormalTextspeed();
			gameData.theInterface.shootButton_Key(false);
		}
		
		if (Input.GetKey("p"))
		{
			gameData.PauseGame(true);
			gameData.OpenPauseMenu();
			
		}
	}
	
	/// <summary>
	/// Ignores a call that repeats the current state. Entering dangerous liquid while hearts are
	/// shown starts a 2-second timer. Drag is 1 out of water and 5 in water with the spell or
	/// challenge mode. Otherwise drag is left as it is and LateUpdate's buoyancy floats the player.
	/// </summary>
	public void SetInWater(bool inWater, float newLevel,bool dangerous)
	{
		if (swimming==inWater) return;
		
		if (inWater && myHearts.gameObject.activeSelf && dangerous)
		{
			bossLiquidTimer = 2;
		}else if (!inWater)
		{
			bossLiquidTimer = 0;
		}
		
		if (!inWater)
		{
			GetComponent<Rigidbody>().drag = 1;
		}
		else if((inWater))
		{
			if(gameData.inChallengeMode||gameData.SaveFile().HasSpell("Water")){
				GetComponent<Rigidbody>().drag = 5;
			}
		}
		swimming = inWater;
		// Example: a level of 0 at scale 1 gives a surface of 0.5; at scale 0.5 it gives 0.
		waterLevel = newLevel+thisTransform.localScale.y - 0.5f;
		waterLevelOffset = waterLevel;
		waterLevelOffsetUp = true;
		
	}	
	
	
	void AnimateWalk(){
		// Without a held direction, the walk animation is left to LateUpdate's idle logic.
		if (gameData.moveDir == 0) return;
		if (overrideAnimations||!gameData.CanMove()) return;
		if (grounded)
		{
			playerSprite.PlayAnim("Left_Walk");
		}else{
			playerSprite.PlayAnim("Left_Jump");
		}
		
	}
	
	void AnimateJump(){
		if (overrideAnimations) return;
		playerSprite.PlayAnim("Left_Jump");
	}
	
	public void DestroyCurrentRoom()
	{
		if (currentRoom != null)
		{
			Destroy(currentRoom.gameObject);
		}
	}
	
	/// <summary>
	/// With challenge health 3 no heart is removed, with 2 one is removed, and with 1 two are
	/// removed.
	/// </summary>
	public void ActivateHearts(){
		myHearts.gameObject.SetActive(true);
		myHearts.Reset();
		if(currentChallengeHealth<3)
			myHearts.MinusHealth();
		
		if (currentChallengeHealth == 1)
			myHearts.MinusHealth();
		
	}
	
	/// <summary>
	/// A null room falls back to ROOM_A1, and a missing door child falls back to the room object
	/// itself. The intro room turns off collider and gravity. The player is then placed at the
	/// spawn point of a Room_To_Room or Boss_Room_To_Room door, or else at the door's position.
	/// </summary>
	public void SetNewRoom(Room_Info theRoom, string theDoor)
	{
		bulletsShotThisRoom =0;
		if (theRoom == null)
		{
			//Room does not exist, defaulting to ROOM_A1
			theRoom = GameObject.Find("ROOM_A1").GetComponent<Room_Info>();
		}
		currentRoom = theRoom ;
		
		
		if (!currentRoom.transform.FindChild(theDoor))
		{
			currentDoor = theRoom.gameObject;
		}
		else
		{
			currentDoor = currentRoom.transform.FindChild(theDoor).gameObject;
		}
		
		
		currentRoom.ActivateRoom();
		if (theRoom.gameObject.name == "ROOM_A1_INTRO")
		{
			gameObject.GetComponent<Collider>().enabled=false;
			gameObject.GetComponent<Rigidbody>().useGravity=false;
			
		}
		else
		{
			gameObject.GetComponent<Rigidbody>().useGravity=true;
			gameObject.GetComponent<Collider>().enabled=true;
		}
		roomPrefab = theRoom;
		myHearts.gameObject.SetActive(false);
		gameData.FreezePlayer(false);
		// Resetting swimming here keeps a later SetInWater(true) for a water door from being
		// dropped by the same-state guard.
		SetInWater(false,0,false);
		SetRoomEffect();
		
		//save data room/door
		//challenge mode?
		if (!gameData.inChallengeMode)
		{
			// Challenge runs do not overwrite the saved room and door.
			gameData.SaveFile().UpdateRoom(theRoom.gameObject.name,theDoor);
		}
		
		
		if (currentDoor.GetComponent("Room_To_Room")!= null)
		{
			currentDoor.GetComponent<Room_To_Room>().DisableDoorObject();
			gameObject.transform.position = currentDoor.GetComponent<Room_To_Room>().GetSpawnPoint();
			
			if (currentDoor.GetComponent<Room_To_Room>().inWater)
			{
				SetInWater(true,0,false);
			}
		}
		else if (currentDoor.GetComponent("Boss_Room_To_Room")!= null)
		{
			currentDoor.GetComponent<Boss_Room_To_Room>().DisableDoorObject();
			gameObject.transform.position = currentDoor.GetComponent<Boss_Room_To_Room>().GetSpawnPoint();
						
			
			if (currentDoor.GetComponent<Boss_Room_To_Room>().inWater)
			{
			
				SetInWater(true,0,false);
			
			}
		}
		else
		{
			gameObject.transform.position = currentDoor.transform.position;
		}
	}
	public void SetChallengeHealth(int hp)
	{
		currentChallengeHealth = hp;
	}
	
	public void Respawn()
	{
		gameData.Respawn();
		SetInWater(false,0,false);
		
		bulletsShotThisRoom=0;
	}
	
	public void PlayerDied_NoLoss()
	{
		Respawn();
		gameData.textFactory.DisplayText("Glitch_Death");
	}
	
	/// <summary>
	/// Returns early with the invincibility spell outside challenge mode, or when the player cannot
	/// move. While hearts are shown, each call removes one heart and returns until IsDead is true.
	/// After that it records the death, saves it outside challenge mode and respawns.
	/// </summary>
	public void PlayerDied()
	{
		if ( gameData.SaveFile().HasSpell("Invincible") &&!gameData.inChallengeMode||!gameData.CanMove()) return;
		
		
		if (_TESTING_INVINCIBLE) return;
		
		if (myHearts.gameObject.activeSelf){
			
			myHearts.MinusHealth();
			
			
			if (!myHearts.IsDead()) return;
		}
		gameData.DataRecord("Deaths");
		if (!gameData.inChallengeMode)
		{
			gameData.SaveFile().PlayerDied();	
		}
		Respawn();
	}
	
	public bool isStone;
	/// <summary>
	/// Flattens the body to 0.75 by 0.5 and lifts the sprite by 0.25; Shoot refuses to fire while
	/// isStone is set.
	/// </summary>
	public void TurnToStone()
	{
		
		isStone = true;
		playerSprite.PlayAnim("Stone");
		gameObject.transform.localScale = new Vector3(0.75f,0.5f,1);
		Vector3 oldPos = gameObject.transform.position;
		oldPos.y+=0.25f;
		playerSprite.transform.position = oldPos;
	}
	
	/// <summary>
	/// Filled by SweepTest in LateUpdate and read when the sweep is blocked.
	/// </summary>
	RaycastHit hit;
	public bool stopMoving;
	/// <summary>
	/// Set when a shock ends; while true, a pause or freeze no longer stores and zeroes velocity.
	/// </summary>
	public bool dropDown;
	public bool overrideMovement=false;
	
	public void Hide()
	{
		playerSprite.Hide(true);
	}
	
	public void UnHide()
	{
		playerSprite.Hide(false);
	}
	
	/// <summary>
	/// While true, LateUpdate will not grow the player back to full size.
	/// </summary>
	bool forcedShrink;
	
	/// <summary>
	/// Velocity saved when a pause begins; zero means nothing is stored.
	/// </summary>
	Vector3 lastVelocity = Vector3.zero;
	
	void LateUpdate()
	{
		// The shock counts as finished once the ElectricBlast object is inactive. The player is
		// then bounced up and any text is shown.
		if (afterShockText!= string.Empty&&afterShockText!="_RemoveGravity"&&afterShockText!="_Unfreeze")
		{
			if(!ElectricBlast.gameObject.activeSelf)
			{
				gameObject.GetComponent<Collider>().enabled=true;
				//shock over
				string unFreeze = string.Empty;
				// The "_@Unfreeze" marker is stripped from the text and turned into a follow-up
				// step that unfreezes on landing.
				if(afterShockText.Contains("_@Unfreeze"))
				{
					unFreeze = "_Unfreeze";
					afterShockText=afterShockText.Replace("_@Unfreeze",string.Empty);
				}
				if(afterShockText!="null")gameData.textFactory.DisplayText(afterShockText);
				if (!gameObject.GetComponent<Rigidbody>().useGravity)
				{
					// Gravity was off before the shock, so it is turned off again once a
					// Physics_Stop surface lies within 0.5 below.
					afterShockText = "_RemoveGravity";
				}else if(unFreeze!=string.Empty)
				{
					afterShockText = "_Unfreeze";
				}else
				{
					afterShockText = string.Empty;
				}
				gameObject.GetComponent<Rigidbody>().useGravity=true;
				// Horizontal speed is the difference of two random values, so with jumpHeight 10
				// it lies between -5 and 5.
				GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(0.0f,jumpHeight/2)-UnityEngine.Random.Range(0.0f,jumpHeight/2),jumpHeight,0);
				dropDown = true;
								
				
				return;
			}
		}else if (afterShockText == "_RemoveGravity")
		{
			if(Physics.Raycast (thisTransform.position, raycastDir, 0.5f,1<<LayerMask.NameToLayer("Physics_Stop")))	
			{
				afterShockText=string.Empty;
				gameObject.GetComponent<Rigidbody>().useGravity=false;
			}
		}else if (afterShockText == "_Unfreeze")
		{
			if(grounded)
			{
				gameData.FreezePlayer(false);
				afterShockText=string.Empty;
			}
		}
		
		// On the first paused frame the velocity is saved, gravity is turned off and the body
		// stops; later paused frames only return.
		if (gameData.IsGamePaused() ||!gameData.CanMove()){
			if (!dropDown)
			{
				if(lastVelocity == Vector3.zero)
				{
					GetComponent<Rigidbody>().useGravity=false;
					lastVelocity = GetComponent<Rigidbody>().velocity;
					GetComponent<Rigidbody>().velocity = Vector3.zero;	
				}			
				
				return;
			}
		}
		
		// On resume, gravity and the saved velocity come back before any other movement.
		if(lastVelocity != Vector3.zero || !GetComponent<Rigidbody>().useGravity)
		{
			GetComponent<Rigidbody>().useGravity=true;
			GetComponent<Rigidbody>().velocity = lastVelocity;
			lastVelocity = Vector3.zero;	
		}
		
		if(overrideMovement) return;
		//left/right scale
		if (gameData.shrunk && 
			(gameObject.transform.localScale.x!=0.5f || gameObject.transform.localScale.x!= -0.5f) ||
			(halfSize||forcedEffect == ROOMEFFECT.SHRINK)
			)
		{
			// The sign of x scale is kept so facing survives a size change, and 1 or 0.5 is chosen
			// by the shrink state.
			if (!gameData.shrunk && forcedEffect != ROOMEFFECT.SHRINK)
			{
				if (gameObject.transform.localScale.x < 0)
				{
					gameObject.transform.localScale = new Vector3(-1,1,1);
				}else
				{
					gameObject.transform.localScale = new Vector3(1,1,1);
				}
			}else
			{	
				if (gameObject.transform.localScale.x < 0)
				{
					gameObject.transform.localScale = new Vector3(-0.5f,0.5f,0.5f);
				}else
				{
					gameObject.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				}
			}
			if (halfSize)
				gameObject.transform.localScale /= 2;
		}else if(!gameData.shrunk)
		{	
			if (gameObject.transform.localScale.x !=1 )
			{
				if (gameObject.transform.localScale.x != -1 && !forcedShrink)
				{
					// Growth happens only when three upward rays, at the left edge, centre and
					// right edge, find no Physics_Stop within 0.5, so the player never grows into
					// a ceiling. The player is then raised by a quarter of the new height, 0.25 at
					// scale 1, unless turned to stone.
					if(!Physics.Raycast (thisTransform.position - new Vector3(thisTransform.localScale.x,0,0), Vector3.up, 0.5f,1<<LayerMask.NameToLayer("Physics_Stop")))
					{
						if(!Physics.Raycast (thisTransform.position, Vector3.up, 0.5f,1<<LayerMask.NameToLayer("Physics_Stop")))
						{
							if(!Physics.Raycast (thisTransform.position + new Vector3(thisTransform.localScale.x,0,0), Vector3.up, 0.5f,1<<LayerMask.NameToLayer("Physics_Stop")))
							{
								if (gameObject.transform.localScale.x  < 0)
								{
									gameObject.transform.localScale = new Vector3(-1,1,1);
								}else
								{
									gameObject.transform.localScale = new Vector3(1,1,1);
								}
									
									if (halfSize)
									gameObject.transform.localScale /= 2;
									if (!isStone)
									{
										gameObject.transform.position += new Vector3 (0,gameObject.transform.localScale.y/4,0);
									}
							}
						}
					}
				}
			}
		}
		
		
		
		//LEFT/RIGHT SCALE
		
		if (frozenPos != Vector3.zero)
		{
			// Returning here skips buoyancy, movement and ground checks while frozen.
			thisTransform.position = frozenPos;
			return;
		}
		
		if (myHearts.gameObject.activeSelf && bossLiquidTimer >0)
		{
			bossLiquidTimer-=gameData.GetDelta();
			
			if (bossLiquidTimer <= 0)
			{
				// Restarting at 2 removes one heart every 2 seconds while the player stays in the
				// liquid.
				bossLiquidTimer = 2;
				PlayerDied();
			}
			
		}
		
		
		// Without the water spell the player floats. forceFactor is 1 when level with the surface,
		// 0 at floatHeight (0.1) above it, and above 1 when deeper. The uplift opposes gravity,
		// minus a damping term from vertical speed.
		if (swimming&&!gameData.SaveFile().HasSpell("Water")&&!gameData.inChallengeMode)
		{
			
			if (Mathf.Abs(waterLevelOffset)< Mathf.Abs(waterLevel-(waterLevel/5000)))
			{
				waterLevelOffsetUp = true;
			}
			
			if (waterLevelOffsetUp)
			{
				waterLevelOffset += Mathf.Abs(waterLevel/40000);
			}
			
			Vector3 actionPoint = base.transform.position + base.transform.TransformDirection(buoyancyCentreOffset);
			
			float forceFactor = 1f - ((actionPoint.y - waterLevelOffset) / floatHeight);
			if (forceFactor > 0f)
			{
			
				Vector3 uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
				GetComponent<Rigidbody>().AddForceAtPosition(uplift, actionPoint);
			}
		}
		
		
		//check 
		if(gameData.CanMove())
		{
			// The sign of x scale holds facing: positive when moving left and negative when moving
			// right; Shoot reads it.
			if(gameData.moveDir<0)
			{
				//default is right
				if(thisTransform.localScale.x<0)
				{
					thisTransform.localScale = new Vector3(Mathf.Abs(thisTransform.localScale.x),thisTransform.localScale.y,thisTransform.localScale.z);
				}
			}else if (gameData.moveDir >0){
				if (thisTransform.localScale.x >0)
				{
					thisTransform.localScale = new Vector3(-Mathf.Abs(thisTransform.localScale.x),thisTransform.localScale.y,thisTransform.localScale.z);
				}
			}
		}//end check left/right
		if(gameData.CanMove())
		{
			// With moveSpeed 4, normal speed is 4 × 0.75 = 3 units per second. With the Dash
			// spell, or in challenge mode, during a dash it doubles to 6.
			if(dashTimer > dashTimeNeeded*2)
			{
				if (gameData.SaveFile().HasSpell("Dash")||gameData.inChallengeMode){
					movement = gameData.moveDir * moveSpeed * 0.75f * (2) * gameData.GetDelta();
				}else
				{
					movement = gameData.moveDir * moveSpeed * 0.75f * (1) * gameData.GetDelta();
				}
			}else	
				movement = gameData.moveDir * moveSpeed * 0.75f * gameData.GetDelta();
		
			// Sweeps the body along moveDir for this frame's distance. A hit blocks the move
			// unless it is a slope or a trigger.
			if(!GetComponent<Rigidbody>().SweepTest(new Vector3(gameData.moveDir,0,0),out hit,new Vector3(movement,0,0).magnitude))
			{
				
				thisTransform.Translate (movement, 0,0);
				
			}else
			{
				if (hit.collider.gameObject.CompareTag("Brick_SlantedRight"))
				{
				
					thisTransform.Translate(movement , 0,0);
				}else if(hit.collider.isTrigger)
				{
					thisTransform.Translate(movement , 0,0);
				}
			}
		}
		//end moving
		
		//slope
		if (onSlope)
		{
			
			// Each branch pushes the body down with a small force and marks it grounded, so slopes
			// count as floor for jumping.
			if (currentRoom.name == "ROOM_A24(Clone)")
			{
				if (gameData.moveDir == 1)
				{
					GetComponent<Rigidbody>().AddForce (0, -5  , 0); 
					grounded =true;
					doubleJump = false;
				}
				else
				{
					GetComponent<Rigidbody>().AddForce (0, -5  , 0); 
					grounded =true;
					doubleJump = false;
				}
			}else
			{
				GetComponent<Rigidbody>().AddForce (0, -5  , 0); 
				grounded =true;
				doubleJump = false;
			}
		}//end slope
		
		
		//platform collision
		else if(Physics.Raycast (thisTransform.position, raycastDir, 0.5f))
		{
			
			// A landing counts only when vertical speed is below jumpHeight/10, which is 1 for a
			// jumpHeight of 10, so rising through the probe is not a landing. Friction is 0.4 on
			// the ground and 0 in the air, so the player does not stick to walls.
			if(!grounded)
			{
				if(GetComponent<Rigidbody>().velocity.y < jumpHeight/10)
				{
					grounded=true;
					gameObject.GetComponent<BoxCollider>().material.dynamicFriction = 0.4f;
					gameObject.GetComponent<BoxCollider>().material.staticFriction = 0.4f;
					doubleJump = false;
					if(movement != 0)AnimateWalk();
				}
			}
		}else{
			
			if(grounded)
			{	
				// Walking off a ledge opens the late-jump window.
				doubleJump = false;
				myJumpDelay=jumpDelay;
			}
			grounded = false;
			
			gameObject.GetComponent<BoxCollider>().material.dynamicFriction = 0;
	   		gameObject.GetComponent<BoxCollider>().material.staticFriction = 0;
		}
		//end platform collision
		
		if(myJumpDelay>0)
		{
			myJumpDelay -= gameData.GetDelta();
		}
		
		// Standing still on the ground restarts the idle animation unless something else is
		// already playing it.
		if(movement == 0 && grounded&&!overrideAnimations)
		{
			doubleJump = false;
			
			if(!playerSprite.Animating)
			{
				playerSprite.PlayAnim("Left_Idle");
			}else{
				if(playerSprite.GetCurAnim().name != "Left_Idle")
				{
					playerSprite.PlayAnim("Left_Idle");
				}
			}
				
		}
	}
	
	public void ForceShrink(bool forced)
	{
		forcedShrink = forced;
		
	}
	
	/// <summary>
	/// Ticking SetStartPosition in the editor copies the current position and clears the box. A red
	/// X 0.5 units wide marks StartPosition.
	/// </summary>
	void OnDrawGizmos()
	{
		if (SetStartPosition)
		{
			SetStartPosition = false;
			StartPosition = new Vector2(gameObject.transform.position.x,gameObject.transform.position.y);
		}
		
		Gizmos.color = Color.red;
        Gizmos.DrawLine(new Vector3(StartPosition.x-0.25f, StartPosition.y-0.25f, 0), new Vector3(StartPosition.x+0.25f, StartPosition.y+0.25f, 0));
        Gizmos.DrawLine(new Vector3(StartPosition.x+0.25f, StartPosition.y-0.25f, 0), new Vector3(StartPosition.x-0.25f, StartPosition.y+0.25f, 0));
	}
}
