/*
 * Runs the lane combat for minions and obstacles: every live unit is registered in the shared
 * per-lane list `Common.gameManager.interactableInGame[lane]` when it is built and removed when it
 * is destroyed. Each frame, `PixelMinionView.Update` drives `PixelMinion.FindInteractable`, which
 * scans that lane list to collect, attack or keep marching. `PixelObstacleView.Update` drives
 * `PixelObstacle.FindInteractable` the same way, but only for obstacles that deal damage. Hits go
 * through `DoDamage` into `RecieveDamage`, where defense traits and per-type adjustments run
 * before HP is reduced. When HP falls to zero or below, `Destroy` runs; it is also called when a
 * minion leaves the field or a turn ends.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
/// <summary>
/// Base for anything that can deal and take damage; owns HP, traits, targeting and the registration
/// in the lane list.
/// </summary>
public abstract class PixelInteractable : PixelObjectBase, Attackable, Attacker
{
	#region Stats 

	protected int damage;													
	protected int maxHP;
	protected int actualHP;
	protected float attackSpeed = 1.0f;
	protected bool isDead;

	#endregion

	#region References 

	protected PixelInteractable target;
	protected GameObject projectile;
	protected GameObject damageEffect;
	protected GameObject deathEffect;
	protected int range = 1;

	protected List<PixelTrait> traits = new List<PixelTrait>();
	protected List<SubType> objectSubTypes = new List<SubType>();

	/// <summary>
	/// Bonus subtracted from the next hit received, then reset to 0 at the end of `RecieveDamage`.
	/// </summary>
	public int recivedDamageModifier = 0;
	/// <summary>
	/// Bonus added to the next hit dealt, then reset to 0 in `DoDamage`, so it applies to one hit
	/// only.
	/// </summary>
	public int dealtDamageModifier = 0;
	/// <summary>
	/// Hold the hit being processed while `RecieveDamage` runs, so defense traits and
	/// `SpecialDamageRecieve` can read or change the amount; `damageRecived` is reset to 0
	/// afterwards.
	/// </summary>
	public int damageRecived = 0;
	public PixelInteractable damageRecivedFrom;
	private int specialDamage = 0;


	#endregion

	#region Properties 

	public GameObject Projectile { get { return projectile; } }
	public List<SubType> ObjectSubTypes { get { return objectSubTypes; } }
	public bool hasProjectile { get { return projectile != null; } }
	/// <summary>
	/// Range in world units: tiles times `TileDistance`; with range 3 and `TileDistance` 1.5 this
	/// is 4.5.
	/// </summary>
	public float Range { get { return range * PixelTerrain.TileDistance; } }
	public bool isAOE { get {  return false; } }
	public bool IsDead { get { return isDead; } }
	public int Damage { get { return damage; } }
	public int ActualHP { get { return actualHP; } }
	public int MaxHP { get { return maxHP; } }
	public float AttackSpeed { get { return attackSpeed; } }

	#endregion
	
	/// <summary>
	/// Registers the new object in its lane list at construction, so it is visible to every scanner
	/// before the subclass has finished setting up.
	/// </summary>
	public PixelInteractable (int l)
	{	
		lane = l;
		Common.gameManager.interactableInGame[lane].Add (this);
		
	}

	#region Triggers & Updates 

	public virtual void UpdateHPBar(){}

	protected virtual void TriggerTraits(TraitType traitType){}

	public virtual void Stun(){}
	#endregion 


	protected virtual void UpdateTexture(){

	}
	protected virtual void SpecialDamageRecieve(PixelInteractable attacker){

	}
	#region Say goodbye to earth or not

	/// <summary>
	/// Marks the object dead first so pending calls to `DoDamage` and `RecieveDamage` become
	/// no-ops. It then spawns the death effect at the model, destroys the model, removes the object
	/// from the lane list, and unsubscribes the end-of-turn handler.
	/// </summary>
	public virtual void Destroy ()
	{
		isDead = true;
		if(deathEffect!=null)
		{
			GameObject eff = GameObject.Instantiate(deathEffect);
			eff.transform.position = model.transform.position;
		}	
		Object.Destroy (model);
		Common.gameManager.interactableInGame[lane].Remove (this);
		TurnManager.Instance.TurnEndEvent -= TurnEnd;

	}

	#endregion 

	#region Traits 3x3

	/// <summary>
	/// With `st` left at `none`, any trait of the given type matches; with a subtype, only a
	/// `PixelTraitSlayer` whose `subTypeToApply` equals it matches.
	/// </summary>
	public bool HasTrait(TraitType traitToFind, SubType st = SubType.none)
	{
		foreach (var trt in traits) 
		{
			if(trt.traitType == traitToFind)
			{
				if(st == SubType.none)
				{
					return true;
				}

				if(trt is PixelTraitSlayer )
				{
					if((trt as PixelTraitSlayer).subTypeToApply == st )
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	
	#endregion 

	/// <summary>
	/// Hits the current target with damage plus the one-shot bonus. Damage traits fire first so
	/// they can adjust `dealtDamageModifier` before it is read. The target is cleared once it is
	/// dead, so the next scan picks a new one.
	/// </summary>
	public void DoDamage()
	{

		if (damage <= 0 || isDead) 
		{
			return;
		}

		TriggerTraits (TraitType.damage);
		target.RecieveDamage (damage + dealtDamageModifier, this);
		dealtDamageModifier = 0;

		if (target.IsDead)
		{
			target = null;
		}

	}

	public void DoDamage(PixelInteractable t)
	{
		if (damage <= 0 || isDead)
		{
			return;
		}
		target = t;
		DoDamage ();
	}

	protected bool InAttackRange(Vector3 other)
	{
		return InAttackRange(other, model.transform.position, range);
	}

	/// <summary>
	/// `Vector2.Distance` drops z, so only x and y count; with r = 2 and `TileDistance` 1, anything
	/// within 2 units qualifies.
	/// </summary>
	public static bool InAttackRange(Vector3 other, Vector3 thisGO, int r = 1)
	{
		float dist = Vector2.Distance (other, thisGO);
		return dist <= PixelTerrain.TileDistance * r;
	}


	#region tower conf 



	#endregion 


	/// <summary>
	/// Order matters here: defense traits and `SpecialDamageRecieve` run before HP is reduced, so
	/// they can rewrite `damageRecived`. Passing `CanTrigger` false skips both, so the raw amount
	/// minus `recivedDamageModifier` is taken. The modifier and the stored hit are cleared at the
	/// end, even if the object died.
	/// </summary>
	public void RecieveDamage(int recivedDamage, PixelInteractable attacker, bool CanTrigger = true)
	{
		if(isDead)
		{
			return;
		}
		damageRecived = recivedDamage;
		damageRecivedFrom = attacker;
		if(CanTrigger)
		{
			TriggerTraits(TraitType.defense);
			SpecialDamageRecieve (attacker);	
		}
		if(specialDamage != 0)
		{
			actualHP -= specialDamage;
		}
		else
		{
			// For example, a hit of 5 with a modifier of 2 removes 3 HP; a modifier larger than
			// the hit adds HP.
			actualHP -= damageRecived - recivedDamageModifier;
		}


		if(damageEffect != null)
		{

			GameObject eff = GameObject.Instantiate(damageEffect, model.transform.position, Quaternion.identity );
			eff.AddComponent<AutoDestroy>();
			eff.transform.parent = this.model.transform.parent;
			// Moves the effect 3 units toward the camera on z so it draws in front of the model;
			// enemy effects are turned 180° to face the other way.
			eff.transform.position =  new Vector3 (eff.transform.position.x, eff.transform.position.y, eff.transform.position.z - 3f);
			if(owner == Owner.enemy)
			{
				eff.transform.eulerAngles = new Vector3(0,180,0);
			}
		}
		UpdateHPBar();
		UpdateTexture();
		// `Destroy` runs after the HP bar and texture updates, so the bar reflects the final value
		// before the model is removed.
		if(NeedToDestroy())
		{

			Destroy();
		}
		recivedDamageModifier = 0;
		damageRecived = 0;
	}

	protected bool NeedToDestroy()
	{
		if(actualHP <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Subscribed only by obstacles created with `destroyOnTurnEnd`; the object is removed when the
	/// turn ends, whatever its HP.
	/// </summary>
	protected virtual void TurnEnd()
	{
		Destroy ();
	}


	#region board



	#endregion 

	#region stunned

	

	#endregion 




}

/// <summary>
/// A lane unit that walks toward the opposite end, attacks enemies in range, and scores when it
/// reaches the end.
/// </summary>
public class PixelMinion : PixelInteractable
{
	#region Stats 



	#endregion

	#region References 

	PixelMinionData data;
	GameObject go;
	PixelMinionView view;
	public int towerhit;



	#endregion

	#region Properties 

	/// <summary>
	/// Loaded once for the type and shared by all minions, for the effect shown by `LeaveField`.
	/// </summary>
	private static GameObject leaveFieldEff = Resources.Load<GameObject>("Graphics/Effects/LeaveField");

	public float Speed {	get { return speed * speedModifier; }	}
	public GameObject AttackEffect {	get {	return data.attackEffect;	}	}
	public PixelInteractable Target {	get {	return target;	}}
	public string MinionName {
		get { return data.name; }
		private set { data.name = value; }
	}
	public GameObject GO
	{
		get{ return view.gameObject; }
	}
	/// <summary>
	/// Setting the state always refreshes the animation through the view, so the view must exist
	/// before the first assignment.
	/// </summary>
	public InteractableState State
	{
		get{return state;}
		private set 
		{
			state = value;
			view.DoAnim();
		}
	}

	public bool IsLeaveCorpse
	{
		get
		{
			if(go.GetComponent<PixelTraitNoCorpse>() != null)//LEAVES NO DEAD BODY
			{
				return false;
			}else
			{
				return true;
			}
		}
	}
	public bool IsFlying
	{
		get
		{
			if(go.GetComponent<PixelTraitFlying>() != null)
			{
				return true;
			}else
			{
				return false;
			}
		}
	}

	#endregion

	#region Unity Methods 



	#endregion

	InteractableState state = InteractableState.idle;
	//Stats
	private float speed = 2;
	public float speedModifier = 1;

	/// <summary>
	/// Copies stats from the data, then calls `Init`, which needs the prefab, lane and data already
	/// set.
	/// </summary>
	public PixelMinion(PixelMinionData MinionData, int lane, Owner o) : base(lane)
	{
		this.name = MinionData.name;
		this.objectType = PixelObjectType.minion;
		this.id = MinionData.id;
		data = MinionData;

		damage = data.damage;
		maxHP = actualHP = data.HP;
		prefab = Resources.Load<GameObject>(data.prefabPath);
		this.lane = lane;
		projectile = data.projectile;
		traits = new List<PixelTrait> ();
		this.damageEffect = data.hitEffect;
		this.attackSpeed = data.attackSpeed;
		Init (o);

	}

	

	/// <summary>
	/// `CreateView` must run before `AddTraits`, because traits are created against `go`, which
	/// `CreateView` makes.
	/// </summary>
	private void Init(Owner o)
	{
		owner = o;
		CreateView();

		AddSubTypes();
		AddTraits ();

	}

	/// <summary>
	/// Names that do not parse as `SubType` are logged and skipped, so a bad entry does not stop
	/// the others.
	/// </summary>
	private void AddSubTypes()
	{
		foreach (string st in data.subTypes) 
		{
			try
			{
				objectSubTypes.Add ((SubType)System.Enum.Parse(typeof(SubType), st));
			}catch(System.Exception e)
			{
				Debug.LogError(st +" is not a valid subtype!("+e+")");
			}
		}

	}

	private void AddTraits()
	{
		foreach (string t in data.traits) 
		{
			traits.Add( PixelTrait.CreateTrait(t,go));
		}
	}

	#region View

	/// <summary>
	/// Builds an empty root object, puts the prefab instance under it as "model", and attaches the
	/// view. Range gets one extra tile over the data value. Setting `State` to move starts the walk
	/// animation.
	/// </summary>
	protected override void CreateView()
	{
		go = new GameObject ();
		go.name = name;
		damage = data.damage;
		range = data.range +1;
		
		model = Object.Instantiate (prefab);
		model.transform.parent = go.transform;
		view = go.AddComponent<PixelMinionView> ();
		model.name = "model";
		view.Init (this);
		this.State = InteractableState.move;
	}

	#endregion

	/// <summary>
	/// Clamps at `maxHP`: with 8 of 10 HP, a heal of 5 gives 10, not 13.
	/// </summary>
	public void Heal(int amount)
	{
		if(actualHP + amount >= maxHP)
		{
			actualHP = maxHP;
		}
		else
		{
			actualHP += amount;
		}
		UpdateHPBar();
	}

	#region Actions 

	#region Owner Related 

	/// <summary>
	/// Changing sides moves the root object between the player and enemy minion lists and flips the
	/// facing. It does nothing if the owner is unchanged or the view is not built yet.
	/// </summary>
	public override void SetOwner (Owner o)
	{
		if (o == ObjectOwner) return;
		if(view == null)
		{
			Debug.LogError("Owner set before view");
			return;
		}
		if (o == Owner.player) 
		{
			Common.gameManager.playerMinions.Add (go);
			Common.gameManager.enemyMinions.Remove (go);
		} else if (o == Owner.enemy) 
		{
			Common.gameManager.enemyMinions.Add (go);
			Common.gameManager.playerMinions.Remove (go);
		}
		Debug.Log (MinionName + " changed owner to " + o.ToString () + " from: " + ObjectOwner.ToString ());
		owner = o;
		view.SetDirection();
		
		
	}

	#endregion

	/// <summary>
	/// Fires only when the view's cooldown has run down to zero or below, then restarts the
	/// cooldown at `attackSpeed` seconds. A target that now shares this minion's owner, for example
	/// after a side change, is dropped instead.
	/// </summary>
	private void Attack(){
		if(view.lastAttack <= 0)
		{
			if(target.ObjectOwner == ObjectOwner)
			{
				target = null;
				return;
			}

			view.Attack ();
			if (model.GetComponent<MinionSounds> () != null) 
			{
				model.GetComponent<MinionSounds>().PlayAttackSound();
			}

			view.lastAttack = attackSpeed;
		}
		
	}

	

	#endregion 

	#region Traits 3x3

	

	protected override void TriggerTraits(TraitType traitType)
	{
		foreach (PixelTrait pt in traits) 
		{
			if(pt.traitType == traitType)
			{
				pt.Trigger();
			}
		}
	}

	#endregion 

	#region Interactable

	/// <summary>
	/// Called every frame by the view unless the minion is stunned. It keeps attacking a live
	/// target while in attack state. Otherwise it takes the first match in lane-list order: collect
	/// a collectible in range, or target an enemy obstacle, building or minion in range. With no
	/// match it switches to move and steps forward.
	/// </summary>
	public void FindInteractable()
	{
		if (Common.gameEnded) 
		{
			this.State = InteractableState.idle;
			return;			
		}

		if(view.stunDelay > 0 || isDead)
		{
			return;
		}


		if (target != null && !target.IsDead && state == InteractableState.attack) {
			Attack ();
			return;
		}

		
			for (int i = 0; i < Common.gameManager.interactableInGame [lane].Count; i++) 
			{
				PixelInteractable tmp = Common.gameManager.interactableInGame [lane] [i];
				if (tmp.Lane != this.Lane || tmp.IsDead) 
				{
					continue;
				}

				switch (tmp.ObjectType) 
				{
					case PixelObjectType.collectible:
						if (InCollectRange (tmp.Model.transform.position)) 
						{							
							(tmp as PixelCollectible).Collect (ObjectOwner);
							return; 
						}
					break;
					case PixelObjectType.obstacle:
						
						if (IsFlying)
						{
							// This `continue` applies to the `for` loop, so flying minions ignore
							// obstacles and fly past them.
							continue;

						}
						
						
						if (InAttackRange (tmp.Model.transform.position)) 
						{
							// Obstacles of the same owner are passed by; only a different owner
							// and a `MaxHP` of 0 or more make one a target.
							if (tmp.ObjectOwner != ObjectOwner && tmp.MaxHP >= 0) 
							{
								target = tmp;
								State = InteractableState.attack;
								return;
							}
						} 
					

					break;

					case PixelObjectType.building:
					case PixelObjectType.minion:
					
						if (InAttackRange (tmp.Model.transform.position)) 
						{
							if (tmp.ObjectOwner != ObjectOwner) 
							{
								target = tmp;
								State = InteractableState.attack;
								return;
							}
						}
				
					break;

				}
			}
			this.State = InteractableState.move;
			view.Move ();
		

	}

	/// <summary>
	/// Measures only the x gap and halves the reach: with `TileDistance` 1, a collectible within
	/// 0.5 units on x is picked up.
	/// </summary>
	protected bool InCollectRange(Vector3 other)
	{
		float dist = Mathf.Abs (other.x - go.transform.position.x); 
		return (dist / 0.5f) <= PixelTerrain.TileDistance;
	}

	#endregion 

	#region Say goodbye to earth or not

	/// <summary>
	/// Removes the minion from its owner's list and lets the game manager check the lane result.
	/// The death sequence plays only when HP is zero or below, so leaving the field shows no
	/// corpse. Meshes and HP-bar sprites are hidden at once; the root object is destroyed after 3
	/// seconds, and the base then removes the model and the lane entry.
	/// </summary>
	public override void Destroy ()
	{
		if (ObjectOwner == Owner.player) 
		{
			Common.gameManager.playerMinions.Remove (go);
		}
		else 
		{
			Common.gameManager.enemyMinions.Remove (go);	
		}
		Common.gameManager.CheckLaneWin(this);
		
			if (actualHP <= 0)
			{
				view.Death();
			}	
		
		foreach (Transform child in go.transform) 
		{
			
			
			if(child.GetComponent<MeshRenderer>() != null)
			{
				child.GetComponent<MeshRenderer>().enabled = false;
			}
			
		}
		foreach (Transform child in view.HPBar.transform) 
		{
			if(child.GetComponent<SpriteRenderer>() != null)
			{
				child.GetComponent<SpriteRenderer>().enabled = false;
			}
			
			
		}
		GameObject.Destroy (go,3f);
		base.Destroy ();
	}

	#endregion 

	#region Updates & Triggers

	/// <summary>
	/// Scales the bar's x by three times the HP fraction; 5 of 10 HP gives 1.5.
	/// </summary>
	public override void UpdateHPBar(){
		if (view == null)
			return;
		Transform hp = view.HPBar.transform.FindChild ("hp_actual");
		hp.localScale = new Vector3 (3 * (float)this.ActualHP / (float)this.maxHP, hp.localScale.y, hp.localScale.z);
	}

	/// <summary>
	/// Awards one point to the minion's owner, shows the leave effect (turned 180° for the player),
	/// and destroys the minion with its HP untouched.
	/// </summary>
	public void LeaveField()
	{
		GameObject leaveEff = GameObject.Instantiate(leaveFieldEff, go.transform.position, Quaternion.identity );
		
		leaveEff.transform.position =  new Vector3 (leaveEff.transform.position.x, leaveEff.transform.position.y, leaveEff.transform.position.z - 3f);
		if(ObjectOwner == Owner.player)
		{
			leaveEff.transform.eulerAngles = new Vector3(0,180,0);
			Common.player.Score++;
		}else
		{
			Common.enemy.Score++;
		}
		this.Destroy ();
	}
	#endregion 

}

/// <summary>
/// Per-frame driver and visuals for a minion: counts down the attack and stun timers, moves,
/// animates and plays effects for its `PixelMinion`.
/// </summary>
public class PixelMinionView : MonoBehaviour
{
	#region References

	private static GameObject hpBar = Resources.Load<GameObject>("Prefabs/Minion/hpBar");
	private static GameObject  stunPrefab = Resources.Load<GameObject>("Graphics/Effects/Stunned");

	private PixelMinion controller;
	
	#endregion

	#region Properties

	public PixelMinion Controller
	{
		get {	return controller; }
	}
	/// <summary>
	/// Found by name, so it relies on `Init` naming the spawned bar "hpBar".
	/// </summary>
	public GameObject HPBar
	{		get	{return this.transform.FindChild("hpBar").gameObject;}	}

	#endregion
	

	public float stunDelay = 0;
	public float lastAttack = 0;

	/// <summary>
	/// The attack cooldown keeps counting down while stunned, but targeting and movement are
	/// skipped until `stunDelay` reaches zero.
	/// </summary>
	void Update()
	{
		if(lastAttack > 0)
		{
			lastAttack -= Time.deltaTime;
		}
		if(stunDelay > 0)
		{
			stunDelay -= Time.deltaTime;
			return;
		}

		controller.FindInteractable();
		
	}
	public void Init(PixelMinion pm){

		controller = pm;

		GameObject hb = Instantiate (hpBar);
		hb.transform.parent = this.gameObject.transform;
		hb.transform.localPosition = new Vector3 (-0f, 1.3f, -5);
		hb.name = "hpBar";

		// Player minions spawn 2 units before tile 0 of their lane; enemy minions spawn 2 units
		// past the last tile.
		Vector3 pos = (controller.ObjectOwner == Owner.player) ? PixelTerrain.GetTilePosition(0, controller.Lane): PixelTerrain.GetTilePosition(PixelTerrain.x -1, controller.Lane);
		
		if (controller.ObjectOwner == Owner.player) 
		{
			this.transform.position = new Vector3 (pos.x - 2,pos.y, pos.z - 0.5f);
		} else if (controller.ObjectOwner == Owner.enemy) 
		{
			this.transform.position = new Vector3 (pos.x + 2,pos.y, pos.z -0.5f);
		}
		SetDirection ();
		
	}

	/// <summary>
	/// Enemy minions are mirrored on z and turned 180° on y so they face the player's side.
	/// </summary>
	public void SetDirection(){
		
		if (controller.ObjectOwner == Owner.player) 
		{
			this.transform.localScale = new Vector3(1,1,1);
			this.transform.localEulerAngles = new Vector3(0,0);
		} else 
		{
			this.transform.localScale = new Vector3(1,1,-1);
			this.transform.localEulerAngles = new Vector3(0,180);
		}
		
	}

	/// <summary>
	/// A `Rooted` component stops movement. Player minions move toward +x and enemy minions toward
	/// -x, at `Speed` per second; reaching the end of the terrain calls `LeaveField`.
	/// </summary>
	public void  Move()
	{
		if(this.GetComponent<Rooted>() != null)
		{
			return;
		}
		if (controller.ObjectOwner == Owner.player)
		{
			this.transform.position += new Vector3(controller.Speed * Time.deltaTime,0,0);
		} else 
		{
			this.transform.position -= new Vector3(controller.Speed * Time.deltaTime,0,0);
		}

		if(PixelTerrain.IsAtTheEnd(controller.ObjectOwner, this.transform.position.x))
		{
			controller.LeaveField();
		}
	}

	/// <summary>
	/// Starts the attack animation and effect. The hit itself is delayed by
	/// `GeneralSettings.DamageDelay` through `Invoke`, and idle is queued after the attack clip.
	/// </summary>
	public void Attack(){

		
		
		controller.Model.GetComponent<Animation>().CrossFade("attack");
		
		if (controller.AttackEffect != null)
		{
			
			GameObject effect = Instantiate(controller.AttackEffect, this.transform.position, Quaternion.identity );
			effect.transform.parent = this.transform.parent;
			effect.transform.position =  new Vector3 (effect.transform.position.x, effect.transform.position.y, effect.transform.position.z - 3f);
			if(controller.ObjectOwner == Owner.enemy)
			{
				effect.transform.eulerAngles = new Vector3(0,180,0);
			}
		}
		Invoke("DoDamage", GeneralSettings.DamageDelay);
		Idle();
	}

	/// <summary>
	/// With a projectile prefab, damage is left to the spawned `PixelProjectile`; otherwise the
	/// controller hits its current target directly.
	/// </summary>
	public void DoDamage()
	{
		if (controller.hasProjectile) 
		{
			
			GameObject projectile = Instantiate (controller.Projectile);
			PixelProjectile p = projectile.AddComponent<PixelProjectile>();
			p.Init (controller);
			
		} 
		else
		{
			controller.DoDamage();
		}
	}

	public void Idle(){
		
		controller.Model.GetComponent<Animation>().PlayQueued("idle");
	}

	/// <summary>
	/// A stun-immune minion shows a text effect and keeps acting; otherwise updates are paused for
	/// `delay` seconds and the stun effect is removed after the same time.
	/// </summary>
	public void Stun(float delay)
	{

		if (this.GetComponent<PixelTraitStunImmune>() != null) 
		{
			Instantiate(Resources.Load <GameObject>("Graphics/Effects/TextEffects/TextEffect_StunImmune"), this.transform.position, Quaternion.identity);
			return;
		}
		stunDelay = delay;
		GameObject stunEffect = Instantiate(stunPrefab);
		stunEffect.transform.parent = this.transform;
		stunEffect.transform.localPosition = Vector3.zero;
		stunEffect.name = "StunEffect";
		Destroy(stunEffect,delay);
	}





	public void DoAnim()
	{
		if(controller.Model == null)
		{
			return;
		}
		if(controller.State == InteractableState.move)
		{
			controller.Model.GetComponent<Animation>().CrossFade("move");
		}else
		{
			controller.Model.GetComponent<Animation>().CrossFade("idle");
		}
	}



	/// <summary>
	/// Plays the death sound, then either spawns a no-corpse effect or a dead body that records its
	/// lane and owner and is added to `deadMinions`. The enemy reacts with smack talk, and the root
	/// object is removed from its side's list.
	/// </summary>
	public void Death()
	{
		if (controller.Model.GetComponent<MinionSounds> () != null) 
		{
			controller.Model.GetComponent<MinionSounds>().PlayDeathSound();
		}
		if(this.GetComponent<PixelTraitNoCorpse>() != null) //LEAVES NO DEAD BODY
		{


			Instantiate (Resources.Load<GameObject>(
				"Graphics/Effects/DeathEffect_NoCorpse")
				, this.transform.position, 
				Quaternion.identity);

		}else
		{
			GameObject deadBody = Instantiate( Resources.Load (
				"Graphics/Effects/DeathEffect_Prefab")
				, this.transform.position, 
				Quaternion.identity) as GameObject;
			
			deadBody.GetComponent<DeadMinion>().lane = this.gameObject.GetComponent<PixelMinionView>().Controller.Lane;
			deadBody.GetComponent<DeadMinion>().owner = this.gameObject.GetComponent<PixelMinionView>().Controller.ObjectOwner;
			Common.gameManager.deadMinions.Add(deadBody);
		}
		if(controller.ObjectOwner == Owner.player)
		{
			Common.enemy.SmackTalk(SmackTalkType.playerMinionDied);
			Common.gameManager.playerMinions.Remove(this.gameObject);
		}else
		{
			Common.enemy.SmackTalk(SmackTalkType.enemyMinionDied);
			Common.gameManager.enemyMinions.Remove(this.gameObject);
		}

		

	
		

	}

	void OnMouseDown()
	{

		this.transform.Find("model").GetComponent<MinionSounds> ().PlaySelectionSound ();

	}

	#region builder


	#endregion



}
/// <summary>
/// Shared identity, owner, lane and model handles for objects on the board; owners start as
/// neutral.
/// </summary>
public abstract class PixelObjectBase 
{
	#region Data
	protected int id;
	protected string name;
	protected Owner owner = Owner.neutral;
	protected PixelObjectType objectType;
	
	#endregion 

	#region references
	
	protected GameObject model;
	protected GameObject prefab;
	protected abstract void CreateView ();
	
	#endregion 
	
	#region Other
	protected int lane;
	protected string description;
	#endregion 

	#region Properties

	public string Name
	{
		get {	return name;	}
	}
	public Owner ObjectOwner
	{
		get {	return this.owner;	}
	}
	public PixelObjectType ObjectType
	{
		get {	return this.objectType;	}
	}
	public GameObject Model
	{
		get {	return this.model;	}
	}
	public int Lane
	{
		get {	return this.lane;	}
	}

	#endregion 

	#region Methods 



	#endregion 

	public virtual void SetOwner (Owner newOwner)
	{
		this.owner = newOwner;
	}
}
/// <summary>
/// A tile-bound object loaded from terrain data by id; it can attack enemy minions in range and
/// takes damage as fractions of its max HP.
/// </summary>
public  class PixelObstacle : PixelInteractable
{
	#region General properties
	protected PixelObstacleType pot;
	protected GameObject parentTile;
	
	#endregion
	private PixelObstacleView view;
	bool isRooter = false;
	/// <summary>
	/// Lane comes from the parent tile's `Tile`, and every obstacle gets the building subtype. An
	/// id of 2 makes it a building; a negative id picks a random entry. Stats, prefab and texts are
	/// then read from the data for the chosen id.
	/// </summary>
	public PixelObstacle(GameObject parentTile, int obsID = -1, Owner o = Owner.neutral, bool destroyOnTurnEnd = false)
	: base(parentTile.GetComponent<Tile>().lane)
	{
		this.parentTile = parentTile;
		this.lane = parentTile.GetComponent<Tile>().lane;
		this.owner = o;
		this.objectType = (obsID == 2)? PixelObjectType.building: PixelObjectType.obstacle;
		this.objectSubTypes.Add(SubType.building);
		attackSpeed = 1;
		if(destroyOnTurnEnd)
		{
			TurnManager.Instance.TurnEndEvent +=TurnEnd;
		}
		if(obsID >= 0)
		{
			id = obsID;
			
		}
		else
		{
			GetRandomObstacle();
		}
		JSONNode data = TerrainObjectIOManager.Instance.GetDataByID(id);

		this.prefab = Resources.Load("Prefabs/Objects/" + (string)data["prefab"]) as GameObject;
		damage = data["dmg"].AsInt;
		this.actualHP = this.maxHP = data["hp"].AsInt;
		name = data["name"];
		description = data["desciption"];
		isRooter = data["rooter"].AsBool;
		Init ();
	}


	/// <summary>
	/// Keeps attacking a live target; otherwise it takes the first live enemy minion in range from
	/// the lane list, without attacking on that frame.
	/// </summary>
	public void FindInteractable()
	{
		if (target != null && !target.IsDead)
		{
			Attack ();
			return;
		}

		for (int i = 0; i < Common.gameManager.interactableInGame[lane].Count; i++)
		{
			PixelInteractable tmp = Common.gameManager.interactableInGame [lane] [i];
			if (tmp.IsDead || tmp.ObjectType != PixelObjectType.minion)
			{
				continue;
			}
			if (!InAttackRange(tmp.Model.transform.position))
			{
				continue;
			}

			if(tmp.ObjectOwner == ObjectOwner)
			{
				continue;
			}
			
			target = tmp;
			return;

			
		}
	}

	/// <summary>
	/// Applies the same filter as `FindInteractable` but only returns the match, leaving `target`
	/// unchanged; returns null when none is in range.
	/// </summary>
	public PixelMinion GetNextTarget()
	{
		for (int i = 0; i < Common.gameManager.interactableInGame[lane].Count; i++)
		{
			PixelInteractable tmp = Common.gameManager.interactableInGame [lane] [i];
			if (tmp.IsDead || tmp.ObjectType != PixelObjectType.minion)
			{
				continue;
			}
			if (!InAttackRange(tmp.Model.transform.position))
			{
				continue;
			}

			if(tmp.ObjectOwner == ObjectOwner)
			{
				continue;
			}
			return tmp as PixelMinion;
			
		}
		return null;
	}

	/// <summary>
	/// The view counts `lastAttack` up; a hit lands only once it exceeds `attackSpeed`, then the
	/// count restarts at 0. A target that has moved out of range is dropped without attacking.
	/// </summary>
	protected virtual void Attack()
	{
		if(view.lastAttack <= attackSpeed)
		{
			return;
		}
		if(!InAttackRange(target.Model.transform.position))
		{
			target = null;
			return;
		}
		DoDamage();
		view.lastAttack =0;
		
	}

	/// <summary>
	/// Redraws ids in `[0, DataCount)` until one is marked `randomGenerated` and lists the current
	/// mission in its `missionID` array.
	/// </summary>
	public void GetRandomObstacle()
	{


		JSONNode data;
		List <int> missionCheck;
		do
		{
			missionCheck = new List<int>();
			id = Random.Range(0,TerrainObjectIOManager.Instance.DataCount);
			data = TerrainObjectIOManager.Instance.GetDataByID(id);
			
			for (int i = 0; i < data["missionID"].Count; i++) 
			{
				missionCheck.Add(data["missionID"][i].AsInt);
			}		
		} while(!data["randomGenerated"].AsBool || !missionCheck.Contains(PixelTerrain.MissionID));



	}
	
	private void Init()
	{
		CreateView ();
	}
	
	#region View
	
	/// <summary>
	/// The model sits under the tile, 1 unit toward the camera on z. Damage and death effects come
	/// from a `TerrainObjectEffect` on the prefab when present. Buildings get no view, so they
	/// never scan or attack. Rooter obstacles get a `Rooter` component.
	/// </summary>
	protected override void CreateView()
	{
		model = Object.Instantiate(prefab);
		model.tag = "terrainElement";
		model.transform.localScale = Vector3.one;
		
		model.transform.parent = parentTile.transform;
		model.transform.localPosition =  -Vector3.forward;
		
		if(model.GetComponent<TerrainObjectEffect>() != null)
		{
			damageEffect = model.GetComponent<TerrainObjectEffect>().damageEffect;
			deathEffect = model.GetComponent<TerrainObjectEffect>().deathEffect;
		}
		
		if(objectType != PixelObjectType.building) //Buildings are not interactable
		{
			view = model.AddComponent<PixelObstacleView>();
			view.Init(this);
		}
		if(isRooter)
		{
			model.AddComponent<Rooter>().parent = this;
		}
	}

	/// <summary>
	/// An attacker with a building-slayer damage trait removes all HP at once; any other hit
	/// removes a third of max HP, rounded up. With `maxHP` 10 that is 4, so three hits take HP from
	/// 10 to 6, then 2, then -2.
	/// </summary>
	protected override void SpecialDamageRecieve (PixelInteractable attacker)
	{
		if(attacker.HasTrait(TraitType.damage,SubType.building))
		{
			damageRecived = this.maxHP;
		}else
		{
			damageRecived = Mathf.CeilToInt((float)maxHP/3.0f);
		}
	}

	#endregion
}
public  class PixelObstacleView : MonoBehaviour
{

#region References
	PixelObstacle controller;
	#endregion

	#region properties
	#endregion
	public float lastAttack = 0;
	public void Init(PixelObstacle parent)
	{
		controller = parent;
	}
	
	/// <summary>
	/// Only obstacles that deal damage scan or advance the attack timer; others stay passive.
	/// </summary>
	void Update()
	{
		if(controller.Damage > 0)
		{
			controller.FindInteractable();
			lastAttack += Time.deltaTime;
		}			

	}
}
