/*
 * Runs the turn cycle. PreTurn pauses play, places obstacles, collectibles and the enemy wave, and
 * raises PreTurnEvent; TurnStart, called from outside, unpauses and raises TurnStartEvent. While
 * unpaused, Update summons one grid column for both sides every three seconds over six sub-turns.
 * Once all six are done and both minion lists are empty, EndTurn pays out resources and lane gold,
 * raises TurnEndEvent and goes straight back to PreTurn.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnManager : MonoBehaviour
{
    public delegate void PreTurnHandler();

    public event PreTurnHandler PreTurnEvent;

    public delegate void TurnStartHandler();

    public event TurnStartHandler TurnStartEvent;

    public delegate void TurnEndedHandler();

    public event TurnEndedHandler TurnEndEvent;

    private static TurnManager instance;

    private bool paused = false;

    public GameObject actionBar;
    public GameObject spellBar;

    public SummaryData summaryData;

    /// <summary>
    /// One owner per lane, set by GameManager.CheckLaneWin and reset to neutral at each TurnStart.
    /// </summary>
    public Owner[] lanesWin = new Owner[GeneralSettings.gameFieldHeight];

    private int turnCount = 0;

    /// <summary>
    /// Index of the next column to summon, 0 to 5; 6 means every column is done.
    /// </summary>
    private int subTurn = 0;

    private float spentTime = 0;

    private float delay = 3f;


    public static TurnManager Instance
    {
        get { return instance; }
    }

    public int TurnCount
    {
        get { return turnCount; }
    }

    public bool Paused
    {
        get { return paused; }
    }

    /// <summary>
    /// Setting instance in Awake lets other components' Awake handlers subscribe before Start
    /// raises the first PreTurnEvent.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PreTurn();
       spellBar.SetActive( false );
    }

    void Update()
    {
        // The timer also runs while paused, so after three or more seconds of pre-turn the first
        // column is summoned on the first unpaused frame.
        spentTime += Time.deltaTime;
        if (!paused && subTurn < 6 && spentTime >= delay)
        {
            StartBatchSummon();
            subTurn++;
            spentTime = 0;
        }

        if (IsTurnEnded())
        {
            EndTurn();
        }
    }

    private void StartBatchSummon()
    {
        List< GridElement > elements = GridDisplay.Instance.GridElements;
        foreach (GridElement grid in elements)
        {
            // Spawns every non-empty cell in the current column, e.g. subTurn 2 summons all
            // column-2 cells of both grids into their rows.
            if (grid.MinionID == -1 || grid.Col != subTurn)
            {
                continue;
            }
            Common.gameManager.AddMinion(grid.Row, grid.MinionID, Owner.player);
        }

        GridElementData[,] grids = Common.enemy.Ai.EnemyGrid;
        int width = grids.GetLength(0);
        int height = grids.GetLength(1);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                GridElementData grid = grids[x, y];
                // Empty cells of the enemy grid may be null and are skipped.
                if (grid == null)
                {
                    continue;
                }
                if (grid.minionID == -1 || grid.col != subTurn)
                {
                    continue;
                }
                Common.gameManager.AddMinion(grid.row, grid.minionID, Owner.enemy);
            }
        }
    }

    private void PreTurn()
    {
        Debug.Log( "Pre-turn started" );

        summaryData = new SummaryData();

        paused = true;

        Common.pixelTerrain.GenerateObstacles();
        Common.enemy.Ai.AssembleNextWave();

        for (int x = 0; x < GeneralSettings.gameFieldHeight; x++)
        {
            Common.pixelTerrain.AddObject(PixelCollectibleType.random);
        }

        PreTurnEvent.Invoke();
    }

    public void TurnStart()
    {
        Debug.Log( "Turn started" );
        
        Messenger.Message = "Turn started";

        // Four neutral entries, one per lane, matching gameFieldHeight.
        lanesWin = new[] { Owner.neutral, Owner.neutral, Owner.neutral, Owner.neutral };

        paused = false;

        actionBar.SetActive( false );
        spellBar.SetActive( true );


        TurnStartEvent.Invoke();

    }

    private bool IsTurnEnded()
    {
        if ( subTurn >= 6 && Common.gameManager.playerMinions.Count <= 0 && Common.gameManager.enemyMinions.Count <= 0 )
        {
            return true;
        }

        return false;
    }

    private void EndTurn()
    {
        Debug.Log( "Turn Ended" );
        Messenger.Message = "Turn ended";

        paused = true;
        subTurn = 0;
        spentTime = 0;
        turnCount++;
        GoldForLanesWin();

        actionBar.SetActive( true );
        spellBar.SetActive( false );

        Common.player.Coin += summaryData.sumGold;
        Common.player.Mana += summaryData.sumMana;
        Common.enemy.Coin += GeneralSettings.goldPerRound;

        TurnEndEvent?.Invoke();

        PreTurn();
    }

    private void GoldForLanesWin()
    {
        foreach ( var win in lanesWin )
        {
            // Enemy lane wins pay the enemy at once, while the player's go into the turn summary
            // at GoldForLaneWin (5) each, e.g. two won lanes give 10.
            if ( win == Owner.enemy )
            {
                Common.enemy.Coin += GeneralSettings.GoldForLaneWin;
            }
            else if ( win == Owner.player )
            {
                summaryData.laneGold += GeneralSettings.GoldForLaneWin;
            }
        }
    }
}
