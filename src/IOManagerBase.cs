/*
 * Base for the JSON data managers: the constructor parses the resource a subclass names in
 * _DATAPATH, and records are then found by their "id" field.
 */
using UnityEngine;
using SimpleJSON;

public abstract class IOManagerBase
{
    protected JSONNode data;

    protected virtual string _DATAPATH
    {
        get { return "no_path"; }
    }

    /// <summary>
    /// The virtual _DATAPATH is read here, before any subclass constructor body runs.
    /// </summary>
    public IOManagerBase()
    {
        LoadData();
    }

    public int DataCount
    {
        get { return data.Count; }
    }

    protected void LoadData()
    {
        TextAsset file = ( TextAsset ) Resources.Load( _DATAPATH );

        data = JSON.Parse( file.text );
    }

    public JSONNode GetDataByID(int id)
    {
        for ( int i = 0; i < data.Count; i++ )
        {
            if ( data[ i ][ "id" ].AsInt == id )
            {
                return data[ i ];
            }
        }
        return null;
    }
}
