/*
 * Gathers the game's tuning constants and two global toggles in one static class that other
 * scripts read directly.
 */
using UnityEngine;

public static class GeneralSettings
{
    public const int DefaultMission = 2;
    public const int StartingGold = 40;
    public const int StartingMana = 20;
    public const int goldPerRound = 30;
    public const int manaPerRound = 10;

    public const int GoldForTower = 30;
    public const int GoldForLaneWin = 5;

    public const int gameFieldWidth = 16;
    /// <summary>
    /// The field is gameFieldWidth columns by gameFieldHeight rows; the height is the lane count
    /// that GameManager and TurnManager size their per-lane data by.
    /// </summary>
    public const int gameFieldHeight = 4;

    public const int obstaclesPerLanePerHalf = 1;

    public const bool GenerateObstacle = true;
    public const bool GenerateTowers = true;

    private static bool isMute;

    public static int MissionID = -1;

    public const int NumberOfActions = 9;

    public const int WinTreshold = 10;

    public const float ResourcePopRate = 10f;
    public const int StartPoppedResource = 4;

    public const int WinRubyBonus = 25;
    public const int LooseRubyBonus = 10;

    public const int BuildingActionChance = 25;

    public static bool IsMute
    {
        get
        {
            return isMute;
        }
        set
        {
            isMute = value;

            // Muting sets the global listener volume to 0 and unmuting sets it to 1, so an earlier
            // in-between volume is not restored.
            AudioListener.volume = isMute ? 0 : 1;
        }
    }

    private static bool smackTalkEnabled;

    public static bool SmackTalkEnabled
    {
        get
        {
            return smackTalkEnabled;
        }
        set
        {
            smackTalkEnabled = value;
        }
    }

    public const float DamageDelay = 0.3f;
    public const float AIPlayInterval = 1.0f;

    /// <summary>
    /// Test switches, each paired with the ID it would use; all three are off.
    /// </summary>
    public const bool EnableMinionTest = false;
    public const int minionID = 24;

    public const bool EnableSpellTest = false;
    public const int spellID = 6;

    public const bool EnableBuildingTest = false;
    public const int buildingID = 15;
}
