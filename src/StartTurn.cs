using UnityEngine;

/// <summary>
/// The start-turn button, shown during pre-turn and hidden once the turn is running.
/// </summary>
public class StartTurn : MonoBehaviour
{
    void Awake()
    {
        // TurnManager.Instance must already be set here. The subscription must also exist before
        // TurnManager.Start raises the first PreTurnEvent.
        TurnManager.Instance.PreTurnEvent += OnPreTurnEvent;
        TurnManager.Instance.TurnStartEvent += OnTurnStartEvent;
    }

    void OnTurnStartEvent()
    {
        gameObject.SetActive( false );
    }

    void OnPreTurnEvent()
    {
        gameObject.SetActive( true );
    }

    void OnMouseDown()
    {
        TurnManager.Instance.TurnStart();
    }

    void OnDestroy()
    {
        // Unsubscribes so the events don't call into a destroyed button.
        TurnManager.Instance.PreTurnEvent -= OnPreTurnEvent;
        TurnManager.Instance.TurnStartEvent -= OnTurnStartEvent;
    }
}
