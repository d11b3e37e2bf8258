using UnityEngine;

/// <summary>
/// What the scenes share: the player and the enemy, the scene managers that register themselves,
/// and the state of the match. A player and an enemy exist from the first use.
/// </summary>
public static class Common
{
    public static Player player = new Player();
    public static Enemy enemy = new Enemy();

    public static GameManager gameManager;
    public static PixelTerrain pixelTerrain;
    public static Shop shop;
    public static FactionSelection factionSelect;

    public static bool gameEnded;

    public static bool IsCampaignMode;
    public static int MissionID;
    public static int QuestID;

    /// <summary>
    /// A fresh player and enemy; clears the end of the last match and the campaign fields.
    /// </summary>
    public static void NewGame()
    {
        player = new Player();
        enemy = new Enemy();
        gameEnded = false;
        IsCampaignMode = false;
        MissionID = 0;
        QuestID = 0;
    }
}
