using UnityEngine;

// lowers the hp of the target over time
public class PixelTraitPoison : PixelTrait
{
    // returns true if the trait should be applied
    protected override bool IsApply()
    {
        // Both checks cast Target to PixelMinion, so IsApply must run first to rule out non-minion
        // targets.
        return GetComponent<PixelMinionView>().Controller.Target.ObjectType == PixelObjectType.minion;
    }

    // returns true if the trait can be triggered based on cooldown etc.
    protected override bool CanBeTriggered()
    {
        return !(GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.GetComponent<PixelTraitPosionImmune>();
    }


    // adds a timer which decreases the target's hp for every second
    public override void Trigger()
    {
        if (IsApply() && CanBeTriggered())
        {
            DamageOverTime DoT = (GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.GetComponent<DamageOverTime>();
            // An existing damage-over-time component is reused, so a repeat hit resets it to 7
            // seconds at 1 damage instead of stacking.
            if (DoT == null)
            {
                DoT = (GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.AddComponent<DamageOverTime>();
                DoT.Effect = Resources.Load<GameObject>("Graphics/Effects/Poison");
            }
            DoT.damage = 1;
            DoT.Duration = 7f;
        }
    }
}
