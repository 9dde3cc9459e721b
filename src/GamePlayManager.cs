using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// The base of a draw game's board: the screen parts every game shares, the sound, the info panel
/// and all talk with the game server. Replies reach the derived game through BetSettle, FalseBet
/// and UpdateBalance, started or sent by name.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    [Header("Game State")]
    public float current_balance;
    public int selected_coin;
    public int total_bet;
    public string selectedTicket;
    public string startDate;
    public string endDate;

    [Header("Common UI")]
    public GameObject block_panel;
    public TextMeshProUGUI notification_txt;
    public TextMeshProUGUI timer_txt;
    public TextMeshProUGUI balance_txt;
    public Sprite mute;
    public Sprite unmute;
    public TMP_InputField manual_claim;

    [Header("Info Panel")]
    public GameObject[] info_pages = new GameObject[4];
    public GameObject[] calenders = new GameObject[2];
    public TextMeshProUGUI info_txt;

    #region Screen and Sound

    /// <summary>
    /// Puts the game on screen from what Start has set: the balance kept in the settings and shown,
    /// and the board unlocked.
    /// </summary>
    public void GameSettup(GameSettings so)
    {
        so.balance = current_balance;
        DisplayBalance(balance_txt, current_balance);
        block_panel.SetActive(false);
    }

    public void TriggerAudio(AudioSource speaker, AudioClip clip)
    {
        speaker.PlayOneShot(clip);
    }

    /// <summary>
    /// Shows the notice for two seconds, then clears it.
    /// </summary>
    public IEnumerator PullText(string text, TextMeshProUGUI txt)
    {
        txt.text = text;
        yield return new WaitForSeconds(2);
        txt.text = "";
    }

    public void DisplayBalance(TextMeshProUGUI txt, float balance)
    {
        txt.text = balance.ToString();
    }

    public void AudioMuteUnmute(AudioSource speaker, GameObject icon)
    {
        speaker.mute = !speaker.mute;
        icon.GetComponent<Image>().sprite = speaker.mute ? mute : unmute;
    }

    public void NavigateToScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public string ListToJson(List<int> list)
    {
        return "[" + string.Join(",", list) + "]";
    }

    #endregion

    #region Server Calls

    /// <summary>
    /// The one way to the game server: posts the form to the server address and api and hands the
    /// reply's text on; a failed request shows its error in notification_txt instead.
    /// </summary>
    public IEnumerator Request(GameSettings so, string api, WWWForm form, Action<string> reply)
    {
        UnityWebRequest www = UnityWebRequest.Post(so.server_url + api, form);
        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            notification_txt.text = www.error;
        }
        else
        {
            reply(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// Fetches the draw of so.game_play into GameData.instance.drawGame.
    /// </summary>
    public void DrawBet(GameSettings so)
    {
        WWWForm form = new WWWForm();
        form.AddField("game_id", so.game_id);
        form.AddField("game_play", so.game_play);

        StartCoroutine(Request(so, "drawbet", form, text =>
        {
            GameData.instance.drawGame = JsonUtility.FromJson<GameData.DrawGame>(text);
        }));
    }

    /// <summary>
    /// Raises block_panel and sends the bet; the reply is kept in GameData.instance.placeBet and
    /// the game settles an accepted bet in BetSettle, a refused one in FalseBet.
    /// </summary>
    public void PlaceBet(GameSettings so, string balance, TripleBetList betlist)
    {
        block_panel.SetActive(true);

        WWWForm form = new WWWForm();
        form.AddField("game_id", so.game_id);
        form.AddField("game_play", so.game_play);
        form.AddField("auto_claim", so.auto_claim);
        form.AddField("balance", balance);
        form.AddField("bets", JsonUtility.ToJson(betlist));

        StartCoroutine(Request(so, "placebet", form, text =>
        {
            GameData.instance.placeBet = JsonUtility.FromJson<GameData.PlaceBet>(text);
            StartCoroutine(GameData.instance.placeBet.status ? "BetSettle" : "FalseBet");
        }));
    }

    /// <summary>
    /// Fetches the balance into GameData.instance.updatebalance and has the game show it.
    /// </summary>
    public IEnumerator TimerUpdate(GameSettings so)
    {
        yield return Request(so, "balance", new WWWForm(), text =>
        {
            GameData.instance.updatebalance = JsonUtility.FromJson<GameData.Balance>(text);
            SendMessage("UpdateBalance");
        });
    }

    #endregion

    #region Info Panel

    public void InfoVisibility(GameObject panel)
    {
        panel.SetActive(!panel.activeSelf);
    }

    /// <summary>
    /// Shows info page index alone.
    /// </summary>
    public void InfoPanel_UiManager(int index)
    {
        for (int i = 0; i < info_pages.Length; i++)
        {
            info_pages[i].SetActive(i == index);
        }
    }

    public void CalenderVisibility(int index)
    {
        calenders[index].SetActive(!calenders[index].activeSelf);
    }

    public void GameHistory(GameSettings so)
    {
        InfoRequest(so, "history", DateForm());
    }

    public void UnclaimedTickets(GameSettings so)
    {
        InfoRequest(so, "unclaimed", new WWWForm());
    }

    public void GameResult(GameSettings so)
    {
        InfoRequest(so, "result", DateForm());
    }

    public void SalesReport(GameSettings so)
    {
        InfoRequest(so, "report", DateForm());
    }

    public void AllClaimInfo(GameSettings so)
    {
        InfoRequest(so, "claimall", new WWWForm());
    }

    public void Details_Info(GameSettings so)
    {
        InfoRequest(so, "details", TicketForm());
    }

    public void Claim_Info(GameSettings so)
    {
        InfoRequest(so, "claim", TicketForm());
    }

    public void Cancel_Info(GameSettings so)
    {
        InfoRequest(so, "cancel", TicketForm());
    }

    private WWWForm DateForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("start_date", startDate);
        form.AddField("end_date", endDate);
        return form;
    }

    private WWWForm TicketForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("ticket", selectedTicket ?? "");
        return form;
    }

    /// <summary>
    /// Shows the rows of the reply in info_txt, or the server's message when it refuses; a reply
    /// that carries the credit goes to GameData.instance.updatebalance and the game's UpdateBalance.
    /// </summary>
    private void InfoRequest(GameSettings so, string api, WWWForm form)
    {
        StartCoroutine(Request(so, api, form, text =>
        {
            GameData.Info reply = JsonUtility.FromJson<GameData.Info>(text);
            info_txt.text = reply.status ? string.Join("\n", reply.rows) : reply.message;

            if (!string.IsNullOrEmpty(reply.credit))
            {
                GameData.instance.updatebalance = new GameData.Balance { credit = reply.credit };
                SendMessage("UpdateBalance");
            }
        }));
    }

    #endregion
}
