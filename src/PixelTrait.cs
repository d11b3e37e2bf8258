/*
 * Base component for minion traits, plus a factory that attaches them by name. CreateTrait maps a
 * trait name to a component type, adds it to the subject game object, sets its TraitType through
 * Init and stores the name in TraitName. Subclasses override IsApply, CanBeTriggered and Trigger
 * to act when Trigger is called. A plain PixelTrait does nothing when triggered, so the names
 * built from it only mark that the minion has that trait.
 */
using UnityEngine;

public class PixelTrait : MonoBehaviour
{
    // type of trait
    private TraitType type = TraitType.other;

    // for editor debug
    public string TraitName;

    // type of the trait
    public TraitType traitType
    {
        get
        {
            return type;
        }
    }

    // initializes the trait
    public void Init(TraitType tt)
    {
        // Until Init runs, type keeps its default of other.
        type = tt;
    }
    
    // returns true if the trait can be applied (overwritten by every trait)
    protected virtual bool IsApply()
    {
        // The base checks return true; the dodge, poison, stun and slayer traits override them
        // with chance, target or cooldown tests.
        return true;
    }
    
    // returns true if the trait can be triggered based on cooldown etc.
    protected virtual bool CanBeTriggered()
    {
        return true;
    }
    
    // finally executes the trait
    public virtual void Trigger()
    {
        
    }
    
    // factory method for traits
    public static PixelTrait CreateTrait(string name, GameObject subject)
    {
        // Stays null for unknown names, so the caller gets null and no component is added.
        PixelTrait trait = null;

        switch (name)
        {
            case "nocorpse":
                trait = subject.AddComponent<PixelTraitNoCorpse>();
                trait.Init(TraitType.death);
                break;
            case "flying":
                trait = subject.AddComponent<PixelTraitFlying>();
                trait.Init(TraitType.movement);
                break;
            case "scout":
                // scout adds a plain PixelTrait, and its effect comes from setting the
                // controller's speedModifier to 2 at creation. The subject must already have a
                // PixelMinionView with a Controller here.
                trait = subject.AddComponent<PixelTrait>();
                trait.Init(TraitType.movement);
                subject.GetComponent<PixelMinionView>().Controller.speedModifier = 2f;
                break;
            // These names, like carrion and aoedeath below, use the plain base component, whose
            // Trigger does nothing; they differ from each other only in TraitName and TraitType.
            case "manadigger":
                trait = subject.AddComponent<PixelTrait>();
                trait.Init(TraitType.other);
                break;
            case "golddigger":
                trait = subject.AddComponent<PixelTrait>();
                trait.Init(TraitType.other);
                break;
            case "dodge":
                trait = subject.AddComponent<PixelTraitDodge>();
                trait.Init(TraitType.defense);
                break;
            case "missiledodge":
                trait = subject.AddComponent<PixelTraitMissileDodge>();
                trait.Init(TraitType.defense);
                break;
            case "stunimmune":
                trait = subject.AddComponent<PixelTraitStunImmune>();
                trait.Init(TraitType.other);
                break;
            case "stun":
                trait = subject.AddComponent<PixelTraitStun>();
                trait.Init(TraitType.damage);
                break;
            case "poison":
                trait = subject.AddComponent<PixelTraitPoison>();
                trait.Init(TraitType.damage);
                break;
            case "poisonimmune":
                trait = subject.AddComponent<PixelTraitPosionImmune>();
                trait.Init(TraitType.other);
                break;
            case "demonslayer":
                // Each slayer variant shares PixelTraitSlayer and differs only in subTypeToApply,
                // set through a cast right after AddComponent. siege below uses the same class
                // with the building subtype.
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.demon;
                trait.Init(TraitType.damage);
                break;
            case "undeadslayer":
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.undead;
                trait.Init(TraitType.damage);
                break;
            case "humanslayer":
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.human;
                trait.Init(TraitType.damage);
                break;
            case "magicslayer":
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.magical;
                trait.Init(TraitType.damage);
                break;
            case "holyslayer":
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.holy;
                trait.Init(TraitType.damage);
                break;
            case "flyingslayer":
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.flying;
                trait.Init(TraitType.damage);
                break;
            case "carrion":
                trait = subject.AddComponent<PixelTrait>();
                trait.Init(TraitType.other);
                break;
            case "siege":
                trait = subject.AddComponent<PixelTraitSlayer>();
                (trait as PixelTraitSlayer).subTypeToApply = SubType.building;
                trait.Init(TraitType.damage);
                break;
            case "aoe":
                trait = subject.AddComponent<PixelTraitAOE>();
                trait.Init(TraitType.other);
                break;
            case "aoedeath":
                trait = subject.AddComponent<PixelTrait>();
                trait.Init(TraitType.death);
                break;
            default:
                // The error is logged and null is returned instead of throwing.
                Debug.LogError("Trait '" + name + "' not implemented!");
                break;
        }
        // TraitName is set after the switch for each trait created, so the name passed in is kept
        // even where several names share one class.
        if (trait != null)
        {
            trait.TraitName = name;
        }
        return trait;
    }
}
