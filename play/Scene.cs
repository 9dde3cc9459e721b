/*
 * Builds the whole game scene out of code and then drives it one input line at a time. The
 * constructor starts a local GameServer.Server and fills every Inspector reference of
 * TrippleChance with new GameObjects and components. It then runs the start request to its end and
 * calls Frames.Begin last. Command turns a line into a call on the game and then plays one step.
 * Screen reads the same objects back as text. Program builds one Scene, alternates Command and
 * Screen until the loaded scene is LY, and its using disposes the Scene, which closes the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Stands for the Unity player and this game's scene: the server stand-in, every Inspector field of
/// TrippleChance and GamePlayManager, the start data, the player's input lines and the screen.
/// </summary>
public class Scene : IDisposable
{
    /// <summary>
    /// Face values of the eight chips, index for index with game.chips: the chips are named by them
    /// (Chip2 … Chip1000), and Screen reports a spinning chip by its value.
    /// </summary>
    private static readonly int[] chip_values = { 2, 5, 10, 20, 50, 100, 500, 1000 };

    public readonly GameServer.Server server;
    public readonly TrippleChance game;
    public readonly GameSettings so;
    public readonly AudioSource speaker;

    public Scene(string url, string player, int credit, string ticketFolder)
    {
        // Frames is reset first and begun only at the end, so all the set-up below, the start
        // request included, happens before Frames.Begin.
        Frames.Reset();
        // GameData.instance is static, so a fresh one drops any replies kept from an earlier
        // Scene.
        GameData.instance = new GameData();
        server = new GameServer.Server(url, credit);
        // CreateDirectory does nothing when the folder exists; with persistentDataPath pointed at
        // it, TicketManager writes each printed ticket there as <unique_id>.txt.
        Directory.CreateDirectory(ticketFolder);
        Application.persistentDataPath = ticketFolder;

        speaker = new GameObject("Audio").AddComponent<AudioSource>();
        // Screen reads mute and lastClip from this same speaker.
        speaker.gameObject.AddComponent<Audio_Animation>().gameSound = speaker;

        so = ScriptableObject.CreateInstance<GameSettings>();
        so.game_id = 3;
        so.game_type = Game_Types.Outright;
        so.print_stat = true;
        so.server_url = url;
        // Every AudioClip field of GameSettings gets a clip named after the field, so the last
        // clip shown on the screen names the settings field that was played.
        foreach (FieldInfo clip in typeof(GameSettings).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(so, new AudioClip { name = clip.Name });
        }

        game = new GameObject("TrippleChance").AddComponent<TrippleChance>();
        game.tripple_SO = so;
        game.play = Text("Play");
        game.autoclaim_toggle = Make("AutoClaim").AddComponent<Toggle>();
        // Auto claim starts on; the toggle command flips it.
        game.autoclaim_toggle.isOn = true;
        game.win_panel = Make("WinPanel");
        // WinAmount becomes the win panel's first child, which Screen reads through Child; the
        // panel then starts hidden.
        Text("WinAmount", game.win_panel.transform);
        game.win_panel.SetActive(false);
        game.win_highlight = Make("WinHighlight");
        game.bonus_anim = Make("BonusAnim");
        game.wheel_center = Make("WheelCenter");
        Text("Bonus", game.wheel_center.transform);
        game.win_light = Make("WinLight");
        game.info_panel = Make("InfoPanel");
        game._single = Make("SingleWheel").AddComponent<Animator>();
        game._double = Make("DoubleWheel").AddComponent<Animator>();
        game._triple = Make("TripleWheel").AddComponent<Animator>();
        game.sound_icon = Make("SoundIcon");
        game.sound_icon.AddComponent<Image>();

        // Index i picks both the chip and its value, so the count 8 must match chip_values.
        game.chips = Many(8, i => Make("Chip" + chip_values[i]));
        Transform triples = Make("TriplePanels").transform;
        // The ten panels and the mask share the TriplePanels parent, so Screen can compare their
        // sibling indices. The mask is made last with index 10, so at the start every panel is
        // below it.
        game.t_panels = Many(10, i => Make("TPanel" + i, triples));
        game.mask = Make("Mask", triples);
        // Triple slots are named 00 to 99, doubles D0 to D99 and singles S0 to S9. Stakes trims a
        // leading S or D to get the number back, so a triple slot keeps both digits, as in 07.
        game.t_buttons = Many(100, i => Slot(i.ToString("D2")));
        game.d_buttons = Many(100, i => Slot("D" + i));
        game.s_buttons = Many(10, i => Slot("S" + i));
        game.time_history = Many(6, i => Text("Time" + i));
        game.triple_history = Many(6, i => Text("Triple" + i));
        game.double_history = Many(6, i => Text("Double" + i));
        game.single_history = Many(6, i => Text("Single" + i));
        game.singles = Many(10, i => Make("SingleAnim" + i).AddComponent<Animation>());
        game.doubles = Many(10, i => Make("DoubleAnim" + i).AddComponent<Animation>());
        game.triples = Many(10, i => Make("TripleAnim" + i).AddComponent<Animation>());
        foreach (FieldInfo list in typeof(TrippleChance).GetFields().Where(f => f.FieldType == typeof(List<int>)))
        {
            // The length comes from the name: a field whose name ends in single gets 10 zeros, and
            // any other gets 100.
            list.SetValue(game, new List<int>(new int[list.Name.EndsWith("single") ? 10 : 100]));
        }

        game.block_panel = Make("BlockPanel");
        game.notification_txt = Text("Notification");
        game.timer_txt = Text("Timer");
        game.balance_txt = Text("Balance");
        game.mute = new Sprite { name = "mute" };
        game.unmute = new Sprite { name = "unmute" };
        game.manual_claim = Make("ManualClaim").AddComponent<TMP_InputField>();
        // InfoPanel_UiManager needs info_pages already set; it leaves page 0 alone shown, which
        // the screen prints as 1000.
        game.info_pages = Many(4, i => Make("InfoPage" + i, game.info_panel.transform));
        game.InfoPanel_UiManager(0);
        game.calenders = Many(2, i => Make("Calender" + i, game.info_panel.transform));
        // Both calendars start hidden, shown as 00.
        Array.ForEach(game.calenders, c => c.SetActive(false));
        game.info_txt = Text("InfoRows", game.info_panel.transform);

        WWWForm form = new WWWForm();
        form.AddField("game_id", so.game_id);
        // The start request is driven by hand until the iterator ends, so startGame is filled
        // before the lines below read it. If the request fails, Request shows the error instead of
        // calling the reply, startGame stays null, and reading usercredit below throws.
        for (IEnumerator start = game.Request(so, "start", form, text => GameData.instance.startGame = JsonUtility.FromJson<GameData.StartGame>(text)); start.MoveNext();)
        {
        }
        // The player name comes from Program's first argument, and the credit is the text from the
        // server's start reply.
        UserData.instance.userdata.username = player;
        UserData.instance.userdata.usercredit = GameData.instance.startGame.usercredit;

        Frames.Begin();
    }

    public void Dispose()
    {
        // Closing the server stops its listener.
        server.Dispose();
    }

    /// <summary>
    /// One input line: a public method of TrippleChance with its int arguments, SpeakerOnOff,
    /// toggle, type TEXT or wait N. Each but wait plays one step, so a reply comes in.
    /// </summary>
    public void Command(string line)
    {
        // Empty entries are dropped, so extra spaces make no empty arguments; a blank line returns
        // at once and plays no step.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }

        switch (words[0])
        {
            case "wait":
                // A missing number throws IndexOutOfRangeException and a bad one throws
                // FormatException; Program prints either and shows no screen. wait returns here,
                // so it plays only its own span and not the step below.
                Frames.Play(float.Parse(words[1]));
                return;
            case "SpeakerOnOff":
                game.SpeakerOnOff(game.sound_icon);
                break;
            case "toggle":
                // The toggle is flipped before AutoClaim is called, so AutoClaim runs with the new
                // state.
                game.autoclaim_toggle.isOn = !game.autoclaim_toggle.isOn;
                game.AutoClaim();
                break;
            case "type":
                // Substring(4) cuts off the word type and keeps inner spaces: "type  12 34 "
                // becomes "12 34", and a bare "type" gives an empty text.
                game.manual_claim.text = line.Trim().Substring(4).Trim();
                break;
            default:
                // The method is matched by name and by one int parameter per remaining word: "Name
                // 1 2" looks for Name(int, int). A method with other parameter types can't be
                // reached, and no match throws ArgumentException.
                MethodInfo method = typeof(TrippleChance).GetMethod(words[0], Enumerable.Repeat(typeof(int), words.Length - 1).ToArray());
                if (method == null)
                {
                    throw new ArgumentException("No such input: " + line);
                }
                // A word that is not an int throws FormatException before the call.
                // DoNotWrapExceptions lets the game method's own exception reach Program
                // unwrapped, so Program can still print its argument, format and index errors.
                method.Invoke(game, BindingFlags.DoNotWrapExceptions, null, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray(), null);
                break;
        }
        Frames.Play(Time.deltaTime);
    }

    /// <summary>Every text and state that the player's lines change.</summary>
    public string Screen()
    {
        string Shown(GameObject o) => o.activeSelf ? "on" : "off";
        // Child reads the text of an object's first child, so wheel_center and win_panel must keep
        // their text at child 0.
        string Child(GameObject o) => o.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text;
        // Only slots whose marker (child 0) is active are listed, as name, number and the marker's
        // Amount text (child 1): an active D7 holding 20 gives " D7=20", and triple slot 07 on
        // panel 3 gives " T307=20".
        string Stakes(GameObject[] slots, string name) => string.Concat(slots.Where(s => s.transform.GetChild(0).gameObject.activeSelf)
            .Select(s => " " + name + s.name.TrimStart('S', 'D') + "=" + s.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text));
        // This is the Label text inside the first triple slot's marker; the triple panel line
        // shows it after that slot's own text.
        GameObject label = game.t_buttons[0].transform.GetChild(0).GetChild(0).gameObject;

        // Eleven lines. A wheel counts as spinning while the single animator's normalizedTime is
        // 0, and a chip counts as spinning when its rotation differs from identity. The current
        // triple panel is above the mask when its sibling index is the higher one.
        return string.Join("\n",
            $"balance {game.balance_txt.text} | timer {game.timer_txt.text} | play {so.game_play} | total played {game.play.text} | board {(game.block_panel.activeSelf ? "locked" : "open")}",
            $"notice: {game.notification_txt.text.Replace("\n", "")}",
            $"wheels {game._triple.state}{game._double.state}{game._single.state} {(game._single.normalizedTime == 0 ? "spinning" : "still")} | bonus {Child(game.wheel_center)} {Shown(game.wheel_center)} | bonus anim {Shown(game.bonus_anim)} | win panel {Shown(game.win_panel)} {Child(game.win_panel)} | win light {Shown(game.win_light)}",
            "history:" + string.Concat(Enumerable.Range(0, 6).Select(i => $" {game.time_history[i].text} {game.triple_history[i].text}/{game.double_history[i].text}/{game.single_history[i].text};")),
            "chip spinning: " + string.Join(" ", Enumerable.Range(0, 8).Where(i => game.chips[i].transform.rotation != Quaternion.identity).Select(i => chip_values[i])),
            $"stakes:{Stakes(game.s_buttons, "S")}{Stakes(game.d_buttons, "D")}{Stakes(game.t_buttons, "T" + game.current_tpanel)}",
            $"triple panel {game.current_tpanel} labels {game.t_buttons[0].GetComponent<TextMeshProUGUI>().text}/{label.GetComponent<TextMeshProUGUI>().text} {(game.t_panels[game.current_tpanel].transform.GetSiblingIndex() > game.mask.transform.GetSiblingIndex() ? "above" : "below")} mask",
            $"sound {(speaker.mute ? "off" : "on")} | icon {game.sound_icon.GetComponent<Image>().sprite?.name} | last clip {speaker.lastClip?.name} | auto claim {so.auto_claim} | print {(so.print_stat ? "on" : "off")}",
            $"info panel {Shown(game.info_panel)} | pages {string.Join("", game.info_pages.Select(p => p.activeSelf ? 1 : 0))} | calenders {string.Join("", game.calenders.Select(p => p.activeSelf ? 1 : 0))} | manual claim {game.manual_claim.text}",
            "info: " + game.info_txt.text.Replace("\n", " | "),
            $"scene {SceneManager.loadedScene} | player {UserData.instance.userdata.username} credit {UserData.instance.userdata.usercredit}");
    }

    private static GameObject Make(string name, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        // A null parent leaves the object at the root, which is why parent may be omitted.
        made.transform.SetParent(parent);
        return made;
    }

    private static TextMeshProUGUI Text(string name, Transform parent = null)
    {
        return Make(name, parent).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>A slot with its stake marker child, which holds a label and the amount.</summary>
    private static GameObject Slot(string name)
    {
        GameObject slot = Make(name);
        // The slot's own text is what Screen shows for t_buttons[0] as the first triple panel
        // label.
        slot.AddComponent<TextMeshProUGUI>();
        GameObject marker = Make("Marker", slot.transform);
        Text("Label", marker.transform);
        Text("Amount", marker.transform);
        // The marker starts hidden, so a new slot lists no stake.
        marker.SetActive(false);
        return slot;
    }

    private static T[] Many<T>(int count, Func<int, T> make)
    {
        // Calls make with 0 to count − 1 in order: Many(3, f) gives [f(0), f(1), f(2)].
        return Enumerable.Range(0, count).Select(make).ToArray();
    }
}
