/*
 * Holds one playable choice, an ID and action type, with name, tier and cost read once from the
 * minion data when it is constructed.
 */
using System;
using UnityEngine;

public class Castable
{
    protected int id;

    protected ActionType type;

    public string name;

    public int cost;

    public int tier;

    public Castable( int AssociatedID, ActionType AssociatedType )
    {
        id = AssociatedID;
        type = AssociatedType;
  // Only creatures get a name and tier; other types keep null and 0.
  if(type == ActionType.creature)
        {
              name = (string) MinionIOManager.Instance.GetDataByID( id )[ "name" ];
               tier = MinionIOManager.Instance.GetDataByID(id)["tier"].AsInt;
        }
        cost = MinionIOManager.Instance.GetMinionCost( AssociatedID );
    }

    public int Id
    {
        get { return id; }
    }

    public ActionType Type
    {
        get { return type; }
    }
}
