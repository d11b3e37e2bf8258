using UnityEngine;

/// <summary>
/// On a rooting obstacle: holds the hostile minion that the obstacle finds in reach, unless it
/// flies over.
/// </summary>
public class Rooter : MonoBehaviour
{
    public PixelObstacle parent;

    void Update()
    {
        PixelMinion minion = parent.GetNextTarget();
        if (minion != null && !minion.IsFlying && minion.GO.GetComponent<Rooted>() == null)
        {
            minion.GO.AddComponent<Rooted>().rooter = this;
        }
    }
}
