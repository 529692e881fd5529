/*
 * A particle-and-collider wall for boss rooms that switches itself off whenever it is enabled and
 * is switched on through TurnOn. In the editor, gizmo drawing copies the two inspector colors onto
 * the particle systems.
 */
using UnityEngine;

public class BossBarrier : MonoBehaviour {
	
	public ParticleSystem myParticles1;
	public ParticleSystem myParticles2;
	public Collider myBarrier;
	
	public Color particleColor1 = Color.red;
	public Color particleColor2 = Color.black;
	Color lastParticleColor1 = Color.red;
	Color lastParticleColor2 = Color.black;
	// Use this for initialization
	void Start () 
	{
	}
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
		myParticles1.enableEmission = false;
		myParticles2.enableEmission = false;
		myBarrier.gameObject.SetActive(false);
	}
	
	public void TurnOn()
	{
		// Activated first: if the object was inactive, this runs OnEnable, which switches
		// everything off, so the lines below must come after it.
		gameObject.SetActive(true);
		
		myParticles1.enableEmission = true;
		myParticles2.enableEmission = true;
		myBarrier.gameObject.SetActive(true);
		myParticles1.Play();
		myParticles2.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrawGizmos()
	{
		// A color is pushed to its particle system only when it differs from the last one sent.
		if(lastParticleColor1 != particleColor1)
		{
			lastParticleColor1 = particleColor1;
			
			myParticles1.startColor = particleColor1;
		}
		
		if(lastParticleColor2 != particleColor2)
		{
			lastParticleColor2 = particleColor2;
			
			myParticles2.startColor = particleColor2;
		}
	}
}
