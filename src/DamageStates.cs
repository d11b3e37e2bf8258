using UnityEngine;

/// <summary>
/// A building's textures from whole to ruined.
/// </summary>
public class DamageStates : MonoBehaviour
{
    public Texture[] damageStates;
}
