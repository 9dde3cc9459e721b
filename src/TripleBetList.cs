using System;
using System.Collections.Generic;

/// <summary>
/// The stakes of one bet as the server takes them: 10 singles, 100 doubles and 100 for each triple panel.
/// </summary>
[Serializable]
public class TripleBetList
{
    public List<int> singleBet;
    public List<int> doubleBet;
    public List<int> bet0;
    public List<int> bet1;
    public List<int> bet2;
    public List<int> bet3;
    public List<int> bet4;
    public List<int> bet5;
    public List<int> bet6;
    public List<int> bet7;
    public List<int> bet8;
    public List<int> bet9;
}
