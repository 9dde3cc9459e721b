using UnityEngine;

/// <summary>
/// One game's settings asset: what it sends the server with each bet, its balance and its clips.
/// </summary>
public class GameSettings : ScriptableObject
{
    [Header("Game")]
    public int game_id;
    public Game_Types game_type;
    public int game_play;
    public float balance;
    public int auto_claim; // 2 on, 1 off
    public bool print_stat;
    public string server_url;

    [Header("Clips")]
    public AudioClip placeyourbet;
    public AudioClip nomorebets;
    public AudioClip countdown;
    public AudioClip lastchance;
    public AudioClip slot_click;
    public AudioClip chip_click;
    public AudioClip bet_click;
    public AudioClip clear_click;
    public AudioClip doouble_click;
    public AudioClip spin_sound;
    public AudioClip win_sound;
}
