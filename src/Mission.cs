/*
 * Builds one mission's settings from a JSON text asset: the constructor scans its entries for the
 * matching id, loads the named terrain prefabs and reads the tower id. The read-only properties
 * then expose these values; if no entry matches, they stay null or zero.
 */
using UnityEngine;
using SimpleJSON;

public class Mission
{
    private const string _MISSIONJSONPATH = "Data/Missions";
    private int missionID;
    private GameObject tilePrefabs;
    private GameObject border;
    private int towerID;
    private GameObject effect;

    public Mission(int id)
    {
        missionID = id;
        // The data is loaded here, once, so every property is already set when construction
        // returns.
        GetMissionData();
    }

    public int MissionID
    {
        get { return missionID; }
    }

    public GameObject TilePrefabs
    {
        get { return tilePrefabs; }
    }

    public GameObject Border
    {
        get { return border; }
    }

    public int TowerID
    {
        get { return towerID; }
    }

    public GameObject Effect
    {
        get { return effect; }
    }

    private void GetMissionData()
    {
        TextAsset s = (TextAsset)Resources.Load(_MISSIONJSONPATH);
        JSONNode node = JSON.Parse(s.text);
        for (int i = 0; i < node.Count; i++)
        {
            // Entries are matched by position, so node can be a JSON array.
            if (node[i]["id"].AsInt == missionID)
            {
                border = Resources.Load("Prefabs/Terrain/" + node[i]["border"].Value) as GameObject;
                towerID = node[i]["towerID"].AsInt;
                effect = Resources.Load("Prefabs/Terrain/" + node[i]["effect"].Value) as GameObject;
                tilePrefabs = Resources.Load("Prefabs/Terrain/" + (string)node[i]["tilePrefabs"]) as GameObject;
                // Stops at the first match, so later entries with the same id are ignored.
                break;
            }
        }
    }

}
