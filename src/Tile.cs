using UnityEngine;

/// <summary>
/// Grid tile with its lane and column.
/// </summary>
public class Tile : MonoBehaviour {
	public int lane;
	public int xPos;
	private bool hasModifier;

	/// <summary>
	/// Also claims the tile: the first call returns true and marks it, later calls return false
	/// until EmptyTile.
	/// </summary>
	public bool IsTileEmpty() {
		if (hasModifier)
			return false;
		else
			hasModifier = true;
		return true;
	}

	public void EmptyTile() {
		hasModifier = false;
	}
}
