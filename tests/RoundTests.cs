/*
 * Plays whole rounds against the test server: placing and printing a ticket, refusals by the
 * client and by the server, a failed request, Repeat, and the timed round from Last Chance through
 * the lock, draw and payout. PayTableTests starts with 5000 credit and stakes singles, doubles and
 * triples at once, then checks the server's reported win against the pay rates.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class RoundTests : Play
{
    [Fact]
    public void AnAcceptedBetShowsItsIdAndPrintsItsTicket()
    {
        BetAllSingles();
        GameData.PlaceBet bet = GameData.instance.placeBet;

        Assert.Equal("BetAccepted With ID: \n " + bet.unique_id, game.notification_txt.text);
        Assert.Equal("900", game.balance_txt.text);
        Assert.Equal("", game.play.text);
        // The ticket is written as its id plus ".txt" in this test's own temporary folder.
        string ticket = File.ReadAllText(Path.Combine(tickets, bet.unique_id + ".txt"));
        foreach (string line in new[] { "Agent : alice", "Game ID : 3", bet.tripple_drawtime, "Ticket ID : " + bet.unique_id, "Total Point : 100" })
        {
            Assert.Contains(line, ticket);
        }

        // "wait 2" plays 100 steps of 0.02 seconds. Printing is then switched off, so the next
        // ticket leaves no file.
        Run("wait 2", "PrintOnOff");
        Assert.False(game.block_panel.activeSelf);
        BetAllSingles();
        Assert.Equal("800", game.balance_txt.text);
        Assert.False(File.Exists(Path.Combine(tickets, GameData.instance.placeBet.unique_id + ".txt")));
    }

    [Fact]
    public void AnEmptyBetIsNotSentAndALateOneIsRefused()
    {
        Run("Bet_BTN");
        Assert.Equal("Empty Bet!!", game.notification_txt.text);
        // An empty board is not sent, so no bet reply is stored.
        Assert.Null(GameData.instance.placeBet);

        // With 3 seconds left, the server answers "Bet Expired" and the stake comes back: the
        // balance is 1000 and the singles are cleared.
        WaitForTimer(3);
        Run("OnCoinClick 10", "OnSingleClick 3", "Bet_BTN");
        Assert.Equal("Bet Expired", GameData.instance.placeBet.message);
        Assert.Equal("Bet Expired", game.notification_txt.text);
        Assert.Equal("1000", game.balance_txt.text);
        Assert.Equal(0, game.bet_single.Sum());
    }

    [Fact]
    public void TheServerRefusesAnEmptyBetAndOneAboveTheCredit()
    {
        TripleBetList empty = new TripleBetList();
        // Setting every public field of the list to a single stake of 0 sends an empty bet
        // straight to the server, past the board's own empty check.
        typeof(TripleBetList).GetFields().ToList().ForEach(f => f.SetValue(empty, new List<int> { 0 }));
        game.PlaceBet(game.tripple_SO, "1000", empty);
        Run("wait 0.02");
        Assert.Equal("Empty Bet", GameData.instance.placeBet.message);

        // A stake of 1001, written straight into the array, is more than the 1000 credit, and it
        // is refused by the server.
        game.bet_double[5] = 1001;
        Run("Bet_BTN");
        Assert.Equal("Not enough credit", GameData.instance.placeBet.message);
        Assert.Equal("1000", game.balance_txt.text);
    }

    [Fact]
    public void AFailedRequestShowsItsError()
    {
        // With the server gone, the request fails: an error is shown, no reply is stored, and the
        // 10 stays deducted.
        scene.server.Dispose();
        Run("OnCoinClick 10", "OnSingleClick 3", "Bet_BTN");

        Assert.NotEqual("", game.notification_txt.text);
        Assert.Null(GameData.instance.placeBet);
        Assert.Equal("990", game.balance_txt.text);
    }

    [Fact]
    public void RepeatPlacesTheLastBetAgainOnlyWhenItFits()
    {
        BetAllSingles();
        // After the 100 bet, 500 + 4 × 100 uses up the 900 left, so Repeat's 100 does not fit and
        // the board is left as it is.
        Run("wait 1", "OnCoinClick 500", "OnSingleClick 0", "OnCoinClick 100", "OnSingleClick 1", "OnSingleClick 1", "OnSingleClick 1", "OnSingleClick 1", "Repeat_BTN");
        Assert.Equal(500, game.bet_single[0]);

        // Clear returns the 900, and Repeat then restakes 10 on every single, leaving 800.
        Run("Clear_BTN", "Repeat_BTN");
        Assert.Equal(Enumerable.Repeat(10, 10), game.bet_single);
        Assert.Equal("800", game.balance_txt.text);
    }

    [Fact]
    public void TheRoundWarnsLocksDrawsPaysAndOpensAgain()
    {
        int play = game.tripple_SO.game_play;
        BetAllSingles();

        WaitForTimer(19);
        Assert.Equal("Last Chance", game.notification_txt.text);
        // This stake, made after Last Chance, is removed when betting closes at 9 seconds.
        Run("OnCoinClick 10", "OnSingleClick 3");
        WaitForTimer(9);
        Assert.Equal("No More Bets", game.notification_txt.text);
        Assert.Equal(0, game.bet_single.Sum());
        Assert.True(game.block_panel.activeSelf);

        WaitForTimer(4);
        WaitFor(() => GameData.instance.drawGame != null);
        GameData.DrawGame draw = GameData.instance.drawGame;
        Assert.Equal(play, draw.gameplay);
        // The reels have stopped once the single reel's animator was last played at normalized
        // time 0.
        WaitFor(() => game._single.normalizedTime == 0);
        Assert.Equal(draw.tripple_winnumber, game._triple.state + game._double.state + game._single.state);
        Assert.True(game.bonus_anim.activeSelf);

        WaitFor(() => game.win_panel.activeSelf);
        // Only the winning single's 10 pays, at 9 times, so the win is 90 × bonus: 270 for a 3X
        // bonus, added to the 900 left.
        Assert.Equal((90 * draw.tripple_doublebonus).ToString(), game.win_panel.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal((900 + 90 * draw.tripple_doublebonus).ToString(), game.balance_txt.text);
        // PadLeft restores leading zeros that the history text may drop, so "7" is compared as
        // "007".
        Assert.Equal(draw.tripple_winnumber, game.triple_history[0].text.PadLeft(3, '0'));
        Assert.Equal(draw.tripple_doublebonus + "X", game.wheel_center.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(play + 1, game.tripple_SO.game_play);
        Assert.False(game.block_panel.activeSelf);
    }

    [Fact]
    public void AutoClaimOffLeavesTheWinUnclaimed()
    {
        Run("toggle");
        BetAllSingles();
        WaitFor(() => game.win_panel.activeSelf);

        Assert.Equal("900", game.balance_txt.text);
        Run("ViewUnclaimed");
        Assert.StartsWith(GameData.instance.placeBet.unique_id + " ", game.info_txt.text);
    }

    [Fact]
    public void ADrawAskedForTwiceRepeatsItsResult()
    {
        BetAllSingles();
        WaitForTimer(3);
        GameData.DrawGame first = GameData.instance.drawGame;

        // Asking for the same draw again gives a new reply object with the same play, number,
        // bonus, win and credit.
        game.DrawBet(game.tripple_SO);
        Run("wait 0.02");
        GameData.DrawGame again = GameData.instance.drawGame;
        Assert.NotSame(first, again);
        Assert.Equal((first.gameplay, first.tripple_winnumber, first.tripple_doublebonus, first.tripple_winamount, first.usercredit),
            (again.gameplay, again.tripple_winnumber, again.tripple_doublebonus, again.tripple_winamount, again.usercredit));
    }
}

public class PayTableTests : Play
{
    /// <summary>
    /// The 5000 credit covers the 2310 staked below.
    /// </summary>
    public PayTableTests() : base(5000)
    {
    }

    [Fact]
    public void AWinPaysNineNinetyAndNineHundredTimesTheBonus()
    {
        int play = game.tripple_SO.game_play;
        Run("OnCoinClick 2");
        // Panel i gets i + 1 passes. Single i gets 2(i + 1), each double of row 10i gets 2(i + 1),
        // and columns 0 to i of panel i get 2 each. In all that is 110 + 1100 + 1100 = 2310.
        for (int i = 0; i < 10; i++)
        {
            game.TriplePanelSelection(i);
            for (int n = 0; n <= i; n++)
            {
                game.OnSingleClick(i);
                game.DoubleRowSelection(10 * i);
                game.TrippleColumnSelection(n);
            }
        }
        Run("Bet_BTN");
        WaitFor(() => game.tripple_SO.game_play == play + 1);

        GameData.DrawGame draw = GameData.instance.drawGame;
        // A win number of "352" gives x = 3 and yz = 52, so single 2, double 52 and rpt_3[52] are
        // read.
        int x = draw.tripple_winnumber[0] - '0', yz = int.Parse(draw.tripple_winnumber.Substring(1));
        List<int> triple = (List<int>)typeof(TrippleChance).GetField("rpt_" + x).GetValue(game);
        // A single pays 9, a double 90 and a triple 900, each times the bonus.
        int win = (game.rpt_single[yz % 10] * 9 + game.rpt_double[yz] * 90 + triple[yz] * 900) * draw.tripple_doublebonus;
        Assert.Equal(win, draw.tripple_winamount);
        Assert.Equal((5000 - int.Parse(GameData.instance.placeBet.tripple_totalbet) + win).ToString(), game.balance_txt.text);
    }
}
