/*
 * Plays a randomly chosen clip from one of five sound lists, starting with a summon sound. Each
 * clip plays on a new temporary object with randomized pitch and volume. All lists share one
 * one-second cooldown, so a request made while it runs is dropped and not queued.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class MinionSounds : MonoBehaviour {

	public AudioClip[] attackSounds;
	public AudioClip[] summonSounds;
	public AudioClip[] deathSounds;
	public AudioClip[] reaciveDamageSounds;
	public AudioClip[] selectionSounds;

	public AudioClip clipToPlay;

	public float pitchRand=10;
	public float pitchOffset;
	public float defaultVolume=1;
	public float volumeRand=15;
	public float volumeOffset;

	/// <summary>
	/// Seconds left before another sound may play. Update counts it down to zero or just below.
	/// </summary>
	float delay;
	void Awake(){
		gameObject.GetComponent<AudioSource>().playOnAwake=false;
	}

	void Start () {
		PlaySummonSound();
	}

	void Update () {
		if(delay>0)
		{
			delay-=Time.deltaTime;
		}
	}

	public void PlaySummonSound(){

		// An empty list plays nothing and leaves the cooldown untouched.
		if(summonSounds.Length>0){
			clipToPlay=summonSounds[Random.Range(0,summonSounds.Length)];
			PlaySound();
		}
	}

	public void PlayAttackSound(){
		if(attackSounds.Length>0){
			clipToPlay=attackSounds[Random.Range(0,attackSounds.Length)];
			PlaySound();
		}
	}

	public void PlayDeathSound(){
		if(deathSounds.Length>0){
			clipToPlay=deathSounds[Random.Range(0,deathSounds.Length)];
			PlaySound();
		}
	}

	public void PlayRecieveDamageSound(){
		if(reaciveDamageSounds.Length>0){
			clipToPlay=reaciveDamageSounds[Random.Range(0,reaciveDamageSounds.Length)];
			PlaySound();
		}
	}

	public void PlaySelectionSound(){
		if(selectionSounds.Length>0){
			clipToPlay=selectionSounds[Random.Range(0,selectionSounds.Length)];
			PlaySound();
		}
	}

	void PlaySound(){ //WORK AROUND FOR POOP PERFOMANCE
		if(delay>0)
			return;
		delay=1;

		GameObject SO=new GameObject();
				SO.name=clipToPlay.name;
				SO.AddComponent<AudioSource>();
				SO.GetComponent<AudioSource>().clip=clipToPlay;

				// With pitchRand 10 and no offset, this is 1 - 0.1 + [0, 0.2], so the pitch ranges
				// from 0.9 to 1.1.
				SO.GetComponent<AudioSource>().pitch=1-(pitchRand/100)+Random.Range(0,pitchRand*2)/100+pitchOffset;

				// With defaultVolume 1 and volumeRand 15, this is 1 - 0.15 + [0, 0.15], so the
				// volume ranges from 0.85 to 1.0 before the offset.
				SO.GetComponent<AudioSource>().volume=defaultVolume-(volumeRand/100)+Random.Range(0,volumeRand)/100+volumeOffset;
				
				SO.GetComponent<AudioSource>().Play();
				// The object is removed once the clip's length has passed.
				AutoDestroy aux=SO.AddComponent<AutoDestroy>();
				aux.destroyTime=clipToPlay.length;
	}
}
