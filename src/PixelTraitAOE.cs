using UnityEngine;

/// <summary>
/// This is a marker component with no behaviour.
/// </summary>
public class PixelTraitAOE : PixelTrait
{
    //no trait too killer, but default trait for multitarget damage
}
