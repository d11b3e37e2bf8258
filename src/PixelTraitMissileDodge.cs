using UnityEngine;

public class PixelTraitMissileDodge : PixelTrait
{
    // returns true if the missile should be dodge
    protected override bool IsApply()
    {
        // Like dodge, this passes on 30 of 99 rolls, but only when the attacker has a projectile;
        // spells and damage over time have no attacker.
        PixelInteractable attacker = GetComponent<PixelMinionView>().Controller.damageRecivedFrom;
        if (Random.Range(1, 100) <= 30 && attacker != null && attacker.hasProjectile)
        {
            return true;
        }
        return false;
    }

    // rerturns true if the trait is ready to be applied
    protected override bool CanBeTriggered()
    {
        return true;
    }

    // 30% chance to dodge missile damage
    public override void Trigger()
    {
        if (IsApply())
        {
            GetComponent<PixelMinionView>().Controller.recivedDamageModifier = GetComponent<PixelMinionView>().Controller.damageRecived;
            Instantiate(Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_Dodge"), transform.position, Quaternion.identity);
        }
    }
}
