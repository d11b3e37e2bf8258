/*
 * Builds the battlefield: a static grid of tiles, one child object per lane, a forest border, a
 * mission effect and towers. It also places obstacles and collectibles on random tiles and offers
 * tile lookups with the column clamped. Awake picks the mission and must finish before other code
 * reads the static terrain, TileDistance or MissionID. Tiles are indexed [column, lane], where x
 * is the column count and y the lane count, both taken from GeneralSettings.
 */
using UnityEngine;
using System.Collections.Generic;

public class PixelTerrain : MonoBehaviour
{
	/// <summary>
	/// Reads the static mission set in Awake, so it only works after a PixelTerrain has woken.
	/// </summary>
	public static int MissionID { get { return mission.MissionID; } }

	public const int tileSize = 4;

	public GameObject border;

	//Tiles
	private static GameObject[,] terrain;
	public static GameObject[,] Terrain { get { return terrain; } }

	public static int x { get { return GeneralSettings.gameFieldWidth; } }
	public static int y { get { return GeneralSettings.gameFieldHeight; } }

	public static int obstaclesPerLanePerHalf { get { return GeneralSettings.obstaclesPerLanePerHalf; } }

	public float width;

	private static float tileDistance;
	public static float TileDistance { get { return tileDistance; } }

	private static Mission mission;

	protected void Awake()
	{
		// The field's left edge is the screen's bottom-left corner in world space, and its base
		// height comes from the object named bottom.
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 5));
		Vector3 bottom = GameObject.Find("bottom").transform.position;
		gameObject.transform.position = new Vector3(bottomLeft.x, bottom.y, 0);

		// A negative setting means a random mission, and the int Random.Range excludes 7, giving 1
		// to 6.
		if (GeneralSettings.MissionID < 0)
			mission = new Mission(Random.Range(1, 7));
		else
			mission = new Mission(GeneralSettings.MissionID);

		// Tiles must exist before the border, towers and tileDistance, because all of them read
		// terrain.
		GenerateTerrain();
		AddForest();
		AddMissionEffect();
		AddTowers();

		// Distance between lane 0 and lane 1 in column 0, which is the world spacing between
		// lanes.
		tileDistance = Vector2.Distance(terrain[0, 0].transform.position, terrain[0, 1].transform.position);
	}

	protected void Start()
	{
		// Integer arithmetic, so 16 columns give 16 * 4 / 2 = 32.
		width = x * tileSize / 2;
	}


	protected void AddMissionEffect()
	{
		GameObject missionEffect = Instantiate(mission.Effect);
		missionEffect.name = "Mission Effect";
		missionEffect.transform.parent = Camera.main.transform;
		missionEffect.transform.localPosition = new Vector3(0, 0, 10);
		missionEffect.transform.localEulerAngles = Vector3.zero;
		missionEffect.transform.localScale = Vector3.one;
	}
	protected void GenerateTerrain()
	{

		Common.pixelTerrain = this;
		terrain = new GameObject[x, y];
		for (int i = 0; i < x; i++)
		{
			for (int j = 0; j < y; j++)
			{
				// Each lane object is created while column 0 is built, and later columns find it
				// by name.
				GameObject lane = GameObject.Find("Lane_" + j);
				if (GameObject.Find("Lane_" + j) == null)
				{
					lane = new GameObject();
					lane.transform.parent = this.transform;
					lane.name = "Lane_" + j;
					// Each lane's z equals its index, so higher lanes sit further back.
					lane.transform.localPosition = new Vector3(0, j * tileSize, j);
				}

				terrain[i, j] = Instantiate(mission.TilePrefabs);
				terrain[i, j].transform.parent = transform;
				terrain[i, j].name = "Tile_" + i + "x" + j;
				// The +2 is half a tile, which puts each tile's centre inside its cell. This
				// position is set under the terrain root, and reparenting to the lane keeps the
				// world position, so the lane's own offset does not move the tile.
				terrain[i, j].transform.localPosition = new Vector3(i * tileSize + 2f, j * tileSize + 2f, j);
				terrain[i, j].transform.localScale = terrain[i, j].transform.localScale * .6430104f;
				terrain[i, j].transform.parent = lane.transform;

				terrain[i, j].GetComponent<Tile>().xPos = i;
				terrain[i, j].GetComponent<Tile>().lane = j;

			}
		}
	}

	private void AddForest()
	{
		// One forest piece per three columns, rounded up, so 16 columns give 6 pieces.
		int amount = Mathf.CeilToInt(PixelTerrain.x / 3f);
		for (int i = 0; i < amount; i++)
		{
			GameObject forest = Instantiate(mission.Border);
			forest.transform.parent = this.transform;
			// The height is the top lane's y plus 2 (tileSize / 2 is integer division) plus one
			// tile, just above the top row. A z of y + 1 puts the forest behind every lane.
			forest.transform.localPosition = new Vector3(i * tileSize * 3.95f, terrain[0, y-1].transform.parent.localPosition.y + tileSize / 2 + tileSize - 0.01f, y + 1);
			forest.transform.localScale = Vector3.one * 12.44148f;

		}
	}


	private void AddTowers()
	{
		// Towers are staggered: even lanes use columns 1 and x - 2, odd lanes columns 2 and x - 3,
		// mirrored between the player and enemy sides.
		for (int j = 0; j < y; j++)
		{
			if (j % 2 == 0)
			{
				new PixelBuilding(terrain[1, j], mission.TowerID, Owner.player);
				terrain[1, j].GetComponent<Tile>().IsTileEmpty();
				new PixelBuilding(terrain[PixelTerrain.x - 2, j], mission.TowerID, Owner.enemy);
				terrain[PixelTerrain.x - 2, j].GetComponent<Tile>().IsTileEmpty();
			}
			else
			{
				new PixelBuilding(terrain[2, j], mission.TowerID, Owner.player);
				terrain[2, j].GetComponent<Tile>().IsTileEmpty();
				new PixelBuilding(terrain[x - 3, j], mission.TowerID, Owner.enemy);
				terrain[x - 3, j].GetComponent<Tile>().IsTileEmpty();
			}

		}
	}

	private List<PixelInteractable> generatedObstacle;

	public void RemoveObstacles()
	{
		// Columns 2 to 13, where obstacles go, are cleared, except the tower columns of odd lanes,
		// so the towers keep their tiles.
		for (int i = 2; i < x - 2; i ++ )
		{
			for (int j = 0; j < y; j++)
			{
				if (j % 2 == 1 && (i == 2 || i == x - 3))
					continue;
				terrain[i, j].GetComponent<Tile>().EmptyTile();
			}
		}
		// The list is recreated here, so each GenerateObstacles call starts from an empty list.
		generatedObstacle = new List<PixelInteractable>();
	}

	public void GenerateObstacles()
	{
		RemoveObstacles();

		// grab from terrainObjectIOManager if this mission apply obstacle generation
		if (!TerrainObjectIOManager.Instance.HasObstacleForMission(MissionID)) {
			return;
		}

		for (int j = 0; j < y; j++)
		{
			// Each pass places one obstacle in each half of the lane. With 16 columns, the first
			// half draws columns 2 to 7 and the second 8 to 13. Each do-while retries until a tile
			// reports empty, so each half needs at least as many empty tiles as obstacles
			// requested.
			for (int i = 0; (obstaclesPerLanePerHalf != i); i++)
			{
				// This local x hides the static column count, which is why the ranges below name
				// PixelTerrain.x.
				int x;
				do
					x = Random.Range(2, Mathf.FloorToInt(PixelTerrain.x / 2));
				while (!terrain[x, j].GetComponent<Tile>().IsTileEmpty());
				generatedObstacle.Add(new PixelObstacle(terrain[x, j], -1, Owner.neutral, true)); //isObstacleRemovable
				do //second half
					x = Random.Range(Mathf.FloorToInt(PixelTerrain.x / 2), PixelTerrain.x - 2);
				while (!terrain[x, j].GetComponent<Tile>().IsTileEmpty());
				generatedObstacle.Add(new PixelObstacle(terrain[x, j], -1, Owner.neutral, true));
			}
		}
	}

	/// <summary>
	/// Draws columns 3 to x - 4 in any lane and retries until the tile is empty. That range leaves
	/// out both end columns and every tower column.
	/// </summary>
	public void AddObject(PixelCollectibleType pct = PixelCollectibleType.random)
	{
		int x;
		int j;
		do
		{
			x = UnityEngine.Random.Range(3, PixelTerrain.x - 3);
			j = UnityEngine.Random.Range(0, PixelTerrain.y);
		}
		while (!terrain[x, j].GetComponent<Tile>().IsTileEmpty());
		new PixelCollectible(terrain[x, j], pct);
	}

	/// <summary>
	/// Column values outside 0 to x - 1 are clamped to the nearest end column, but the lane index
	/// is not clamped. Unlike GetTile, the column comes first here.
	/// </summary>
	public static Vector3 GetTilePosition(int xPos, int yPos)
	{
		if (xPos < 0)
			return terrain[0, yPos].transform.position;
		if (xPos > x - 1)
			return terrain[x - 1, yPos].transform.position;
		else
			return terrain[xPos, yPos].transform.position;
	}
	public static GameObject GetTile(int lane, int tile)
	{
		if (tile < 0)
			return terrain[0, lane];
		if (tile > x - 1)
			return terrain[x - 1, lane];
		else
			return terrain[tile, lane];
	}

	/// <summary>
	/// Lane 0 is enough because every lane has the same x for a given column. A player object
	/// counts as at the end once past the last column's centre, and an enemy object once left of
	/// the first column's centre.
	/// </summary>
	public static bool IsAtTheEnd(Owner o, float objX)
	{
		if (o == Owner.player)
		{
			if (terrain[x - 1, 0].transform.position.x < objX)
				return true;
		}
		else
		{
			if (terrain[0, 0].transform.position.x > objX)
				return true;
		}
		return false;
	}
}
