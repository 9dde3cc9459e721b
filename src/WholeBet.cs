using System;
using System.Collections.Generic;

/// <summary>
/// The chips on one slot, in the order they were placed.
/// </summary>
[Serializable]
public class WholeBet
{
    public List<int> slot_bet = new List<int>();
}
