using UnityEngine;

// 30% chance to dodge damage
public class PixelTraitDodge : PixelTrait
{
    // returns true if the trait should be applied
    protected override bool IsApply()
    {
        // Random.Range with ints excludes its upper bound, so this picks 1 to 99 and 30 of 99
        // values pass, about 30.3%.
        if (Random.Range(1, 100) <= 30)
        {
            return true;
        }
        return false;
    }

    // returns true if the trait can be triggered based on cooldown etc.
    protected override bool CanBeTriggered()
    {
        return true;
    }

    // triggers the trait effect
    public override void Trigger()
    {
        if (IsApply())
        {
            // The received-damage modifier is set to equal the damage received, which cancels the
            // hit.
            GetComponent<PixelMinionView>().Controller.recivedDamageModifier = GetComponent<PixelMinionView>().Controller.damageRecived;
            Instantiate(Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_Dodge"), transform.position, Quaternion.identity);
        }
    }
}
