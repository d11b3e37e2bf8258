/*
 * One grid slot records its row, its column and the minion placed in it, and shows itself after a
 * random delay. Init must run first, because until then Update only counts the delay down. Once
 * the delay has run out, Update enables every sprite and mesh renderer under the slot and turns on
 * the effect object.
 */
using UnityEngine;

public class GridElement : MonoBehaviour
{
    private GridElementData ged = new GridElementData();
	public int Row { get { return ged.row; } private set { ged.row = value; } }
	public int Col { get { return ged.col; } private set { ged.col = value; } }
	public int MinionID { get { return ged.minionID; } private set { ged.minionID = value; } }

	private bool isInit = false;
	private float delay;

    public GameObject slotInsertEffect;
    public GameObject effect;

	/// <summary>
	/// The first argument becomes the column, and repeated calls are ignored. The name reads
	/// Grid_rowxcolumn, so Init(2, 3) gives Grid_3x2.
	/// </summary>
	public void Init(int id, int row)
	{
		if (isInit) return;
        
		ged.row = row;
		ged.col = id;

		name = "Grid_" + row + "x" + id;
		isInit = true;
		// Random.Range with int arguments excludes the upper bound, so the delay is 0 to 1.499
		// seconds.
		delay = Random.Range(0, 1500) / 1000f;
	}
	
	protected void Update ()
	{
		// Once the delay has run out, this branch runs on every later frame and re-enables the
		// renderers each time.
		if (isInit && delay <= 0)
		{
			if (gameObject.GetComponent<SpriteRenderer>())
				gameObject.GetComponent<SpriteRenderer>().enabled = true;
			SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer r in spriteRenderers)
			{
				r.enabled = true;
			}
			MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer m in meshRenderers)
			{
				m.enabled = true;
			}
			effect.SetActive(true);
		}
		else
		{
			delay -= Time.deltaTime;
		}
	}
	/// <summary>
	/// Spawns the insert effect at the slot, stores the minion id and swaps the sprite on the child
	/// named Image.
	/// </summary>
	public void AddMinion(int minion, Sprite image)
	{
        Instantiate(slotInsertEffect, transform.position, transform.rotation);
		ged.minionID = minion;
		transform.FindChild("Image").GetComponent<SpriteRenderer>().sprite = image;
	}
}
