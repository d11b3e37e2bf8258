using UnityEngine;

// when killed, the minion doesn't spawn a corpse
public class PixelTraitNoCorpse : PixelTrait
{
    // nothing to do here
    public override void Trigger()
    {
        
    }
}
