/*
 * Turns spreadsheet rows into upgrade and consumable records and holds powerup layout data.
 * PowerupsManager builds a row ID from enum names, reads the matching row from its stats table and
 * wraps it in an Upgrades or Consumables object. Upgrade levels come from GameSave unless the
 * caller passes one in.
 */
using UnityEngine;
using GoogleFu;

public class PowerupsData : TilesSettingData
{
    public PowerUpsSet[] powerUpsSets;
    public TileData[] tiles;
}

[System.Serializable]
public class Upgrades
{
    public string id;
    public string name;
    public UpgradesType type;
    public int level;
    public float value1;
    public float value2;
    public string desc;
    public int upgradeCost;
    public string icon;

    public Upgrades(string _id, UpgradesStatsRow _row)
    {
        id = _id;
        name = _row._NAME;
        // Enum.Parse throws ArgumentException when the row's type text names no member of
        // UpgradesType.
        type = (UpgradesType)System.Enum.Parse(typeof(UpgradesType), _row._TYPE);
        level = _row._LEVEL;
        value1 = _row._VALUE1;
        value2 = _row._VALUE2;
        upgradeCost = _row._UPGRADECOST;
        desc = _row._DESCRIPTION;
        icon = _row._ICON;
    }
}


[System.Serializable]
public class Consumables
{
    public string id;
    public string name;
    public ConsumablesType type;
    public float value;
    public string desc;
    public int cost;
    public string icon;

    public Consumables(string _id, ConsumablesStatsRow _row)
    {
        id = _id;
        name = _row._NAME;
        type = (ConsumablesType)System.Enum.Parse(typeof(ConsumablesType), _row._TYPE);
        value = _row._VALUE;
        cost = _row._COST;
        desc = _row._DESCRIPTION;
        icon = _row._ICON;
    }
}

public class PowerupsManager : MonoBehaviour
{
    public UpgradesStats upgradesStats;
    public ConsumablesStats consumablesStats;
    public InGamePupsStats inGamePupsStats;

    private string GetUpgradesID(UpgradesType type, int level)
    {
        // The level is zero-padded to at least two digits, so level 3 gives the enum name plus _03
        // and level 12 gives the enum name plus _12.
        return System.Enum.GetName(typeof(UpgradesType), type) + "_" + level.ToString("00");
    }

    public Upgrades GetUpgrades(UpgradesType type, int level)
    {
        string id = GetUpgradesID(type, level);
        UpgradesStatsRow row = upgradesStats.GetRow(id);

        return new Upgrades(id, row);
    }

    public Upgrades GetUpgrades(UpgradesType type)
    {
        int level = GameSave.GetInstance().GetUpgradesLevel(type, true);

        return GetUpgrades(type, level);
    }

    public void PurchaseUpgrades(UpgradesType type, GameDelegate.BoolDelegate callback)
    {
        int currentLevel = GameSave.GetInstance().GetUpgradesLevel(type, true);
        // The next level, not the current one, must exist as a row before the save is asked to add
        // a level. If it does not, callback gets false.
        ++currentLevel;
        //Check if this level is defined
        if (!IsUpgradesDefined(type, currentLevel)) {
            callback(false);
            return;
        }
        GameSave.GetInstance().AddUpgradesLevel(type, callback);
    }
    public bool IsUpgradesDefined(UpgradesType type, int level) {
        string id = GetUpgradesID(type, level);
        // Existence is checked against the rowIds enum rather than by reading the table.
        return System.Enum.IsDefined(typeof(UpgradesStats.rowIds), id);
    }

    public Consumables GetConsumables(ConsumablesType type)
    {
        // Consumable row IDs are the bare enum name, with no level suffix.
        string id = System.Enum.GetName(typeof(ConsumablesType), type);
        ConsumablesStatsRow row = consumablesStats.GetRow(id);

        return new Consumables(id, row);
    }
}
