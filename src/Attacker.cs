/*
 * Contract for objects that deal damage, either to a given target or with no target.
 */
using UnityEngine;

public interface Attacker
{
    int Damage { get; }
    bool hasProjectile { get; }
    bool isAOE { get; }

    void DoDamage();
    void DoDamage(PixelInteractable target);
}
