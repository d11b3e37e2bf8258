using UnityEngine;

// stuns the target for 2 seconds, with a cooldown between two stuns
public class PixelTraitStun : PixelTrait
{
    // stun time of the target
    const float stunTime = 2;

    // cooldown between two stuns
    float cooldown = 3f;

    // timer for cooldown
    float lastTrigger = 3f;

    // decreases the cooldown timer
    void Update()
    {
        // The timer starts at the cooldown value, so the first stun can fire at once.
        if (lastTrigger < cooldown)
        {
            lastTrigger += Time.deltaTime;
        }  
    }

    // returns true if the trait can be applied
    protected override bool IsApply()
    {
        if (GetComponent<PixelMinionView>().Controller.Target.ObjectType == PixelObjectType.minion)
        {
            return true;
        }
        return false;
    }

    // returns true if the trait can be triggered based on cooldown etc.
    protected override bool CanBeTriggered()
    {
        // The check also restarts the cooldown, so it must be called only when a stun will really
        // happen.
        if (lastTrigger >= cooldown)
        {
            lastTrigger = 0;
            return true;
        }
        return false;
    }

    // stuns the target
    public override void Trigger()
    {
        if (IsApply() && CanBeTriggered())
        {
            (GetComponent<PixelMinionView>().Controller.Target as PixelMinion).GO.GetComponent<PixelMinionView>().Stun(stunTime);
        }
    }
}
