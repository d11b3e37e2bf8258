/*
 * Serves spell records from "Data/spells" through one lazily created shared instance and finds
 * spell IDs by faction name.
 */
using System.Collections.Generic;

public class SpellIOManager : IOManagerBase
{
    private static SpellIOManager instance;

    public static SpellIOManager Instance
    {
        get
        {
            if ( instance == null )
            {
                instance = new SpellIOManager();
            }
            return instance;
        }
    }

    protected override string _DATAPATH
    {
        get { return "Data/spells"; }
    }

    /// <summary>
    /// Adds "all" to the caller's list first, so spells of faction "all" are always returned and
    /// the list passed in grows on each call.
    /// </summary>
    public List< int > GetSpellByFactionName( List< string > fname )
    {
        List< int > ids = new List< int >();
        fname.Add( "all" );
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( !fname.Contains( ( string ) data[ i ][ "faction" ] ) )
            {
                continue;
            }
            ids.Add( data[ i ][ "id" ].AsInt );
        }

        return ids;
    }

    /// <summary>
    /// Returns the ID of the first spell whose faction equals fname, or -1 if there is none.
    /// </summary>
    public int GetSpellByFactionName( string fname )
    {
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( data[ i ][ "faction" ].Value == fname )
            {
                return data[ i ][ "id" ].AsInt;
            }
        }
        return -1;
    }
}
