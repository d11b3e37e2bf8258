using UnityEngine;

/// <summary>
/// A corpse left on the field, which a raise spell can bring back.
/// </summary>
public class DeadMinion : MonoBehaviour
{
    public int lane;
    public Owner owner;
}
