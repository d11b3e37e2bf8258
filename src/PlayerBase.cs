using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player and the enemy share: resources, score, chosen factions and the cards built from
/// them.
/// </summary>
public class PlayerBase
{
    protected int coin = GeneralSettings.StartingGold;
    protected int mana = GeneralSettings.StartingMana;
    protected int ruby;
    protected int score;

    protected List<int> unlockedFaction = new List<int>();
    protected List<int> unlockedMinion = new List<int>();
    protected List<int> chosenMinions = new List<int>();
    protected List<int> chosenFaction = new List<int>();

    public List<Castable> Minions = new List<Castable>();
    public List<Castable> Spells = new List<Castable>();

    public int FlagID { get; set; }

    /// <summary>
    /// The player's coin is shown on the Game scene's coin counter; the enemy's shows nothing.
    /// </summary>
    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            ShowOnCounter("CoinCounter", coin);
        }
    }

    public int Mana
    {
        get { return mana; }
        set
        {
            mana = value;
            ShowOnCounter("ManaCounter", mana);
        }
    }

    /// <summary>
    /// Saved under the "coin" key, which Player's constructor reads back.
    /// </summary>
    public int Ruby
    {
        get { return ruby; }
        set
        {
            ruby = value;
            PlayerPrefs.SetInt("coin", ruby);
        }
    }

    /// <summary>
    /// Each new score goes to GameManager.isWin for this side, which ends the match at the
    /// threshold.
    /// </summary>
    public int Score
    {
        get { return score; }
        set
        {
            score = value;
            Common.gameManager.isWin(this is Enemy ? Owner.enemy : Owner.player, score);
        }
    }

    /// <summary>
    /// Setting the factions also picks their minions.
    /// </summary>
    public List<int> ChosenFaction
    {
        get { return chosenFaction; }
        set
        {
            chosenFaction = value;
            chosenMinions = MinionIOManager.Instance.GetMinionsByFaction(chosenFaction);
        }
    }

    public List<int> UnlockedFaction
    {
        get { return unlockedFaction; }
    }

    /// <summary>
    /// A creature card for each chosen minion, and a spell card for each spell of the chosen
    /// factions, those of "all" included.
    /// </summary>
    public void GenerateCastables()
    {
        Minions = new List<Castable>();
        foreach (int id in chosenMinions)
        {
            Minions.Add(new Castable(id, ActionType.creature));
        }
        Spells = new List<Castable>();
        foreach (int id in SpellIOManager.Instance.GetSpellByFactionName(FactionIOManager.Instance.GetFactionNames(chosenFaction)))
        {
            Spells.Add(new Castable(id, ActionType.spell));
        }
    }

    /// <summary>
    /// The card at i, or one whose Id is -1 where there is none. The empty card is not a creature,
    /// since a creature card looks its minion up.
    /// </summary>
    public Castable NextMinion(int i)
    {
        return i < Minions.Count ? Minions[i] : new Castable(-1, ActionType.spell);
    }

    public Castable NextSpell(int i)
    {
        return i < Spells.Count ? Spells[i] : new Castable(-1, ActionType.spell);
    }

    public Castable RandomAction
    {
        get { return Minions[Random.Range(0, Minions.Count)]; }
    }

    private void ShowOnCounter(string counter, int value)
    {
        GameObject shown = this == Common.player ? GameObject.Find(counter) : null;
        if (shown != null)
        {
            shown.GetComponent<TextMesh>().text = value.ToString();
        }
    }
}
