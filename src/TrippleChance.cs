/*
 * Runs one table of a timed draw game: pending bets sit in twelve integer lists (singles, doubles
 * and one list per triple panel 0 to 9), and the player can add to them, undo them, double, clear,
 * randomize or repeat them before they are sent. Bet changes are followed by GetBalance, which
 * recomputes totalbet from all twelve lists and derives temp_balance as current_balance minus that
 * total; DisplayBet, DisplayBalance and OnUIPlayWin then redraw the slots, balance and stake. A
 * countdown lowered in FixedUpdate drives each round through TimeController: a last-chance prompt,
 * a lockout that clears unsent bets, the DrawBet call, and finally the BeginAnimation coroutine.
 * BeginAnimation shows the result and calls ResetForNextDraw, which reloads the balance and
 * history from GameData.instance and rearms the once-per-round flags. Bet_BTN sends the lists
 * through the inherited PlaceBet and snapshots them for Repeat_BTN, while BetSettle and FalseBet
 * reload the balance from the placeBet data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Linq;

/// <summary>
/// Derives from GamePlayManager, whose members (current_balance, selected_coin, total_bet,
/// block_panel, notification_txt, timer_txt, balance_txt, TriggerAudio, PlaceBet, DrawBet,
/// DisplayBalance and others) this class reads and calls without declaring them.
/// </summary>
public class TrippleChance : GamePlayManager
{
    /// <summary>
    /// Degrees per second that RotateChip turns the chosen chip; Transform.Rotate takes degrees,
    /// and the value is scaled by Time.deltaTime so the spin rate does not depend on the tick rate.
    /// </summary>
    private float rotate_speed = 160f;
    /// <summary>
    /// Coin value whose chip spins; it starts at 5 to match the default selected_coin set in Start,
    /// so chips[1] spins from the first tick until OnCoinClick changes it.
    /// </summary>
    private int anim_chip = 5;

    /// <summary>
    /// Label that OnUIPlayWin fills with the current stake, or empties when nothing is staked.
    /// </summary>
    public TextMeshProUGUI play;

    /// <summary>
    /// Settings asset passed to the inherited calls (GameSettup, PlaceBet, DrawBet, TimerUpdate,
    /// GameHistory and the rest); this class writes balance, game_play, auto_claim and print_stat
    /// into it and reads its audio clips and game_type.
    /// </summary>
    public GameSettings tripple_SO;
    /// <summary>
    /// Balance left after subtracting every pending bet. GetBalance recomputes it as
    /// current_balance minus totalbet, so a direct change to this field lasts only until the next
    /// recompute.
    /// </summary>
    public float temp_balance;
    /// <summary>
    /// Which triple panel, 0 to 9, the triple actions and DisplayBet(int) work on; the shared
    /// t_buttons show this panel's bets.
    /// </summary>
    public int current_tpanel;
    /// <summary>
    /// Sum of all twelve bet lists as of the last GetBalance call; OnUIPlayWin, Double_BTN and
    /// Bet_BTN read it, so it is only current after a recompute.
    /// </summary>
    public int totalbet;
    /// <summary>
    /// Stake of the last bet sent by Bet_BTN; Repeat_BTN restores the snapshot only when at least
    /// this much is available.
    /// </summary>
    private int repeat_balance;

    public Toggle autoclaim_toggle;
    public GameObject mask;
    public GameObject win_panel;
    public GameObject win_highlight;
    public GameObject bonus_anim;
    public GameObject wheel_center;
    public GameObject win_light;
    public GameObject info_panel;
    /// <summary>
    /// Wheel animators; SetWheel and BeginAnimation play on each one a state named after one
    /// character of the result string.
    /// </summary>
    public Animator _single, _double, _triple;

    /// <summary>
    /// Countdown for the round, lowered in FixedUpdate. Start seeds it from the start data, and
    /// TimeController sets it back to 120 once it passes below zero.
    /// </summary>
    [Header("Local UI Variables")]
    public float game_timer = 100;

    /// <summary>
    /// One-shot latches so each phase action in TimeController fires once per round even though its
    /// branch runs on every tick; only ResetForNextDraw clears them.
    /// </summary>
    [Space(10f)]
    [Header("Booleans")]
    private bool drawbet_called = false;
    private bool nomorebet_called = false;
    private bool lastchance_called = false;

    #region Audio and Print

    /// <summary>
    /// Cached by SetSound from the first Audio_Animation found in the scene and passed to every
    /// TriggerAudio call.
    /// </summary>
    AudioSource speaker;
    public GameObject sound_icon;

    #endregion

    #region Slots and Panels

    /// <summary>
    /// Per-slot chip histories: each WholeBet's slot_bet holds the separate amounts added to that
    /// slot in order, so OnRightClick can pop the most recent one. Indexes match the bet lists
    /// below, and Awake fills every entry.
    /// </summary>
    public WholeBet[] single_bet_list = new WholeBet[10];
    public WholeBet[] double_bet_list = new WholeBet[100];
    /// <summary>
    /// One history array per triple panel; the digit in the name is the panel index that
    /// current_tpanel selects.
    /// </summary>
    public WholeBet[] triple0_bet_list = new WholeBet[100];
    public WholeBet[] triple1_bet_list = new WholeBet[100];
    public WholeBet[] triple2_bet_list = new WholeBet[100];
    public WholeBet[] triple3_bet_list = new WholeBet[100];
    public WholeBet[] triple4_bet_list = new WholeBet[100];
    public WholeBet[] triple5_bet_list = new WholeBet[100];
    public WholeBet[] triple6_bet_list = new WholeBet[100];
    public WholeBet[] triple7_bet_list = new WholeBet[100];
    public WholeBet[] triple8_bet_list = new WholeBet[100];
    public WholeBet[] triple9_bet_list = new WholeBet[100];

    [Header("Bets Array")]
    public List<int> bet_single = new List<int>();
    public List<int> bet_double = new List<int>();
    /// <summary>
    /// One list per triple panel, chosen by current_tpanel, with slots 0 to 99 inside the panel.
    /// </summary>
    public List<int> bet_0 = new List<int>();
    public List<int> bet_1 = new List<int>();
    public List<int> bet_2 = new List<int>();
    public List<int> bet_3 = new List<int>();
    public List<int> bet_4 = new List<int>();
    public List<int> bet_5 = new List<int>();
    public List<int> bet_6 = new List<int>();
    public List<int> bet_7 = new List<int>();
    public List<int> bet_8 = new List<int>();
    public List<int> bet_9 = new List<int>();

    [Header("Objects Array")]
    public GameObject[] chips = new GameObject[8];
    /// <summary>
    /// One GameObject per triple panel; TriplePanelSelection moves the chosen one to the front of
    /// its siblings.
    /// </summary>
    public GameObject[] t_panels = new GameObject[10];
    /// <summary>
    /// One set of 100 buttons reused by every triple panel: TriplePanelSelection relabels them and
    /// DisplayBet(int) refills their chip overlays from the selected panel's list.
    /// </summary>
    public GameObject[] t_buttons = new GameObject[100];
    public GameObject[] d_buttons = new GameObject[100];
    public GameObject[] s_buttons = new GameObject[10];
    /// <summary>
    /// Six rows of past results, filled row by row by SetHistory.
    /// </summary>
    public TextMeshProUGUI[] time_history = new TextMeshProUGUI[6];
    public TextMeshProUGUI[] triple_history = new TextMeshProUGUI[6];
    public TextMeshProUGUI[] double_history = new TextMeshProUGUI[6];
    public TextMeshProUGUI[] single_history = new TextMeshProUGUI[6];
    public Animation[] singles = new Animation[10];
    public Animation[] doubles = new Animation[10];
    public Animation[] triples = new Animation[10];

    /// <summary>
    /// Snapshot of the bet lists taken by SaveBet after a bet is sent and copied back by
    /// Repeat_BTN; each list must be at least as long as its bet list.
    /// </summary>
    public List<int> rpt_single = new List<int>();
    public List<int> rpt_double = new List<int>();
    public List<int> rpt_0 = new List<int>();
    public List<int> rpt_1 = new List<int>();
    public List<int> rpt_2 = new List<int>();
    public List<int> rpt_3 = new List<int>();
    public List<int> rpt_4 = new List<int>();
    public List<int> rpt_5 = new List<int>();
    public List<int> rpt_6 = new List<int>();
    public List<int> rpt_7 = new List<int>();
    public List<int> rpt_8 = new List<int>();
    public List<int> rpt_9 = new List<int>();

    #endregion

    #region UI Mechanics

    /// <summary>
    /// Fills the six history rows from parallel lists, row i from element i of each list; every
    /// list needs at least six entries or the List indexer throws. Numbers are shown through
    /// ToString, times as given.
    /// </summary>
    public virtual void SetHistory(List<string> time, List<int> t_history, List<int> d_history, List<int> s_history)
    {
        for (int i = 0; i < 6; i++)
        {
            time_history[i].text = time[i];
            triple_history[i].text = t_history[i].ToString();
            double_history[i].text = d_history[i].ToString();
            single_history[i].text = s_history[i].ToString();
        }
    }

    /// <summary>
    /// Shows a result without spinning: each animator jumps to normalized time 1, the end of the
    /// state named by one character. For "472" the triple wheel takes state "4", the double "7" and
    /// the single "2"; the string needs at least three characters.
    /// </summary>
    public virtual void SetWheel(string win)
    {
        _single.Play(win[2].ToString(), 0, 1);
        _double.Play(win[1].ToString(), 0, 1);
        _triple.Play(win[0].ToString(), 0, 1);
    }

    /// <summary>
    /// Reads the mute state of the game's AudioSource and gives the sound icon the matching
    /// inherited sprite. It also caches that source in speaker, which every later TriggerAudio call
    /// uses.
    /// </summary>
    public void SetSound()
    {
        speaker = FindObjectOfType<Audio_Animation>().gameSound;
        if (speaker.mute)
        {
            sound_icon.GetComponent<Image>().sprite = mute;
        }
        else
        {
            sound_icon.GetComponent<Image>().sprite = unmute;
        }
    }

    #endregion

    /// <summary>
    /// Runs before Start, so speaker is cached before Start's audio calls, and every slot gets a
    /// fresh WholeBet so its slot_bet history exists before any click adds to it.
    /// </summary>
    void Awake()
    {
        SetSound();

        for (int i = 0; i < single_bet_list.Length; i++)
        {
            single_bet_list[i] = new WholeBet();
        }

        // Fixed count of 100 because the double array and all ten triple arrays are created with
        // 100 entries.
        for (int i = 0; i < 100; i++)
        {
            double_bet_list[i] = new WholeBet();
            triple0_bet_list[i] = new WholeBet();
            triple1_bet_list[i] = new WholeBet();
            triple2_bet_list[i] = new WholeBet();
            triple3_bet_list[i] = new WholeBet();
            triple4_bet_list[i] = new WholeBet();
            triple5_bet_list[i] = new WholeBet();
            triple6_bet_list[i] = new WholeBet();
            triple7_bet_list[i] = new WholeBet();
            triple8_bet_list[i] = new WholeBet();
            triple9_bet_list[i] = new WholeBet();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the device screen from dimming during the countdown.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        info_panel.SetActive(false);
        win_light.SetActive(false);
        win_highlight.SetActive(true);

        bonus_anim.SetActive(false);
        // Shows the first double-bonus multiplier from the start data with an X suffix, so a value
        // of 3 reads "3X".
        wheel_center.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.startGame.tripple_doublebonus[0].ToString() + "X";
        wheel_center.SetActive(true);

        // Offsets the 120 countdown by the start data's tripple_gametime; with a value of 30 the
        // timer starts at 90, below 100 and so below the Last Chance threshold only once it drops
        // under 20.
        game_timer = 120 - GameData.instance.startGame.tripple_gametime;
        // The credit arrives as text; float.Parse throws on text it cannot read as a number.
        current_balance = float.Parse(GameData.instance.startGame.usercredit);
        temp_balance = current_balance;

        selected_coin = 5; //Default Coin Selection

        tripple_SO.auto_claim = 2; // keep in 2 while working
        tripple_SO.game_play = GameData.instance.startGame.tripple_gameplay;

        // Panel 0 is selected and labelled first, so the shared triple buttons start out showing
        // panel 0's numbers and bets.
        TriplePanelSelection(0);
        GameSettup(tripple_SO);

        SetHistory(GameData.instance.startGame.tripple_history_draw_time, GameData.instance.startGame.tripple_history_tripples,
            GameData.instance.startGame.tripple_history_doubles, GameData.instance.startGame.tripple_history_singles);

        // Rests the wheels on the last result from the start data, using end frames so nothing
        // spins at load.
        SetWheel(GameData.instance.startGame.tripple_win_position);

        OnUIPlayWin();

        // if game is not starting now then not play audio
        if (game_timer > 20)
        {
            TriggerAudio(speaker, tripple_SO.placeyourbet);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Inside FixedUpdate Time.deltaTime returns the fixed timestep, so game_timer falls by one per
    /// second of game time whatever the frame rate; the chip spin uses the same step.
    /// </summary>
    void FixedUpdate()
    {
        game_timer -= 1f * Time.deltaTime;
        // The int cast truncates toward zero: a timer of -0.4 becomes 0, so the restart branch
        // runs only once game_timer reaches -1.
        TimeController((int)game_timer);
        RotateChip(anim_chip);
    }

    #region Game Settup

    /// <summary>
    /// Maps the whole-number countdown to round phases; the branches are tested from the lowest
    /// threshold up, so one branch runs per tick. Below 0 restarts the timer at 120 and starts
    /// BeginAnimation with the draw's winning number; 0 to 4 calls DrawBet once; 5 to 9 announces
    /// no more bets once and raises the block panel on each tick; 10 to 19 gives the last-chance
    /// prompt once.
    /// </summary>
    public void TimeController(int time)
    {
        if (time < 0)
        {
            // Reset before the coroutine starts, so the next tick is far above every threshold and
            // BeginAnimation is not started a second time.
            game_timer = 120;
            StartCoroutine(BeginAnimation(GameData.instance.drawGame.tripple_winnumber));
        }
        else if (time < 5) //For DrawBet Socket Call
        {
            if (drawbet_called == false)
            {
                // Latched because this branch is reached on every tick for five seconds.
                DrawBet(tripple_SO);
                drawbet_called = true;
            }
        }
        else if (time < 10) //For Block Panel
        {
            if (nomorebet_called == false)
            {
                StartCoroutine(PullText("No More Bets", notification_txt));
                TriggerAudio(speaker, tripple_SO.nomorebets);
                Debug.Log("done");
                // Clear_BTN zeroes every unsent bet and its chip history at lockout; the
                // DisplayBet calls after it draw the emptied slots on all three boards.
                Clear_BTN();
                TriggerAudio(speaker, tripple_SO.countdown);
                DisplayBet(bet_single, s_buttons);
                DisplayBet(bet_double, d_buttons);
                DisplayBet(current_tpanel);
                nomorebet_called = true;
                info_panel.SetActive(false);
            }

            // Runs on every tick in this range, outside the latch; ResetForNextDraw, BetSettle and
            // FalseBet are the calls here that hide the panel again.
            block_panel.SetActive(true);
        }
        else if (time < 20)
        {
            if (lastchance_called == false)
            {
                StartCoroutine(PullText("Last Chance", notification_txt));
                TriggerAudio(speaker, tripple_SO.lastchance);
                lastchance_called = true;
            }
        }

        // Shows the truncated value, including the single -1 tick that triggers the restart.
        timer_txt.text = time.ToString();
    }

    /// <summary>
    /// Reloads the balance from GameData's updatebalance credit, copies it into the settings asset,
    /// drops every pending bet and redraws the stake and balance.
    /// </summary>
    public void UpdateBalance()
    {
        current_balance = float.Parse(GameData.instance.updatebalance.credit);
        temp_balance = current_balance;
        tripple_SO.balance = temp_balance;

        Clear_BTN();
        OnUIPlayWin();
        DisplayBalance(balance_txt, temp_balance);
    }

    /// <summary>
    /// Returns current_balance minus every pending bet and, as a side effect, stores the bet total
    /// in totalbet. A balance of 500 with 10 on a single, 20 on a double and 5 on panel 3 gives
    /// totalbet 35 and returns 465. temp_balance is not read, so callers that assign the result
    /// replace any earlier change to it.
    /// </summary>
    public float GetBalance()
    {
        totalbet = 0;

        int singlebet = bet_single.Sum();
        int doublebet = bet_double.Sum();

        int bet0 = bet_0.Sum();
        int bet1 = bet_1.Sum();
        int bet2 = bet_2.Sum();
        int bet3 = bet_3.Sum();
        int bet4 = bet_4.Sum();
        int bet5 = bet_5.Sum();
        int bet6 = bet_6.Sum();
        int bet7 = bet_7.Sum();
        int bet8 = bet_8.Sum();
        int bet9 = bet_9.Sum();

        totalbet = bet0 + bet1 + bet2 + bet3 + bet4 + bet5 + bet6 + bet7 + bet8 + bet9 + singlebet + doublebet;
        return current_balance - totalbet;
    }

    #endregion

    #region Tripple Button Settings

    /// <summary>
    /// Switches the triple panel: the mask and then the chosen panel move to the end of their
    /// sibling order, so the panel draws above the mask and the mask above the other panels. Each
    /// shared button is labelled with the panel index followed by its GameObject name, so on panel
    /// 4 a button named 27 reads 427, on its own text and on the text two children down.
    /// </summary>
    public void TriplePanelSelection(int index)
    {
        current_tpanel = index;
        mask.transform.SetAsLastSibling();
        t_panels[index].transform.SetAsLastSibling();

        for (int i = 0; i < t_buttons.Length; i++)
        {
            string val = t_buttons[i].name;
            string key = index.ToString();

            t_buttons[i].GetComponent<TextMeshProUGUI>().text = key + val;
            t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = key + val;
        }

        // The buttons are shared by all panels, so their chip overlays are refilled from the newly
        // selected panel's list.
        DisplayBet(current_tpanel);
    }

    #endregion

    #region Button Mechanics

    /// <summary>
    /// Adds one selected coin to a single slot when the coin fits in temp_balance, logs the amount
    /// in that slot's chip history for undo, then recomputes and shows the balance through
    /// OnSlotClick.
    /// </summary>
    public void OnSingleClick(int button)
    {
        if (selected_coin <= temp_balance)
        {
            bet_single[button] += selected_coin;
            single_bet_list[button].slot_bet.Add(selected_coin);
            OnSlotClick();
            DisplayBet(bet_single, s_buttons);
        }
    }

    /// <summary>
    /// Same steps as OnSingleClick for a double slot, using bet_double and double_bet_list.
    /// </summary>
    public void OnDoubleClick(int button)
    {
        if (selected_coin <= temp_balance)
        {
            bet_double[button] += selected_coin;
            double_bet_list[button].slot_bet.Add(selected_coin);
            OnSlotClick();
            DisplayBet(bet_double, d_buttons);
        }
    }

    /// <summary>
    /// Adds the selected coin to slot button on the current triple panel and records it in that
    /// panel's chip history; a current_tpanel outside 0 to 9 only logs a message.
    /// </summary>
    public void OnTripleClick(int button)
    {
        // Check if balance and bet reach equal
        if (selected_coin <= temp_balance)
        {
            switch (current_tpanel)
            {
                case 0:
                    bet_0[button] += selected_coin;
                    triple0_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 1:
                    bet_1[button] += selected_coin;
                    triple1_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 2:
                    bet_2[button] += selected_coin;
                    triple2_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 3:
                    bet_3[button] += selected_coin;
                    triple3_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 4:
                    bet_4[button] += selected_coin;
                    triple4_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 5:
                    bet_5[button] += selected_coin;
                    triple5_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 6:
                    bet_6[button] += selected_coin;
                    triple6_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 7:
                    bet_7[button] += selected_coin;
                    triple7_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 8:
                    bet_8[button] += selected_coin;
                    triple8_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                case 9:
                    bet_9[button] += selected_coin;
                    triple9_bet_list[button].slot_bet.Add(selected_coin);
                    break;
                default:
                    Debug.Log("Unknown Error");
                    break;
            }
        }

        OnSlotClick();
        DisplayBet(current_tpanel);
    }

    /// <summary>
    /// Undoes the most recent chip on one slot: tripleslot 1 is a single, 2 a double and 3 a triple
    /// slot on the current panel. The last history entry is removed and subtracted from the bet, so
    /// history [5, 10] with bet 15 becomes [5] with bet 5; an empty history leaves the bet
    /// unchanged. Other tripleslot values change nothing but still redraw.
    /// </summary>
    public void OnRightClick(int slotnum, int tripleslot)
    {
        // BET REMOVAL FOR SINGLE
        if (tripleslot == 1)
        {
            if (single_bet_list[slotnum].slot_bet.Count > 0)
            {
                int slot_index = single_bet_list[slotnum].slot_bet.Count - 1;
                int index_amt = single_bet_list[slotnum].slot_bet[slot_index];

                // This addition is replaced by the GetBalance call at the end, which derives
                // temp_balance from the lists after the bet is reduced.
                temp_balance += index_amt;
                bet_single[slotnum] -= index_amt;
                single_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
            }
        }

        // BET REMOVAL FOR DOUBLE
        else if (tripleslot == 2)
        {
            if (double_bet_list[slotnum].slot_bet.Count > 0)
            {
                int slot_index = double_bet_list[slotnum].slot_bet.Count - 1;
                int index_amt = double_bet_list[slotnum].slot_bet[slot_index];

                temp_balance += index_amt;
                bet_double[slotnum] -= index_amt;
                double_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
            }
        }

        // BET REMOVAL FOR TRIPLE
        else if (tripleslot == 3)
        {
            switch (current_tpanel)
            {
                case 0:
                    if (triple0_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple0_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple0_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_0[slotnum] -= index_amt;
                        triple0_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 1:
                    if (triple1_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple1_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple1_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_1[slotnum] -= index_amt;
                        triple1_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 2:
                    if (triple2_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple2_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple2_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_2[slotnum] -= index_amt;
                        triple2_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 3:
                    if (triple3_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple3_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple3_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_3[slotnum] -= index_amt;
                        triple3_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 4:
                    if (triple4_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple4_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple4_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_4[slotnum] -= index_amt;
                        triple4_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 5:
                    if (triple5_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple5_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple5_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_5[slotnum] -= index_amt;
                        triple5_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 6:
                    if (triple6_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple6_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple6_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_6[slotnum] -= index_amt;
                        triple6_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 7:
                    if (triple7_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple7_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple7_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_7[slotnum] -= index_amt;
                        triple7_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 8:
                    if (triple8_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple8_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple8_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_8[slotnum] -= index_amt;
                        triple8_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                case 9:
                    if (triple9_bet_list[slotnum].slot_bet.Count > 0)
                    {
                        int slot_index = triple9_bet_list[slotnum].slot_bet.Count - 1;
                        int index_amt = triple9_bet_list[slotnum].slot_bet[slot_index];

                        temp_balance += index_amt;
                        bet_9[slotnum] -= index_amt;
                        triple9_bet_list[slotnum].slot_bet.RemoveAt(slot_index);
                    }
                    break;
                default:
                    break;
            }
        }

        TriggerAudio(speaker, tripple_SO.slot_click);
        DisplayBet(bet_single, s_buttons);
        DisplayBet(bet_double, d_buttons);
        DisplayBet(current_tpanel);
        // Recomputes totalbet as well, so OnUIPlayWin just below shows the reduced stake.
        temp_balance = GetBalance();
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
        TriggerAudio(speaker, tripple_SO.slot_click);
    }

    #endregion

    #region Chip and Bet Mechanics

    /// <summary>
    /// Chooses the coin for later bets and which chip spins; every chip is set back to no rotation,
    /// so the chip that was spinning stops upright.
    /// </summary>
    public void OnCoinClick(int coinValue)
    {
        selected_coin = coinValue;
        anim_chip = coinValue;
        TriggerAudio(speaker, tripple_SO.chip_click);
        for (int i = 0; i < chips.Length; i++) { chips[i].transform.rotation = Quaternion.identity; }
    }

    /// <summary>
    /// Turns one chip a step per call, chosen by coin value; a value with no case, such as 25,
    /// spins nothing.
    /// </summary>
    public void RotateChip(int anim_chip)
    {
        switch (anim_chip)
        {
            case 2:
                chips[0].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 5:
                chips[1].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 10:
                chips[2].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 20:
                chips[3].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 50:
                chips[4].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 100:
                chips[5].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 500:
                chips[6].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 1000:
                chips[7].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Shared tail after bets are added: plays the click, recomputes totalbet and temp_balance, and
    /// shows the balance and the stake.
    /// </summary>
    public void OnSlotClick()
    {
        TriggerAudio(speaker, tripple_SO.slot_click);
        temp_balance = GetBalance();
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
    }

    /// <summary>
    /// Clears every pending bet, then places selected_coin on count distinct random double slots.
    /// The pool starts as 0 to 99; Random.Range with int bounds excludes the upper one, so each
    /// pick indexes 0 to size-1, and removing the pick while shrinking size keeps pool and bound
    /// equal. With count 3 and coin 10, 30 must fit in the cleared balance, and three different
    /// slots get 10 each.
    /// </summary>
    public void OnRandomClickDouble(int count)
    {
        int size = 100;
        List<int> slot = new List<int>();
        for (int i = 0; i < size; i++) { slot.Add(i); }

        Clear_BTN();

        // Tested after Clear_BTN, so the whole balance is available; each chosen slot is assigned
        // the coin rather than added to.
        if (selected_coin * count <= temp_balance)
        {
            while (count > 0) //3 for random 3
            {
                int random = slot[UnityEngine.Random.Range(0, size)];
                slot.Remove(random);
                bet_double[random] = selected_coin;
                count--;
                size--;
            }
            Debug.Log(ListToJson(slot));
        }

        // Runs even when the check fails, so the cleared board and restored balance are shown
        // either way.
        temp_balance = GetBalance();
        DisplayBet(bet_double, d_buttons);
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
    }

    /// <summary>
    /// Same pool logic as OnRandomClickDouble, writing into the current triple panel's list. Here
    /// the redraw runs only when picks were made; otherwise the board shown is the one Clear_BTN
    /// already redrew.
    /// </summary>
    public void OnRandomClickTripple(int count)
    {
        int size = 100;
        List<int> slot = new List<int>();
        for (int i = 0; i < size; i++) { slot.Add(i); }

        Clear_BTN();

        if (selected_coin * count <= temp_balance)
        {
            while (count > 0) //3 for random 3
            {
                int random = slot[UnityEngine.Random.Range(0, size)];
                slot.Remove(random);

                switch (current_tpanel)
                {
                    case 0:
                        bet_0[random] = selected_coin;
                        break;
                    case 1:
                        bet_1[random] = selected_coin;
                        break;
                    case 2:
                        bet_2[random] = selected_coin;
                        break;
                    case 3:
                        bet_3[random] = selected_coin;
                        break;
                    case 4:
                        bet_4[random] = selected_coin;
                        break;
                    case 5:
                        bet_5[random] = selected_coin;
                        break;
                    case 6:
                        bet_6[random] = selected_coin;
                        break;
                    case 7:
                        bet_7[random] = selected_coin;
                        break;
                    case 8:
                        bet_8[random] = selected_coin;
                        break;
                    case 9:
                        bet_9[random] = selected_coin;
                        break;
                }

                count--;
                size--;
            }

            temp_balance = GetBalance();
            DisplayBet(current_tpanel);
            DisplayBalance(balance_txt, temp_balance);
            OnUIPlayWin();
            Debug.Log(ListToJson(slot));
        }
    }

    /// <summary>
    /// Adds the coin to ten consecutive double slots starting at rownumber, so 30 covers slots 30
    /// to 39; all ten coins must fit in temp_balance. rownumber has to be 0 to 90 to stay within
    /// 100 slots.
    /// </summary>
    public void DoubleRowSelection(int rownumber)
    {
        if (selected_coin * 10 <= temp_balance)
        {
            Debug.Log("Double Row Clicked");
            for (int i = rownumber; i < rownumber + 10; i++)
            {
                bet_double[i] += selected_coin;
            }

            OnSlotClick();
            DisplayBet(bet_double, d_buttons);
        }
    }

    /// <summary>
    /// Adds the coin to ten slots spaced 10 apart starting at columnnumber, so 7 covers 7, 17, and
    /// so on up to 97; columnnumber has to be 0 to 9.
    /// </summary>
    public void DoubleColumnSelection(int columnnumber)
    {
        if (selected_coin * 10 <= temp_balance)
        {
            for (int i = 0; i < 10; i++)
            {
                bet_double[columnnumber] += selected_coin;
                columnnumber += 10;
            }

            OnSlotClick();
            DisplayBet(bet_double, d_buttons);
        }
    }

    /// <summary>
    /// Row bet on the current triple panel, with the same ten-coin balance check and rownumber
    /// range as DoubleRowSelection.
    /// </summary>
    public void TrippleRowSelection(int rownumber)
    {
        if (selected_coin * 10 <= temp_balance)
        {
            switch (current_tpanel)
            {
                case 0:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_0[i] += selected_coin;
                    }
                    break;
                case 1:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_1[i] += selected_coin;
                    }
                    break;
                case 2:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_2[i] += selected_coin;
                    }
                    break;
                case 3:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_3[i] += selected_coin;
                    }
                    break;
                case 4:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_4[i] += selected_coin;
                    }
                    break;
                case 5:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_5[i] += selected_coin;
                    }
                    break;
                case 6:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_6[i] += selected_coin;
                    }
                    break;
                case 7:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_7[i] += selected_coin;
                    }
                    break;
                case 8:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_8[i] += selected_coin;
                    }
                    break;
                case 9:
                    for (int i = rownumber; i < rownumber + 10; i++)
                    {
                        bet_9[i] += selected_coin;
                    }
                    break;
            }

            OnSlotClick();
            DisplayBet(current_tpanel);
        }
    }

    /// <summary>
    /// Column bet on the current triple panel; count walks ten steps of 10 from columnnumber, so 4
    /// covers 4, 14, and so on up to 94.
    /// </summary>
    public void TrippleColumnSelection(int columnnumber)
    {
        int count = 0;
        if (selected_coin * 10 <= temp_balance)
        {
            switch (current_tpanel)
            {
                case 0:
                    while (count < 10)
                    {
                        bet_0[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 1:
                    while (count < 10)
                    {
                        bet_1[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 2:
                    while (count < 10)
                    {
                        bet_2[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 3:
                    while (count < 10)
                    {
                        bet_3[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 4:
                    while (count < 10)
                    {
                        bet_4[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 5:
                    while (count < 10)
                    {
                        bet_5[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 6:
                    while (count < 10)
                    {
                        bet_6[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 7:
                    while (count < 10)
                    {
                        bet_7[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 8:
                    while (count < 10)
                    {
                        bet_8[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
                case 9:
                    while (count < 10)
                    {
                        bet_9[columnnumber] += selected_coin;
                        columnnumber += 10;
                        count++;
                    }
                    break;
            }

            OnSlotClick();
            DisplayBet(current_tpanel);
        }
    }

    #endregion

    #region In-Game Control Mechanics

    /// <summary>
    /// Shows totalbet as of the last GetBalance, or a blank label at zero, so callers run
    /// GetBalance first.
    /// </summary>
    public void OnUIPlayWin()
    {
        if (totalbet > 0)
        {
            play.text = totalbet.ToString();
        }
        else
        {
            play.text = "";
        }
    }

    /// <summary>
    /// Sends the pending bets. GetBalance refreshes totalbet, which is copied into the inherited
    /// total_bet, and the TripleBetList holds references to the live lists rather than copies. A
    /// bet goes out only when something is staked and game_type is Outright; otherwise the
    /// empty-bet notice shows. After sending, the lists are snapshotted for Repeat_BTN and
    /// repeat_balance keeps the stake.
    /// </summary>
    public void Bet_BTN()
    {
        temp_balance = GetBalance();
        total_bet = totalbet;

        Debug.Log(temp_balance.ToString() + " - " + total_bet.ToString());

        var betlist = new TripleBetList()
        {
            singleBet = this.bet_single,
            doubleBet = this.bet_double,
            bet0 = this.bet_0,
            bet1 = this.bet_1,
            bet2 = this.bet_2,
            bet3 = this.bet_3,
            bet4 = this.bet_4,
            bet5 = this.bet_5,
            bet6 = this.bet_6,
            bet7 = this.bet_7,
            bet8 = this.bet_8,
            bet9 = this.bet_9
        };

        Debug.Log(bet_0.Sum());

        if (totalbet > 0 && tripple_SO.game_type == Game_Types.Outright)
        {
            // The balance after bets is passed as text alongside the lists.
            PlaceBet(tripple_SO, temp_balance.ToString(), betlist);
            SaveBet();
            repeat_balance = totalbet;
        }
        else
        {
            StartCoroutine(PullText("Empty Bet!!", notification_txt));
        }

        TriggerAudio(speaker, tripple_SO.bet_click);
    }

    /// <summary>
    /// Zeroes every bet list and chip history, then redraws all three boards and the balance. Loop
    /// bounds come from the list counts, which must not exceed the lengths of the WholeBet arrays
    /// they index; one loop clears all ten triple panels using bet_0's count.
    /// </summary>
    public void Clear_BTN()
    {
        for (int i = 0; i < bet_single.Count; i++)
        {
            bet_single[i] = 0;
            single_bet_list[i].slot_bet.Clear();
        }

        for (int i = 0; i < bet_double.Count; i++)
        {
            bet_double[i] = 0;
            double_bet_list[i].slot_bet.Clear();
        }

        for (int i = 0; i < bet_0.Count; i++)
        {
            bet_0[i] = 0; bet_1[i] = 0; bet_2[i] = 0; bet_3[i] = 0; bet_4[i] = 0;
            bet_5[i] = 0; bet_6[i] = 0; bet_7[i] = 0; bet_8[i] = 0; bet_9[i] = 0;

            triple0_bet_list[i].slot_bet.Clear();
            triple1_bet_list[i].slot_bet.Clear();
            triple2_bet_list[i].slot_bet.Clear();
            triple3_bet_list[i].slot_bet.Clear();
            triple4_bet_list[i].slot_bet.Clear();
            triple5_bet_list[i].slot_bet.Clear();
            triple6_bet_list[i].slot_bet.Clear();
            triple7_bet_list[i].slot_bet.Clear();
            triple8_bet_list[i].slot_bet.Clear();
            triple9_bet_list[i].slot_bet.Clear();
        }

        temp_balance = GetBalance();
        OnUIPlayWin();
        DisplayBet(bet_single, s_buttons);
        DisplayBet(bet_double, d_buttons);
        DisplayBet(current_tpanel);
        DisplayBalance(balance_txt, temp_balance);

        TriggerAudio(speaker, tripple_SO.clear_click);
    }

    /// <summary>
    /// Doubles every pending bet, allowed only while totalbet is below temp_balance, meaning the
    /// extra stake fits. Each slot with history gets its history's sum appended, so history and bet
    /// stay equal: [5, 10] at 15 becomes [5, 10, 15] at 30, and one undo then removes the 15. A
    /// balance of 100 with 30 staked gives temp 70; 30 &lt; 70, so after doubling 60 is staked and
    /// 40 remains.
    /// </summary>
    public void Double_BTN()
    {
        if (totalbet < temp_balance)
        {
            for (int i = 0; i < bet_single.Count; i++)
            {
                bet_single[i] *= 2;

                if (single_bet_list[i].slot_bet.Count > 0)
                {
                    single_bet_list[i].slot_bet.Add(single_bet_list[i].slot_bet.Sum());
                }
            }

            for (int i = 0; i < bet_double.Count; i++)
            {
                bet_double[i] *= 2;

                if (double_bet_list[i].slot_bet.Count > 0)
                {
                    double_bet_list[i].slot_bet.Add(double_bet_list[i].slot_bet.Sum());
                }
            }

            for (int i = 0; i < bet_0.Count; i++)
            {
                bet_0[i] *= 2;
                bet_1[i] *= 2;
                bet_2[i] *= 2;
                bet_3[i] *= 2;
                bet_4[i] *= 2;
                bet_5[i] *= 2;
                bet_6[i] *= 2;
                bet_7[i] *= 2;
                bet_8[i] *= 2;
                bet_9[i] *= 2;

                if (triple0_bet_list[i].slot_bet.Count > 0) { triple0_bet_list[i].slot_bet.Add(triple0_bet_list[i].slot_bet.Sum()); }
                if (triple1_bet_list[i].slot_bet.Count > 0) { triple1_bet_list[i].slot_bet.Add(triple1_bet_list[i].slot_bet.Sum()); }
                if (triple2_bet_list[i].slot_bet.Count > 0) { triple2_bet_list[i].slot_bet.Add(triple2_bet_list[i].slot_bet.Sum()); }
                if (triple3_bet_list[i].slot_bet.Count > 0) { triple3_bet_list[i].slot_bet.Add(triple3_bet_list[i].slot_bet.Sum()); }
                if (triple4_bet_list[i].slot_bet.Count > 0) { triple4_bet_list[i].slot_bet.Add(triple4_bet_list[i].slot_bet.Sum()); }
                if (triple5_bet_list[i].slot_bet.Count > 0) { triple5_bet_list[i].slot_bet.Add(triple5_bet_list[i].slot_bet.Sum()); }
                if (triple6_bet_list[i].slot_bet.Count > 0) { triple6_bet_list[i].slot_bet.Add(triple6_bet_list[i].slot_bet.Sum()); }
                if (triple7_bet_list[i].slot_bet.Count > 0) { triple7_bet_list[i].slot_bet.Add(triple7_bet_list[i].slot_bet.Sum()); }
                if (triple8_bet_list[i].slot_bet.Count > 0) { triple8_bet_list[i].slot_bet.Add(triple8_bet_list[i].slot_bet.Sum()); }
                if (triple9_bet_list[i].slot_bet.Count > 0) { triple9_bet_list[i].slot_bet.Add(triple9_bet_list[i].slot_bet.Sum()); }
            }

            temp_balance = GetBalance();
            OnUIPlayWin();
            DisplayBet(bet_single, s_buttons);
            DisplayBet(bet_double, d_buttons);
            DisplayBet(current_tpanel);
            DisplayBalance(balance_txt, temp_balance);
            TriggerAudio(speaker, tripple_SO.doouble_click);
        }
    }

    /// <summary>
    /// Copies the bet amounts into the rpt lists; singles loop to bet_single's count and the rest
    /// to 100.
    /// </summary>
    public void SaveBet()
    {
        for (int i = 0; i < bet_single.Count; i++) { rpt_single[i] = bet_single[i]; }

        for (int i = 0; i < 100; i++)
        {
            rpt_double[i] = bet_double[i];
            rpt_0[i] = bet_0[i];
            rpt_1[i] = bet_1[i];
            rpt_2[i] = bet_2[i];
            rpt_3[i] = bet_3[i];
            rpt_4[i] = bet_4[i];
            rpt_5[i] = bet_5[i];
            rpt_6[i] = bet_6[i];
            rpt_7[i] = bet_7[i];
            rpt_8[i] = bet_8[i];
            rpt_9[i] = bet_9[i];
        }
    }

    /// <summary>
    /// Restores the last sent bet when its stake fits: clears the board, copies the snapshot back,
    /// and gives each non-zero slot a one-entry history holding the whole amount, so one undo
    /// removes all of it. Clear_BTN plays its own sound before the one at the end.
    /// </summary>
    public void Repeat_BTN()
    {
        if (repeat_balance <= temp_balance)
        {
            Clear_BTN();

            for (int i = 0; i < bet_single.Count; i++)
            {
                bet_single[i] = rpt_single[i];

                if (rpt_single[i] != 0)
                {
                    single_bet_list[i].slot_bet.Add(rpt_single[i]);
                }
            }

            for (int i = 0; i < 100; i++)
            {
                bet_double[i] = rpt_double[i];
                bet_0[i] = rpt_0[i];
                bet_1[i] = rpt_1[i];
                bet_2[i] = rpt_2[i];
                bet_3[i] = rpt_3[i];
                bet_4[i] = rpt_4[i];
                bet_5[i] = rpt_5[i];
                bet_6[i] = rpt_6[i];
                bet_7[i] = rpt_7[i];
                bet_8[i] = rpt_8[i];
                bet_9[i] = rpt_9[i];

                if (rpt_double[i] != 0) { double_bet_list[i].slot_bet.Add(rpt_double[i]); }
                if (rpt_0[i] != 0) { triple0_bet_list[i].slot_bet.Add(rpt_0[i]); }
                if (rpt_1[i] != 0) { triple1_bet_list[i].slot_bet.Add(rpt_1[i]); }
                if (rpt_2[i] != 0) { triple2_bet_list[i].slot_bet.Add(rpt_2[i]); }
                if (rpt_3[i] != 0) { triple3_bet_list[i].slot_bet.Add(rpt_3[i]); }
                if (rpt_4[i] != 0) { triple4_bet_list[i].slot_bet.Add(rpt_4[i]); }
                if (rpt_5[i] != 0) { triple5_bet_list[i].slot_bet.Add(rpt_5[i]); }
                if (rpt_6[i] != 0) { triple6_bet_list[i].slot_bet.Add(rpt_6[i]); }
                if (rpt_7[i] != 0) { triple7_bet_list[i].slot_bet.Add(rpt_7[i]); }
                if (rpt_8[i] != 0) { triple8_bet_list[i].slot_bet.Add(rpt_8[i]); }
                if (rpt_9[i] != 0) { triple9_bet_list[i].slot_bet.Add(rpt_9[i]); }
            }

            temp_balance = GetBalance();
            OnUIPlayWin();
            DisplayBet(bet_single, s_buttons);
            DisplayBet(bet_double, d_buttons);
            DisplayBet(current_tpanel);
            DisplayBalance(balance_txt, temp_balance);

            TriggerAudio(speaker, tripple_SO.clear_click);
        }
    }

    public void Info_BTN()
    {
    }

    public void SpeakerOnOff(GameObject icon)
    {
        AudioMuteUnmute(speaker, icon);
    }

    /// <summary>
    /// Copies the toggle state into the settings asset's auto_claim value.
    /// </summary>
    public void AutoClaim()
    {
        if (autoclaim_toggle.isOn)
        {
            tripple_SO.auto_claim = 2; //Auto Claim On
            Debug.Log(2);
        }
        else
        {
            tripple_SO.auto_claim = 1; //Auto Claim Off
            Debug.Log(1);
        }
    }

    /// <summary>
    /// Flips print_stat, which BetSettle passes to PrintTicket with each ticket.
    /// </summary>
    public void PrintOnOff()
    {
        if (tripple_SO.print_stat == true)
        {
            tripple_SO.print_stat = false;
        }
        else
        {
            tripple_SO.print_stat = true;
        }
    }

    /// <summary>
    /// Loads the scene named LY and writes the asset's balance back into the shared user data as
    /// text.
    /// </summary>
    public void CloseTripple()
    {
        NavigateToScene("LY");
        UserData.instance.userdata.usercredit = tripple_SO.balance.ToString();
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Handles an accepted bet: the placeBet credit replaces the balance, pending bets are cleared,
    /// the ticket text is printed with the bet's unique id, and TimerUpdate starts. After 2 seconds
    /// input is unblocked and the prompt shows; after 2 more the notice clears.
    /// </summary>
    public IEnumerator BetSettle()
    {
        //update balance
        current_balance = float.Parse(GameData.instance.placeBet.credit);
        tripple_SO.balance = current_balance;
        temp_balance = current_balance;

        Clear_BTN();
        OnUIPlayWin();

        notification_txt.text = "BetAccepted With ID: \n " + GameData.instance.placeBet.unique_id;
        StartCoroutine(TicketManager.instance.PrintTicket(TripleChanceTicketDetails(), GameData.instance.placeBet.unique_id, tripple_SO.print_stat));

        StartCoroutine(TimerUpdate(tripple_SO));

        yield return new WaitForSeconds(2);

        notification_txt.text = "Place Your Bets";
        block_panel.SetActive(false);

        yield return new WaitForSeconds(2);
        notification_txt.text = "";
        yield return null;
    }

    /// <summary>
    /// Plays the draw. The bonus animation replaces the wheel centre, and each wheel starts its
    /// result state from normalized time 0 so it visibly spins. After 10 seconds the centre returns
    /// with the new multiplier and ResetForNextDraw loads the new balance and history.
    /// TimeController has already set the timer back to 120, so the 17 seconds here overlap the
    /// next round's countdown.
    /// </summary>
    public IEnumerator BeginAnimation(string win) //10sec
    {
        wheel_center.SetActive(false);
        bonus_anim.SetActive(true);

        win_highlight.SetActive(false);

        _single.Play(win[2].ToString(), 0, 0);
        _double.Play(win[1].ToString(), 0, 0);
        _triple.Play(win[0].ToString(), 0, 0);

        TriggerAudio(speaker, tripple_SO.spin_sound);
        
        yield return new WaitForSeconds(10);

        bonus_anim.SetActive(false);

        win_highlight.SetActive(true);

        wheel_center.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.drawGame.tripple_doublebonus.ToString() + "X";

        wheel_center.SetActive(true);

        ResetForNextDraw();

        // The win panel appears only for a non-zero win amount and hides after 4 seconds; the win
        // light shows either way and stays 3 seconds longer.
        if (GameData.instance.drawGame.tripple_winamount != 0)
        {
            win_panel.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.drawGame.tripple_winamount.ToString();
            win_panel.SetActive(true);
            TriggerAudio(speaker, tripple_SO.win_sound);
        }

        win_light.SetActive(true);

        yield return new WaitForSeconds(4);

        win_panel.SetActive(false);
        TriggerAudio(speaker, tripple_SO.placeyourbet);

        yield return new WaitForSeconds(3);

        win_light.SetActive(false);
    }

    /// <summary>
    /// Handles a rejected bet: pending bets are cleared, the balance is reloaded from placeBet's
    /// credit, and input is unblocked after 2 seconds.
    /// </summary>
    public IEnumerator FalseBet()
    {
        StartCoroutine(PullText("Bet Expired", notification_txt));
        Clear_BTN();

        current_balance = float.Parse(GameData.instance.placeBet.credit);
        tripple_SO.balance = current_balance;
        temp_balance = current_balance;
        OnUIPlayWin();
        DisplayBalance(balance_txt, temp_balance);

        yield return new WaitForSeconds(2);

        block_panel.SetActive(false);
    }

    /// <summary>
    /// Loads the draw's credit, sets game_play one past the draw's gameplay value, shows the new
    /// history and result, unblocks input, and clears the three latches so TimeController's phase
    /// actions fire again next round.
    /// </summary>
    public virtual void ResetForNextDraw()
    {
        current_balance = float.Parse(GameData.instance.drawGame.usercredit);
        tripple_SO.balance = current_balance;
        temp_balance = current_balance;

        tripple_SO.game_play = GameData.instance.drawGame.gameplay + 1;

        // Display Changes
        DisplayBalance(balance_txt, temp_balance);

        // Display UI Changes
        SetHistory(GameData.instance.drawGame.tripple_history_draw_time, GameData.instance.drawGame.tripple_history_tripples,
            GameData.instance.drawGame.tripple_history_doubles, GameData.instance.drawGame.tripple_history_singles);

        SetWheel(GameData.instance.drawGame.tripple_winnumber);

        block_panel.SetActive(false);

        // Reseting
        nomorebet_called = false;
        drawbet_called = false;
        lastchance_called = false;
    }
    

    /// <summary>
    /// Each slot's first child is its chip overlay, and that overlay's second child holds the
    /// amount text; a non-zero amount shows the overlay with the number, zero hides it. slots needs
    /// at least as many entries as bets.
    /// </summary>
    public void DisplayBet(List<int> bets, GameObject[] slots)
    {
        for (int i = 0; i < bets.Count; i++)
        {
            if (bets[i] != 0)
            {
                slots[i].transform.GetChild(0).gameObject.SetActive(true);
                slots[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bets[i].ToString();
            }
            else
            {
                slots[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same drawing for the shared triple buttons using the given panel's list; every case loops to
    /// bet_0's count, and a panel outside 0 to 9 draws nothing.
    /// </summary>
    public void DisplayBet(int panel_number)
    {
        switch (panel_number)
        {
            case 0:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_0[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_0[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 1:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_1[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_1[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_2[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_2[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 3:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_3[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_3[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 4:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_4[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_4[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 5:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_5[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_5[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 6:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_6[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_6[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 7:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_7[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_7[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 8:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_8[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_8[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            case 9:
                for (int i = 0; i < bet_0.Count; i++)
                {
                    if (bet_9[i] != 0)
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_9[i].ToString();
                    }
                    else
                    {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    #endregion

    #region Common Info UI Functions

    /// <summary>
    /// Opens the info panel and queries game history for today only, with both dates set to today's
    /// date in yyyy-MM-dd form.
    /// </summary>
    public void InfoPanel()
    {
        InfoVisibility(info_panel);
        endDate = DateTime.Now.ToString("yyyy-MM-dd");
        startDate = DateTime.Now.ToString("yyyy-MM-dd");
        GameHistory(tripple_SO);
    }

    /// <summary>
    /// This method and the ones below forward to the inherited info-panel calls, passing this
    /// game's settings asset where one is needed.
    /// </summary>
    public void InfoPanelSelection(int index)
    {
        InfoPanel_UiManager(index);
    }

    public void ShowCalender(int cal)
    {
        CalenderVisibility(cal);
    }

    public void ViewGameHistory()
    {
        GameHistory(tripple_SO);
    }

    public void ViewUnclaimed()
    {
        UnclaimedTickets(tripple_SO);
    }

    public void ViewGameResult()
    {
        GameResult(tripple_SO);
    }

    public void ViewReport()
    {
        SalesReport(tripple_SO);
    }

    public void Refresh()
    {
    }

    public void AllClaim()
    {
        AllClaimInfo(tripple_SO);
    }

    public void Details()
    {
        Details_Info(tripple_SO);
    }

    public void Claim()
    {
        Claim_Info(tripple_SO);
    }

    /// <summary>
    /// Takes the typed ticket number as the selected ticket before the shared claim call.
    /// </summary>
    public void ManualClaim()
    {
        selectedTicket = manual_claim.text;
        Claim_Info(tripple_SO);
    }

    public void RePrint()
    {
    }

    public void Cancel()
    {
        Cancel_Info(tripple_SO);
    }

    #endregion

    #region  Ticket Details (Based on the Game!!)

    /// <summary>
    /// Builds the ticket text from the user name, the game id and placeBet's draw time, unique id,
    /// bet time and total; the draw-time and ticket-time labels sit on their own lines with the
    /// value on the next. BetSettle calls it once placeBet has been filled.
    /// </summary>
    public string TripleChanceTicketDetails()
    {
        Debug.Log("ticket script");
        string head = "For Amusement Only";
        string agent = "Agent : ";
        string agent_n = UserData.instance.userdata.username;

        string game = "Game ID : ";
        string game_n = tripple_SO.game_id.ToString();

        string drawTime = "Draw Time : ";
        string dT_Num = GameData.instance.placeBet.tripple_drawtime;

        string tkt_ID = "Ticket ID : ";
        string tkt_Num = GameData.instance.placeBet.unique_id;

        string tkt_time = "Ticket Time : ";
        string tkt_t_Num = GameData.instance.placeBet.tripple_bettime;

        string bet = "Total Point : ";
        string bet_Num = GameData.instance.placeBet.tripple_totalbet;

        string ticket = head + "\n" +
            agent + agent_n + "\n" +
            game + game_n + "\n" +
            drawTime + "\n" + dT_Num + "\n" +
            tkt_ID + tkt_Num + "\n" +
            tkt_time + "\n" + tkt_t_Num + "\n" +
            bet + bet_Num;

        return ticket;
    }

    #endregion
}
