/*
 * Damages the minion on the same object once a second, starting at once, and parents a copy of an
 * assigned effect to it. A duration of -1 runs forever. Any other value counts down each frame,
 * and when it drops below zero the effect copy and this component are destroyed.
 */
using UnityEngine;

public class DamageOverTime : MonoBehaviour {

	private bool autoRemove=true;
	public int damage;
	private float duration=-1;
	private GameObject effect;
	public string source=string.Empty;

	public float Duration{
		get{return duration;}
		set{
			duration=value;
			if(duration==-1)
				autoRemove=false;
			else
				autoRemove=true;
		}
	}

	public GameObject Effect{
		get{return effect;}
		set{
			effect=value;
			AddEffect();
		}
	}

	void Start(){
		if(duration==-1)
			autoRemove=false;
		InvokeRepeating("DoDamage",0,1f);
	}

	void Update(){
		if(autoRemove){
			duration-=Time.deltaTime;
			if(duration<0){
				Destroy(effect);
				Destroy(this);
			}
		}
	}

	void DoDamage(){
		GetComponent<PixelMinionView>().Controller.RecieveDamage(damage, null);
	}
	void AddEffect(){
		GameObject go=Instantiate(effect);
		// The copy is kept, so it is the copy that is removed when the effect runs out.
		effect=go;

		go.transform.parent=transform;
		go.transform.localPosition=Vector3.zero;
	}
}
