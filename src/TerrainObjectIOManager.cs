/*
 * Serves terrain object records from "Data/terrainObjects" through one lazily created shared
 * instance, telling whether any object belongs to a mission and finding object IDs by faction
 * name.
 */
using System.Collections.Generic;

public class TerrainObjectIOManager : IOManagerBase
{
    private static TerrainObjectIOManager instance;

    public static TerrainObjectIOManager Instance
    {
        get
        {
            if ( instance == null )
            {
                instance = new TerrainObjectIOManager();
            }
            return instance;
        }
    }

    protected override string _DATAPATH
    {
        get { return "Data/terrainObjects"; }
    }

    /// <summary>
    /// Gathers each record's missionID array and returns true at the first record that lists
    /// missionID; with no match, or no records, it returns false.
    /// </summary>
    public bool HasObstacleForMission( int missionID )
    {
        {
            int i = 0;
            while ( i < data.Count )
            {
                List<int> missionIDs = new List<int>();
                for ( int j = 0; j < data[ i ][ "missionID" ].Count; j++ )
                {
                    missionIDs.Add( data[ i ][ "missionID" ][ j ].AsInt );
                }
                if ( missionIDs.Contains( missionID ) )
                {
                    return true;
                }
                i++;
            }
        }
        return false;
    }

    /// <summary>
    /// As in the spell lookup, "all" is added to the caller's list, so objects of faction "all"
    /// always match and the list grows on each call.
    /// </summary>
    public List< int > GetBuildingsByFactionName(List<string>factionNames)
    {
        factionNames.Add( "all" );
        List< int > outValues = new List< int >();
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( !factionNames.Contains( ( string ) data[ i ][ "faction" ] ) )
            {
                continue;
            }
            outValues.Add( data[ i ][ "id" ].AsInt );
        }
        return outValues;
    }
    /// <summary>
    /// Returns the first matching object's ID, or -1.
    /// </summary>
    public int GetBuildingsByFactionName(string factionName)
    {
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( data[ i ][ "faction" ].Value == factionName )
            {
                return data[ i ][ "id" ].AsInt;
            }
        }
        return -1;
    }
}
