/// <summary>
/// What the player earns in one turn, paid at its end.
/// </summary>
public class SummaryData
{
    public int laneGold;
    public int collectedGold;
    public int collectedMana;
    public int towerGold;

    public int sumGold
    {
        get { return GeneralSettings.goldPerRound + laneGold + collectedGold + towerGold; }
    }

    public int sumMana
    {
        get { return GeneralSettings.manaPerRound + collectedMana; }
    }
}
