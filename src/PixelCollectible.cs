/*
 * A pickup placed on a tile. It is built as mana or gold from a data row that names its prefab and
 * display name, or as a type picked at random, and it spawns its model with an appear animation.
 * Collect credits ten of its resource to whoever picked it up, plays a pickup effect at the model
 * and destroys the pickup.
 */
using UnityEngine;

public class PixelCollectible : PixelInteractable {

	private PixelCollectibleType pct;
	private Vector3 position;
	private GameObject pickUpEff;
	private GameObject parentTile;

	int collectValue=10;
	public PixelCollectible(GameObject tile, PixelCollectibleType type=PixelCollectibleType.random):base(tile.GetComponent<Tile>().lane){
		objectType=PixelObjectType.collectible;

		parentTile=tile;
		lane=parentTile.GetComponent<Tile>().lane;
		// The int overload of Random.Range excludes its upper bound, so a random pick can be any
		// type except the last one.
		if(type==PixelCollectibleType.random)
			pct=(PixelCollectibleType)Random.Range(0,System.Enum.GetNames(typeof(PixelCollectibleType)).Length-1);
		else
			pct=type;

		damage=0;
		// Placed one unit along negative z from the tile.
		position=tile.transform.position-Vector3.forward;
		maxHP=actualHP=10;

		if(pct==PixelCollectibleType.mana){
			SimpleJSON.JSONNode data=TerrainObjectIOManager.Instance.GetDataByID(3);
			prefab=Resources.Load<GameObject>("Prefabs/Objects/"+data["prefab"]);
			name=data["name"];
			pickUpEff=Resources.Load("Prefabs/Objects/ManaCrystal_Prefab_PickupEffect") as GameObject;
		}
		else if(pct==PixelCollectibleType.gold){
			SimpleJSON.JSONNode data=TerrainObjectIOManager.Instance.GetDataByID(4);
			prefab=Resources.Load<GameObject>("Prefabs/Objects/"+data["prefab"]);
			name=data["name"];
			pickUpEff=Resources.Load("Prefabs/Objects/Gold_Prefab_PickupEffect") as GameObject;
		}

		Init();
	}
	void Init(){
		CreateView();
	}
	public void Collect(Owner o){
		// Player amounts go into the end-of-game summary, while enemy amounts are added straight
		// to the enemy's resources.
		if(o==Owner.player && pct==PixelCollectibleType.gold){
			TurnManager.Instance.summaryData.collectedGold+=collectValue;
		}
		else if(o==Owner.player && pct==PixelCollectibleType.mana){
			TurnManager.Instance.summaryData.collectedMana+=collectValue;
		}
		else if(o==Owner.enemy && pct==PixelCollectibleType.gold){
			Common.enemy.Coin+=collectValue;
		}
		else if(o==Owner.enemy && pct==PixelCollectibleType.mana){
			Common.enemy.Mana+=collectValue;
		}
		GameObject go=UnityEngine.Object.Instantiate(pickUpEff);
		go.transform.position=model.transform.position;
		go.AddComponent<AutoDestroy>();
		Destroy();
	}

	protected override void CreateView(){
		if(prefab==null){
			Debug.Log("Missing Prefab");
			return;
		}
		model=UnityEngine.Object.Instantiate(prefab);

		model.name=name;
		model.transform.position=position;
		model.transform.localScale=Vector3.one;


		model.transform.parent=parentTile.transform;
		Animation anim=model.transform.Find("Object").gameObject.GetComponent<Animation>();

		// The appear animation runs first, and the base animation follows when the model has one.
		anim.PlayQueued("Appear");
		if(anim["Base"]!=null){
			anim.PlayQueued("Base",QueueMode.CompleteOthers);
		}
		anim.wrapMode=WrapMode.Once;
	}
}
