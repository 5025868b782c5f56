/*
 * Plays an animator trigger, a sound and particles when a collider enters this trigger, or only
 * for colliders tagged otherTag when useTag is set. Any effect left unassigned is skipped.
 */
using UnityEngine;

public class animTriggerOnTriggerEnter : MonoBehaviour {

	public Animator anim;
	public string triggerString = "trEnter";
	public string otherTag = "Obstacle";
	public bool useTag;
	public AudioSource _audio;
	public ParticleSystem _particleSystem;

	void OnTriggerEnter(Collider other) {
		if(useTag){
			if(other.gameObject.tag==otherTag){
				playEffekt();
			}
		}else{
			playEffekt();
		}
	}
	
	/// <summary>
	/// Public, so it can also be fired directly without a collision.
	/// </summary>
	public void playEffekt(){
		if(anim!=null) anim.SetTrigger(triggerString);
		if(_audio!=null) _audio.Play ();
		if(_particleSystem!=null) _particleSystem.Play ();
	}
}
