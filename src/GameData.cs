/*
 * Holds the server replies that the game reads later, in one static instance. Each nested class
 * matches the JSON of one reply, and the callback that parses a reply stores it in startGame,
 * drawGame, placeBet or updatebalance. Info replies are parsed and shown where they arrive and are
 * not kept here. Balance is also filled by hand when an info reply carries credit.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game server's last replies, kept for the game to read.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// Scene replaces this with a new instance when it is built, so each Scene starts with every
    /// reply null.
    /// </summary>
    public static GameData instance = new GameData();

    public StartGame startGame;
    public DrawGame drawGame;
    public PlaceBet placeBet;
    public Balance updatebalance;

    [Serializable]
    public class StartGame
    {
        public string usercredit;
        public int tripple_gameplay;
        public int tripple_gametime;
        public string tripple_win_position;
        public List<int> tripple_doublebonus;
        public List<string> tripple_history_draw_time;
        public List<int> tripple_history_tripples;
        public List<int> tripple_history_doubles;
        public List<int> tripple_history_singles;
    }

    [Serializable]
    public class DrawGame
    {
        public string tripple_winnumber;
        public int tripple_doublebonus;
        public int tripple_winamount;
        public string usercredit;
        public int gameplay;
        public List<string> tripple_history_draw_time;
        public List<int> tripple_history_tripples;
        public List<int> tripple_history_doubles;
        public List<int> tripple_history_singles;
    }

    [Serializable]
    public class PlaceBet
    {
        public bool status;
        public string message;
        public string credit;
        public string unique_id;
        public string tripple_drawtime;
        public string tripple_bettime;
        public string tripple_totalbet;
    }

    [Serializable]
    public class Balance
    {
        public string credit;
    }

    [Serializable]
    public class Info
    {
        public bool status;
        public string message;
        public string credit;
        public List<string> rows;
    }
}
