/*
 * A tower that fires projectiles at minions in its lane. Its view component adds frame time to the
 * attack delay and asks the controller each frame to look for a target. A shot is only fired once
 * the delay has reached 1.5 seconds, and the projectile travels up to range 4 plus one unit. The
 * texture switches through damage stages as HP falls. On destruction, a gold reward goes to the
 * opposing side.
 */
using UnityEngine;
using System;

public class PixelBuilding:PixelObstacle
{
	private PixelBuildingView view;
	public PixelBuilding (GameObject parentTile,int id=-1,Owner o=Owner.neutral):base(parentTile,id,o,false) {
		objectType=PixelObjectType.building;
		pot=PixelObstacleType.damage;
		objectSubTypes.Add(SubType.building);

		attackSpeed=1.5f;
		range=4;
		projectile=Resources.Load<GameObject>("Graphics/Effects/BallistaProjectile");

		objectSubTypes.Add(SubType.building);
	}

	protected override void Attack(){
		if(Common.gameEnded)
			return;

		// The view adds frame time to attackDelay, and it resets to 0 after each shot.
		if(view.attackDelay<attackSpeed)
			return;
		
		GameObject GO=UnityEngine.Object.Instantiate(projectile);
		if(owner==Owner.enemy){
			// Turns enemy projectiles to face the other way.
			GO.transform.eulerAngles+=new Vector3(0,180,0);
		}
		PixelProjectile PP=GO.AddComponent<PixelProjectile>();
		PP.Init(this);
		view.attackDelay=0;
	}

	protected override void CreateView(){
		base.CreateView();

		view=model.AddComponent<PixelBuildingView>();
		view.controller=this;
		Transform flag=null;
		// Only a model with a child named Flag gets its owner's flag sprite.
		if((flag=view.transform.Find("Flag"))!=null){
			Sprite s;
			if(owner==Owner.player)
				s=Resources.Load<Sprite>("Graphics/Flags/Flag0"+Common.player.FlagID);
			else
				s=Resources.Load<Sprite>("Graphics/Flags/Flag0"+Common.enemy.FlagID);

			flag.GetComponent<SpriteRenderer>().sprite=s;
		}
	}

	protected override void SpecialDamageRecieve (PixelInteractable attacker)
	{
	}

	public override void UpdateHPBar (){
		if(view==null)
			return;
		Transform hp=view.HPBar.transform.FindChild("hp_actual");
		// The bar's full width is 3. For example, 50 of 100 HP gives an x scale of 1.5.
		hp.localScale=new Vector3((float)ActualHP/(float)maxHP*3f,hp.localScale.y,hp.localScale.z);
	}
	protected override void UpdateTexture(){
		// Needs a DamageStates with at least five textures, since index 4 is used; others keep
		// their texture.
		if(view.GetComponent<DamageStates>() == null ||
		   view.GetComponent<DamageStates>().damageStates.Length < 5)
			return;
	
		// With maxHP 100, HP 70 picks index 1 and HP 10 picks index 4. HP exactly on a band edge,
		// such as 60, or at 80 and above, keeps the current texture.
		if (actualHP < maxHP * 0.8f && actualHP > maxHP * 0.6f)
			view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[1];
		else if (actualHP < maxHP * 0.6f && actualHP > maxHP * 0.4f)
			view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[2];
		else if (actualHP < maxHP * 0.4f && actualHP > maxHP * 0.2f)
			view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[3];
		else if (actualHP < maxHP * 0.2)
			view.GetComponent<Renderer>().material.mainTexture = view.GetComponent<DamageStates>().damageStates[4];
	}

	public override void Destroy ()
	{
		base.Destroy ();
		// Destroying an enemy tower adds to the player's end summary, while destroying a player
		// tower pays the enemy directly.
		if(owner==Owner.enemy)
			TurnManager.Instance.summaryData.towerGold+=GeneralSettings.GoldForTower;
		else if(owner==Owner.player)
			Common.enemy.Coin+=GeneralSettings.GoldForTower;
	}
}

public class PixelBuildingView:MonoBehaviour{
	public PixelBuilding controller;
	public float attackDelay=0;
	
	/// <summary>
	/// The bar prefab is loaded once and shared by every building view.
	/// </summary>
	static GameObject hpBar=Resources.Load<GameObject>("Prefabs/Minion/hpBar");
	public GameObject HPBar{
		get{return this.transform.FindChild("hpBar").gameObject;}
	}
	void Awake(){
		GameObject go=Instantiate(hpBar);
		go.transform.parent=gameObject.transform;
		go.transform.localPosition=new Vector3(0,1.3f,0);
		// The name lets the HPBar property find this child.
		go.name="hpBar";
	}
	void Update(){
		// The delay stops growing once it passes AttackSpeed, so it never exceeds it by more than
		// one frame.
		if(controller.AttackSpeed>attackDelay)
			attackDelay+=Time.deltaTime;
		controller.FindInteractable();
	}
}
