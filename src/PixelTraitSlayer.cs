using UnityEngine;

// gives a damage modifier if the target has a subtype which should get slayed
public class PixelTraitSlayer : PixelTrait
{
    // subtype on which this modifier has an effect
    public SubType subTypeToApply;

    // effect prefab for display
    static GameObject critPrefab = Resources.Load<GameObject>("Graphics/Effects/TextEffects/TextEffect_Crit");

    // returns true if the trait should be applied
    protected override bool IsApply()
    {
        // A dead target gets no bonus.
        if (GetComponent<PixelMinionView>().Controller.Target.IsDead)
        {
            return false;
        }
        return GetComponent<PixelMinionView>().Controller.Target.ObjectSubTypes.Contains(subTypeToApply);
    }

    // returns true if the trait can be triggered based on cooldown etc.
    protected override bool CanBeTriggered()
    {
        return true;
    }

    // applies the damage bonus and instantiate the bonus effect
    public override void Trigger()
    {
        if (IsApply())
        {
            Debug.Log("PixelTraitSlayer triggered on: " + gameObject.name);

            // The multiplier of 1 adds the full base damage, doubling the hit; for example, damage
            // 7 adds 7.
            GetComponent<PixelMinionView>().Controller.dealtDamageModifier += Mathf.CeilToInt((float)GetComponent<PixelMinionView>().Controller.Damage * 1);
            var critEffect = Instantiate(critPrefab);
            critEffect.transform.position = GetComponent<PixelMinionView>().Controller.Target.Model.transform.position;
        }
    }
}
