/*
 * Runs one battle scene. Awake builds the per-lane interactable lists, the action and spell
 * buttons and both flags, and registers the component as Common.gameManager. AddMinion spawns
 * minions into the player or enemy list, and CheckLaneWin counts those lists to set the lane
 * owners that TurnManager reads. isWin shows the end screen and pays rubies once a score reaches
 * the threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by lane row, from 0 to gameFieldHeight - 1, each with its own list; filled in Awake.
    /// </summary>
    public Dictionary<int, List<PixelInteractable>> interactableInGame;

    public GameObject LineShow;

    public GameObject effectHolder;
    public GameObject summonEffect;

    /// <summary>
    /// Seconds left before smack talk is allowed again; setting SmackTalkEnabled restarts it at 15,
    /// and Update switches talk back on when it runs out.
    /// </summary>
    private float lastSmackTalk = 0f;
    public bool smackTalkEnabled = true;

    public GameObject actionBar;
    public GameObject actionButtonPrefab;

    

    public MinionInformation minionInfo;
    private GameObject minionGenerator;

    public Sprite minionScroll;
    public Sprite spellScroll;

    public List< GameObject > playerMinions = new List< GameObject >();
    public List< GameObject > enemyMinions = new List< GameObject >();

    public List< GameObject > deadMinions = new List< GameObject >();

    /// <summary>
    /// Every button made by AddAction or AddSpell, so a replaced button can be removed from the
    /// list before it is destroyed.
    /// </summary>
    private List< GameObject > activeActions = new List< GameObject >();

    public bool SmackTalkEnabled
    {
        get
        {
            return smackTalkEnabled;
        }
        set
        {
            // Any assignment, true or false, starts the 15-second cooldown, so a false value lasts
            // only until Update re-enables it.
            smackTalkEnabled = value;
            lastSmackTalk = 15f;
        }
    }

    void Awake()
    {
        Common.player.Coin = Common.player.Coin;
        Common.player.Mana = Common.player.Mana;
        Destroy( GameObject.Find( "MenuMusic" ) );

        // Castables must be generated before the loops below, which ask the player for the next
        // minion and spell in each slot.
        Common.player.GenerateCastables();
        Common.gameManager = this;
        minionGenerator = GameObject.Find( "MinionGenerator" );

        interactableInGame = new Dictionary<int, List<PixelInteractable>>();
        for ( int i = 0; i < GeneralSettings.gameFieldHeight; i++ )
        {
            interactableInGame.Add( i, new List<PixelInteractable>() );
        }

        // Creates NumberOfActions (9) minion buttons for slots 0 to 8, then one spell button for
        // each player spell.
        for ( int i = 0; i < GeneralSettings.NumberOfActions; i++ )
        {
            AddAction( i );
            MinionIOManager.Instance.GetDataByID( Common.player.NextMinion( i ).Id );
        }
        for ( int i = 0; i < Common.player.Spells.Count; i++ )
        {
            AddSpell( i );
        }

        // The path is the prefix plus the flag ID, e.g. FlagID 3 loads "Graphics/Flags/Flag03".
        Sprite resource = Resources.Load<Sprite>( "Graphics/Flags/Flag0" + Common.player.FlagID );
        GameObject.Find( "Point/PlayerFlag" ).GetComponent<Image>().sprite = resource;

        resource = Resources.Load<Sprite>( "Graphics/Flags/Flag0" + Common.enemy.FlagID );
        GameObject.Find( "Point/EnemyFlag" ).GetComponent<Image>().sprite = resource;
    }

    void Start()
    {
        // Makes one copy of each minion model on both sides, with its sounds off, stacked at the
        // local origin of the MinionTemp object.
        GameObject tempHolder = GameObject.Find( "MinionTemp" );
        foreach ( Castable castable in Common.player.Minions )
        {
            GameObject tempMinion =
                Instantiate(
                    Resources.Load< GameObject >(
                        "Prefabs/" + ( string ) MinionIOManager.Instance.GetDataByID( castable.Id )[ "model" ] ) );
            ( tempMinion.GetComponent< MinionSounds >() ).enabled = false;
            tempMinion.transform.parent = tempHolder.transform;
            tempMinion.transform.localPosition = Vector3.zero;
        }

        foreach ( Castable castable in Common.enemy.Minions )
        {
            GameObject tempMinion =
                Instantiate(
                    Resources.Load< GameObject >(
                        "Prefabs/" + ( string ) MinionIOManager.Instance.GetDataByID( castable.Id )[ "model" ] ) );
            ( tempMinion.GetComponent< MinionSounds >() ).enabled = false;
            tempMinion.transform.parent = tempHolder.transform;
            tempMinion.transform.localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        if ( Common.gameEnded || TurnManager.Instance.Paused )
        {
            return;
        }

        if ( lastSmackTalk > 0f )
        {
            lastSmackTalk -= Time.deltaTime;
        }
        else if ( !smackTalkEnabled )
        {
            smackTalkEnabled = true;
        }
    }

    /// <summary>
    /// Builds the minion from its data record by ID, places it under MinionGenerator and returns
    /// its game object, which also goes into the owner's list.
    /// </summary>
    public GameObject AddMinion( int lane, int id, Owner owner )
    {
        PixelMinion minion = new PixelMinion( MinionIOManager.Instance.GetPMDbyID( id ), lane, owner );

        minion.GO.transform.parent = minionGenerator.transform;

        GameObject tempEffect = Instantiate( summonEffect );

        // The summon effect sits 1 unit to the +x side for the player or the -x side for the
        // enemy, and 3 units toward -z; for any other owner its position stays as instantiated.
        if ( owner == Owner.player )
            tempEffect.transform.position = new Vector3( minion.GO.transform.position.x + 1f, minion.GO.transform.position.y, minion.GO.transform.position.z - 3f );
        else if( owner == Owner.enemy)
            tempEffect.transform.position = new Vector3( minion.GO.transform.position.x - 1f, minion.GO.transform.position.y, minion.GO.transform.position.z - 3f );

        // Every owner other than the player goes to the enemy list, and its effect is turned
        // 180°.
        if (owner == Owner.player)
        {
            playerMinions.Add( minion.GO );
        }
        else
        {
            enemyMinions.Add( minion.GO );
            tempEffect.transform.eulerAngles = new Vector3( 0, 180, 0 );
        }
        return minion.GO;
    }

    /// <summary>
    /// Builds the minion button for one action-bar slot, first removing and destroying the button
    /// it replaces when one is passed.
    /// </summary>
    public void AddAction( int position, GameObject button = null )
    {
        if ( button != null )
        {
            activeActions.Remove( button );
            Destroy( button );
        }

        actionButtonPrefab = Resources.Load( "Prefabs/UI/ActionButton" ) as GameObject;
        actionBar = GameObject.Find( "ActionBar" );

        GameObject tempButton = Instantiate( actionButtonPrefab, actionBar.transform.position, Quaternion.identity );
        tempButton.transform.parent = actionBar.transform;

        PixelAction action = tempButton.GetComponent< PixelAction >();
        action.id = position;
        var castable = Common.player.NextMinion( position );
        tempButton.name = castable.name + "_action";

        // An ID of -1 means the slot has no castable; the button then keeps the prefab's type and
        // associated ID.
        if ( castable.Id != -1 )
        {
            action.type = castable.Type;
            action.AssociatedActionID = castable.Id;
        }


        activeActions.Add( tempButton );
    }

  

    /// <summary>
    /// Works like AddAction but for the spell bar and the player's spells; the actionBar field
    /// points at SpellBar after this runs.
    /// </summary>
    public void AddSpell( int position, GameObject button = null, float coolDown = 0 )
    {
        if ( button != null )
        {
            activeActions.Remove( button );
            Destroy( button );
        }

        actionButtonPrefab = Resources.Load( "Prefabs/UI/ActionButton" ) as GameObject;
        actionBar = GameObject.Find( "SpellBar" );

        GameObject tempButton = Instantiate( actionButtonPrefab, actionBar.transform.position, Quaternion.identity );
        tempButton.transform.parent = actionBar.transform;

        PixelAction spell = tempButton.GetComponent< PixelAction >();
        spell.id = position;
        var castable = Common.player.NextSpell( position );
        tempButton.name = castable.name + "_action";

        if ( castable.Id != -1 )
        {
            spell.type = castable.Type;
            spell.AssociatedActionID = castable.Id;
        }


        activeActions.Add( tempButton );
    }

    /// <summary>
    /// Only a score of at least WinTreshold (10) ends the game; owner tells which side reached it.
    /// </summary>
    public bool isWin( Owner owner, int score )
    {
        if ( score >= GeneralSettings.WinTreshold )
        {
            if ( owner == Owner.player )
            {
                Instantiate( Resources.Load< GameObject >( "Prefabs/UI/EndScreen" ) );
                Common.enemy.SmackTalk( SmackTalkType.playerWin );
                Common.player.Ruby += GeneralSettings.WinRubyBonus;

                if ( Common.IsCampaignMode )
                {
                    // Marks the quest done in PlayerPrefs under "Quest_<mission>_<quest>", e.g.
                    // mission 2 and quest 1 set key "Quest_2_1" to 1.
                    PlayerPrefs.SetInt( "Quest_" + Common.MissionID + "_" + Common.QuestID, 1 );
                    Debug.Log( "Quest_" + Common.QuestID + "_" + Common.MissionID );
                }
            }
            else
            {
                Instantiate( Resources.Load< GameObject >( "Prefabs/UI/EndScreenLose" ) );
                Common.enemy.SmackTalk( SmackTalkType.playerLoose );
                Common.player.Ruby += GeneralSettings.LooseRubyBonus;
            }

            Common.gameEnded = true;
        }

        return false;
    }

    /// <summary>
    /// Decides who holds pm's lane by counting the other minions still present in it on each side;
    /// pm itself and destroyed entries are not counted.
    /// </summary>
    public void CheckLaneWin( PixelMinion pm )
    {
        int playerMinionCount = 0;
        int enemyMinionCount = 0;

        
        foreach ( GameObject minion in Common.gameManager.playerMinions )
        {
            if ( minion == null || minion.GetComponent< PixelMinionView >().Controller.Lane != pm.Lane ||
                 minion == pm.GO )
            {
                continue;
            }
            playerMinionCount++;
        }
        foreach ( GameObject minion in Common.gameManager.enemyMinions )
        {
            if ( minion == null || minion.GetComponent< PixelMinionView >().Controller.Lane != pm.Lane ||
                 minion == pm.GO )
            {
                continue;
            }
            enemyMinionCount++;
        }

        if(playerMinionCount == 0 && enemyMinionCount == 0 && pm.ObjectOwner == Owner.player)
        {
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.player;
        }
    


        // A lane left otherwise empty goes to pm's owner (the player case is set just above); if
        // only one side still has minions there, that side holds it, and with both present
        // lanesWin stays as it was. E.g. pm is an enemy and two player minions remain: the player
        // gets the lane.
        if ( playerMinionCount == 0 && enemyMinionCount == 0 && pm.ObjectOwner == Owner.enemy )
        {
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.enemy;
        }
        else if ( playerMinionCount > 0 && enemyMinionCount == 0 )
        {
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.player;
        }
        else if ( playerMinionCount == 0 && enemyMinionCount > 0 )
        {
            TurnManager.Instance.lanesWin[pm.Lane] = Owner.enemy;
        }
    }
}
