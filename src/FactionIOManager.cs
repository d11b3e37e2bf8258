/*
 * Serves faction records from "Data/factions" through one lazily created shared instance, mapping
 * faction IDs to their names with the base class's ID lookup.
 */
using System.Collections.Generic;
using SimpleJSON;

public class FactionIOManager : IOManagerBase
{
    public List< string > GetFactionNames( List< int > fid )
    {
        // Names come back in the same order as the given IDs, repeats included.
        List< string > temp = new List< string >();
        foreach ( int i in fid )
        {
            temp.Add( ( string ) GetDataByID( i )[ "name" ] );
        }
        return temp;
    }

    public string GetFactionName( int id )
    {
        return ( string ) GetDataByID( id )[ "name" ];
    }

    private static FactionIOManager instance;

    public static FactionIOManager Instance
    {
        get
        {
            if ( instance == null )
            {
                instance = new FactionIOManager();
            }
            return instance;
        }
    }

    protected override string _DATAPATH
    {
        get { return "Data/factions"; }
    }
}
