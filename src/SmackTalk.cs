/*
 * Picks one of four fixed line sets by event type and returns a random line from it. The arrays
 * are static and read-only, so every instance behaves the same and keeps no state between calls.
 */
using UnityEngine;

/// <summary>
/// The enemy's taunts: a line for an event, picked at random from a few.
/// </summary>
public class SmackTalk
{
    private static readonly string[] playerWin = { "Lucky. Next time you fall.", "This is not over!", "I let you win." };
    private static readonly string[] playerLoose = { "Bow to your new master!", "Too easy.", "Was that your best?" };
    private static readonly string[] playerMinionDied = { "One less of yours!", "Ha! Did that hurt?", "Send more, they die fast." };
    private static readonly string[] enemyMinionDied = { "I have plenty more.", "A small loss.", "You will pay for that!" };

    public string GenerateText(SmackTalkType type)
    {
        string[] lines;
        switch (type)
        {
            case SmackTalkType.playerWin:
                lines = playerWin;
                break;
            case SmackTalkType.playerLoose:
                lines = playerLoose;
                break;
            case SmackTalkType.playerMinionDied:
                lines = playerMinionDied;
                break;
            // Any value not named in the cases above, not only enemyMinionDied, falls through to
            // this set.
            default:
                lines = enemyMinionDied;
                break;
        }
        // The integer Random.Range leaves out its upper bound, so a three-line set yields index 0,
        // 1 or 2 with equal chance.
        return lines[Random.Range(0, lines.Length)];
    }
}
