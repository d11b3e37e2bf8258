/*
 * Builds a grid of slot objects once the spellbook's open animation is far enough along, and
 * exposes the instance that last ran Awake through a static property. Update polls the animation
 * every frame. The first time its time passes 0.8, AddSlots runs, and isReady then stops it from
 * running again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridDisplay : MonoBehaviour
{
	private static GridDisplay instance;
	public static GridDisplay Instance { get { return instance; } }

	public GameObject slot;
	public GameObject spellbook;

	public bool isReady = false;

	private List<GridElement> gridElements = new List<GridElement>();
	public List<GridElement> GridElements { get { return gridElements; } }

	protected void Awake()
	{
		instance = this;
	}
	protected void Start ()
	{
	
	}
	protected void Update ()
	{
		if (!isReady && spellbook.GetComponent<Animation>()["open"].time > 0.8f)
		{
			AddSlots();
			isReady = true;
		}
	}

	/// <summary>
	/// Makes 4 rows of 6 slots, stepping 4.5 local units along negative x per column and negative y
	/// per row. Rows are numbered from 3 at the top, so j = 0, i = 0 sits at the origin as row 3,
	/// col 0, and j = 3, i = 5 sits at (-22.5, -13.5) as row 0, col 5.
	/// </summary>
	private void AddSlots()
	{
		for (int j = 0; j < 4; j++)
		{
			for (int i = 0; i <= 5; i++)
			{
				GameObject obj = Instantiate(slot);
				obj.transform.parent = this.transform;
				obj.transform.localPosition = new Vector3(0, 0, 0) + (new Vector3(-i * 4.5f, -j * 4.5f, 0));
				obj.transform.localScale = new Vector3(1, 1, 1) * 12;

				//Set the grid element to Grid_(Row)x(Col)
				GridElement ge = obj.gameObject.GetComponent<GridElement>();
				gridElements.Add(ge);
				ge.Init(i, 3 - j);
			}
		}
	}
}
