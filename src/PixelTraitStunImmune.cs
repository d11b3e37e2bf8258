using UnityEngine;

// no chance to stun target if attached
public class PixelTraitStunImmune : PixelTrait
{
}
