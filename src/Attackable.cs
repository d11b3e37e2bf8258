/*
 * Contract for objects with current and maximum hit points that can take damage.
 */
using UnityEngine;

public interface Attackable
{
    int ActualHP { get; }
    int MaxHP { get; }
    void RecieveDamage(int damage, PixelInteractable attacker, bool CanTrigger);
}
