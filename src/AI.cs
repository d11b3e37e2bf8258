/*
 * Fills a six-by-four enemy grid with randomly picked minions for the next wave, paying for each
 * from the enemy's coins. AssembleNextWave walks the cells row by row. For each cell it asks
 * ChooseMinionToPlay for a minion and passes it to AddMinionToGrid. The walk ends at the first
 * cell where no minion qualifies.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class AI {

	private int Coin {
		get { return Common.enemy.Coin; }
	}

	private List<Castable> Minions {
		get {
			return Common.enemy.Minions;
		}
	}

	private GridElementData[,] enemyGrid = new GridElementData[6,4];
	public GridElementData[,] EnemyGrid {
		get { return enemyGrid; }
	}

	public void AssembleNextWave() {
		Debug.Log("my gold before spending: "+ Coin);
		ScanPlayerMinions();
		for (int row = 0; row < 6; row++) {
			for (int col = 0; col < 4; col++) {
				var m = ChooseMinionToPlay();
				if(m == null) {
					return;
				}
				AddMinionToGrid(row, col, m);
			}
		}
		Debug.Log("my gold after spending: "+ Coin);
	}

	/// <summary>
	/// A minion qualifies when its cost fits the current coins and its tier is at most TurnCount +
	/// 1, so on turn 2 tiers up to 3 qualify. One qualifying minion is picked uniformly at random,
	/// and null means none qualified.
	/// </summary>
	private Castable ChooseMinionToPlay() {
		var minions = new List<Castable>();
		foreach (Castable minion in Minions) {
			if(minion.cost <= Common.enemy.Coin && TurnManager.Instance.TurnCount + 1 >= minion.tier)
				minions.Add(minion);
		}

		if(minions.Count <= 0) {
			return null;
		}else {
			return minions[UnityEngine.Random.Range(0, minions.Count)];
		}
		
	}

	/// <summary>
	/// An occupied cell is left as it is and nothing is charged, even though a minion was already
	/// picked for it.
	/// </summary>
	private void AddMinionToGrid(int x, int y, Castable minion) {
		if(enemyGrid[x,y] != null) {
			return;
		}
		Common.enemy.Coin -= minion.cost;
		enemyGrid[x,y] = new GridElementData();
		enemyGrid[x,y].minionID = minion.Id;
		enemyGrid[x,y].row = y;
		enemyGrid[x,y].col = x;
	}

	private void ScanPlayerMinions() {
		
	}

	private Vector2 WhereToPlay() {
		return Vector2.zero;
	}
}
