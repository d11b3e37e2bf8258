/*
 * Serves minion records from "Data/minions" through one lazily created shared instance. Besides
 * the base ID lookup it returns play costs, filters minion IDs by faction by matching each
 * minion's "faction" string against names from FactionIOManager, and turns a record into a
 * PixelMinionData with its resources loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class MinionIOManager : IOManagerBase
{
    private static MinionIOManager instance;

    public static MinionIOManager Instance
    {
        get
        {
            if ( instance == null )
            {
                instance = new MinionIOManager();
            }
            return instance;
        }
    }

    protected override string _DATAPATH
    {
        get { return "Data/minions"; }
    }

    /// <summary>
    /// Returns the record's playCost, or 0 when no record has the ID.
    /// </summary>
    public int GetMinionCost( int id )
    {
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( data[ i ][ "id" ].AsInt == id )
            {
                return data[ i ][ "playCost" ].AsInt;
            }
        }

        return 0;
    }

    /// <summary>
    /// Faction IDs are probed as 0 to DataCount - 1, so only factions numbered that way are
    /// considered; the names found there that also appear in factionNames form the filter.
    /// </summary>
    public List< int > GetMinionsByFaction( List< string > factionNames )
    {
        List< int > outList = new List< int >();
        List< string > temp = new List< string >();
        for ( int i = 0; i <= FactionIOManager.Instance.DataCount - 1; i++ )
        {
            if ( factionNames.Contains( ( string ) FactionIOManager.Instance.GetDataByID( i )[ "name" ] ) )
            {
                temp.Add( ( string ) FactionIOManager.Instance.GetDataByID( i )[ "name" ] );
            }
        }
        // Keeps each minion whose faction string is one of those names, in data order, e.g. names
        // [N] returns every minion with faction N.
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( temp.Contains( ( string ) data[ i ][ "faction" ] ) )
            {
                outList.Add( data[ i ][ "id" ].AsInt );
            }
        }
        return outList;
    }

    /// <summary>
    /// Applies the same filter, but factions are chosen by ID; minion records are still matched by
    /// faction name.
    /// </summary>
    public List< int > GetMinionsByFaction( List< int > factionID )
    {
        List< int > outList = new List< int >();
        List< string > temp = new List< string >();
        for ( int i = 0; i <= FactionIOManager.Instance.DataCount - 1; i++ )
        {
            if ( factionID.Contains( FactionIOManager.Instance.GetDataByID( i )[ "id" ].AsInt ) )
            {
                temp.Add( ( string )FactionIOManager.Instance.GetDataByID( i )[ "name" ] );
            }
        }
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( temp.Contains( ( string ) data[ i ][ "faction" ] ) )
            {
                outList.Add( data[ i ][ "id" ].AsInt );
            }
        }
        return outList;
    }

    /// <summary>
    /// Copies the record's stats into a new PixelMinionData; effects load from "Graphics/Effects/"
    /// plus the record's entry, and the prefab path is "Prefabs/" plus its model.
    /// </summary>
    public PixelMinionData GetPMDbyID( int id )
    {
        PixelMinionData outMinion;
        outMinion = new PixelMinionData();
        JSONNode node = GetDataByID( id );
        outMinion.id = node[ "id" ].AsInt;
        outMinion.tier = node[ "tier" ].AsInt;
        outMinion.HP = node[ "hp" ].AsInt;
        outMinion.name = (string) node[ "name" ];
        outMinion.range = node[ "range" ].AsInt;
        outMinion.attackSpeed = node[ "attackSpeed" ].AsFloat;
        outMinion.playCost = node[ "playCost" ].AsInt;
        outMinion.minionDescription = node[ "minionDescription" ];


        // The projectile resource is loaded only when the record has a projectile entry.
        if ( node[ "projectile" ] != null )
        {
            outMinion.projectile =
                Resources.Load< GameObject >( "Graphics/Effects/" + ( string ) node[ "projectile" ] );
        }
        outMinion.attackEffect = Resources.Load< GameObject >( "Graphics/Effects/" + (string)node[ "attackEffect" ]);
        outMinion.hitEffect = Resources.Load< GameObject >( "Graphics/Effects/" + ( string ) node[ "hitEffect" ] );
        outMinion.damage = node[ "dmg" ].AsInt;
        outMinion.prefabPath = "Prefabs/" + ( string ) node[ "model" ];
        outMinion.traits = new List< string >();
        // The traits and type arrays are copied entry by entry, keeping their order.
        for ( int j = 0; j < node[ "traits" ].Count; j++ )
        {
            outMinion.traits.Add( node[ "traits" ][ j ] );
        }
        outMinion.subTypes = new List<string>();
        for ( int k = 0; k < node[ "type" ].Count; k++ )
        {
            outMinion.subTypes.Add( node[ "type" ][ k ] );
        }
        return outMinion;
    }

   

    /// <summary>
    /// Wraps the ID in a one-item list, e.g. 2 becomes [2], and uses the ID-list overload.
    /// </summary>
    public List< int > GetMinionsByFaction( int id )
    {
        List< int > ids = new List< int > { id };
        return GetMinionsByFaction( ids );
    }
}
