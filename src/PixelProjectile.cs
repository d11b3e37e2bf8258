/*
 * A shot fired by an interactable. It moves 9 units a second along x, to the right for player
 * shots and to the left for other owners. Each frame it looks in its owner's lane for an opposing
 * target close enough to hit. It damages the first one it finds through its owner's DoDamage, then
 * stops and fades out. It removes itself once it has travelled one unit past the owner's range.
 */
using UnityEngine;

public class PixelProjectile : MonoBehaviour {

	public PixelInteractable parent;
	bool initialized=false;
	float startX;
	bool canMove=true;

	public void Init(PixelInteractable p){
		parent=p;
		if(parent.ObjectType==PixelObjectType.minion){
			// Minions launch from their GO object, other owners from their model.
			transform.position=((PixelMinion)parent).GO.transform.position;
		}
		else{
			transform.position=parent.Model.transform.position;
		}
		startX=transform.position.x;

		initialized=true;
		if(hitEffectPrefab==null)
			hitEffectPrefab=Resources.Load<GameObject>("Graphics/Effects/ProjectileHit");
		name=parent.Name+"_Projectile";
	}

	void Update(){
		if(!initialized || !canMove)
			return;

		if(parent.ObjectOwner==Owner.player)
			transform.position+=Vector3.right*Time.deltaTime*9f;
		else
			transform.position+=Vector3.left*Time.deltaTime*9f;

		FindTarget();
		// For example, range 4 removes the shot after 5 units, about 0.56 seconds of flight.
		if(Mathf.Abs(startX-transform.position.x)>=parent.Range+1){
			Destroy(gameObject);
		}
	}

	void FindTarget(){
		for(int i=0;i<Common.gameManager.interactableInGame[parent.Lane].Count;i++){ 
			var interactable=Common.gameManager.interactableInGame[parent.Lane][i];
			
			if(interactable.ObjectOwner==parent.ObjectOwner)
				continue;
			
			// Only targets within 0.2 units along x count as touching.
			if(Mathf.Abs(interactable.Model.transform.position.x-transform.position.x)>.2f)
				continue;
			
			if(interactable.ObjectType==PixelObjectType.collectible)
				continue;

			// Tower shots can only hit minions.
			if(parent.ObjectType==PixelObjectType.building && interactable.ObjectType!=PixelObjectType.minion)
				continue;

			Hit(interactable);
			// At most one target is hit, and because canMove is then false, Update never searches
			// again.
			break;
		}
	}
	// Loaded once, by the first Init, as the engine allows no Resources.Load while it constructs a
	// component.
	static GameObject hitEffectPrefab;
	void Hit(PixelInteractable target){
		int towerModifierHit=0;
		if(parent.ObjectType==PixelObjectType.building){
			// The modifier equals the number of earlier tower hits on that minion, so it is 0 for
			// the first hit, 1 for the second, and so on.
			towerModifierHit=((PixelMinion)target).towerhit*1;
			((PixelMinion)target).towerhit++;
		}
		parent.dealtDamageModifier=towerModifierHit;
		parent.DoDamage(target);
		canMove=false;
		DestroyProjectile();
	}

	void DestroyProjectile(){
		// Turning off emission lets the particles already emitted fade out before removal. Without
		// a particle system, the object goes after 0.5 seconds.
		if(gameObject.GetComponent<ParticleSystem>()!=null){
			gameObject.GetComponent<ParticleSystem>().enableEmission=false;
			gameObject.AddComponent<AutoDestroy>();
		}
		else{
			AutoDestroy aux=gameObject.AddComponent<AutoDestroy>();
			aux.destroyTime=.5f;
		}

		ParticleSystem[] auxP=gameObject.GetComponentsInChildren<ParticleSystem>();

		if(hitEffectPrefab!=null){
			GameObject afterFx=Instantiate(hitEffectPrefab);
			afterFx.transform.position=transform.position;
		}

		foreach(ParticleSystem ps in auxP){
			ps.enableEmission=false;
		}
	}
}
