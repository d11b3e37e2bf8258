using UnityEngine;

// only represent that the trait exists, is checked from the pathfinder
public class PixelTraitFlying : PixelTrait
{
}
