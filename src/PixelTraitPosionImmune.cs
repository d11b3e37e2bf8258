using UnityEngine;

// no poison damage when trait is attached to a minion's GO
public class PixelTraitPosionImmune : PixelTrait
{
}
