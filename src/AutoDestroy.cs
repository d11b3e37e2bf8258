using UnityEngine;

/// <summary>
/// Destroys its object destroyTime seconds after Start.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float destroyTime = 1f;

    void Start()
    {
        Destroy(gameObject, destroyTime);
    }
}
