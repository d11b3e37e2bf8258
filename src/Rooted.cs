using UnityEngine;

/// <summary>
/// Stops a minion moving until its rooter is gone; it can still attack.
/// </summary>
public class Rooted : MonoBehaviour
{
    public Rooter rooter;

    void Update()
    {
        if (rooter == null)
        {
            Destroy(this);
        }
    }
}
