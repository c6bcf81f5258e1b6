using System.Collections.Generic;

/// <summary>
/// The counter is zeroed on clear and raised for each settlement made, so callers can use it as a
/// count.
/// </summary>
public static class Settlements
{
    public static int SettlementCounter = 0;

    private static List<Settlement> _settlements;

    public static List<Settlement> SettlementList
    {
        get
        {
            if (_settlements == null)
                _settlements = new List<Settlement>();
            return _settlements;
        }
        set => _settlements = value;
    }

    private static List<string> _usedSettlementNames;

    public static List<string> UsedSettlementNames
    {
        get
        {
            if (_usedSettlementNames == null)
                _usedSettlementNames = new List<string>();
            return _usedSettlementNames;
        }
        set => _usedSettlementNames = value;
    }

    /// <summary>
    /// Coordinates are not checked for duplicates; the settlement names itself and its faction.
    /// </summary>
    public static Settlement GenerateSettlement(int px, int py)
    {
        Settlement s = new Settlement(px, py);
        
        SettlementCounter++;
        SettlementList.Add(s);

        return s;
    }
    
    public static void ClearSettlements()
    {
        SettlementCounter = 0;
        _settlements = null;
    }
}
