/*
 * Bobs up and down until the player touches it. It then starts the slime boss fight and raises the
 * barrier, and spins its sprite into a target object before destroying itself.
 */
using UnityEngine;

public class SlimeBossTrigger : MonoBehaviour {
	public Color particleColor = Color.red;
	private Color lastParticleColor = Color.red;
	private Game_Data gameData;
	
	public SlimeBoss slimeBoss;
	public BossBarrier bossBarrier;
	private bool goingUp = true;
	private Vector3 startingPoint;
	
	public GameObject mySprite;
	public ParticleSystem particleIdle;
	public GameObject moveTowardsObject;
	private bool movingIntoBoss;
	
	private void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	[Multiline(3)]
	public string SlimeBossStarted_Text = "SlimeBoss_Started";
	
	// Use this for initialization
	void Start () {
		// The bob goes up at 0.125 per delta to 0.25 above this point, then back down below it.
		startingPoint = gameObject.transform.position;
		particleIdle.startColor = particleColor;
	}
	void OnEnable(){
		
	}
	
	
	// Update is called once per frame
	void Update () {
		if(movingIntoBoss){
			mySprite.transform.eulerAngles = new Vector3(0, 0, mySprite.gameObject.transform.eulerAngles.z - 70 * gameData.GetDelta());
			mySprite.transform.position = Vector3.MoveTowards(mySprite.transform.position, moveTowardsObject.transform.position, 5f * gameData.GetDelta());
			// MoveTowards returns the target exactly once within reach, so this equality holds on
			// arrival; the start text shows only outside challenge mode.
			if(mySprite.transform.position == moveTowardsObject.transform.position){
				if(!gameData.inChallengeMode){
					
					gameData.textFactory.DisplayText(SlimeBossStarted_Text);
				}
				Destroy(gameObject);
			}
			return;
			
		}
		if(goingUp){
			transform.Translate(new Vector3(0, 0.125f * gameData.GetDelta(), 0));
			if(transform.position.y > startingPoint.y + (0.25f)) {
				goingUp = false;
			}
		} else {
			transform.Translate(new Vector3(0, -0.125f * gameData.GetDelta(), 0));
			if(transform.position.y < startingPoint.y) {
				goingUp = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == "Player"){
			gameData.thePlayer.ActivateHearts();
			// Disabling the collider starts the fight only once.
			gameObject.GetComponent<Collider>().enabled = false;
			particleIdle.gameObject.SetActive(false);
			slimeBoss.StartFight();
			bossBarrier.TurnOn();
			movingIntoBoss = true;
			
		}
	}
	
	private void OnDrawGizmos(){
		// Keeps the idle particle colour in step with particleColor while editing.
		if(lastParticleColor != particleColor){
			lastParticleColor = particleColor;
			particleIdle.startColor = particleColor;
		}
		Gizmos.color = Color.red;
		Gizmos.DrawLine(moveTowardsObject.gameObject.transform.position - new Vector3(0.25f, 0.25f, 0f),
						moveTowardsObject.gameObject.transform.position + new Vector3(0.25f, 0.25f, 0f));
						
		Gizmos.DrawLine(moveTowardsObject.gameObject.transform.position - new Vector3(0.25f, -0.25f, 0f),
						moveTowardsObject.gameObject.transform.position + new Vector3(0.25f, -0.25f, 0f));
	}
}
