/*
 * Checks the info panel's views of the player's tickets. Bets come from BetAllSingles, one chip of
 * 10 on each single. UnclaimedWin plays such a bet through its draw with auto claim off. Each
 * view's text is then compared with the ticket id, play, stake, win and status, filtered by
 * startDate and endDate.
 */
using System;
using System.Linq;
using Xunit;

public class InfoTests : Play
{
    /// <summary>
    /// This is the yyyy-MM-dd form that the tests also write into startDate and endDate.
    /// </summary>
    private string today = DateTime.Now.ToString("yyyy-MM-dd");

    /// <summary>A bet of 100 with auto claim off, played through its draw; its ticket id.</summary>
    private string UnclaimedWin()
    {
        // The round is over once game_play passes the value read here.
        int play = game.tripple_SO.game_play;
        // The toggle turns auto claim off, so the win stays unclaimed.
        Run("toggle");
        BetAllSingles();
        WaitFor(() => game.tripple_SO.game_play == play + 1);
        return GameData.instance.placeBet.unique_id;
    }

    [Fact]
    public void InfoPanelOpensOnTodaysHistoryWithItsPagesAndCalenders()
    {
        BetAllSingles();
        Run("InfoPanel");

        Assert.True(game.info_panel.activeSelf);
        Assert.Equal((today, today), (game.startDate, game.endDate));
        Assert.Equal($"{GameData.instance.placeBet.unique_id} play {game.tripple_SO.game_play} staked 100 won 0 pending", game.info_txt.text);

        Run("InfoPanelSelection 2", "ShowCalender 1");
        Assert.Equal(new[] { false, false, true, false }, game.info_pages.Select(p => p.activeSelf));
        Assert.Equal(new[] { false, true }, game.calenders.Select(c => c.activeSelf));
        Run("ShowCalender 1");
        Assert.False(game.calenders[1].activeSelf);
    }

    [Fact]
    public void ViewsShowTicketsUnclaimedWinsDrawsAndTotals()
    {
        string id = UnclaimedWin();
        GameData.DrawGame draw = GameData.instance.drawGame;
        // A winning ticket that is still unclaimed ends in "won", while an undrawn one ends in
        // "pending".
        string row = $"{id} play {draw.gameplay} staked 100 won {draw.tripple_winamount} won";

        Run("InfoPanel");
        Assert.Equal(row, game.info_txt.text);
        Run("ViewUnclaimed");
        Assert.Equal(row, game.info_txt.text);
        Run("ViewGameResult");
        Assert.Equal(7, game.info_txt.text.Split('\n').Length);
        Assert.StartsWith($"{draw.gameplay} ", game.info_txt.text);
        Assert.Contains($" {draw.tripple_winnumber} {draw.tripple_doublebonus}X\n", game.info_txt.text);
        Run("ViewReport");
        // Net is the stake minus the win, so a win of 180 on the 100 staked reads net -80. Claim
        // is 0 because nothing was claimed.
        Assert.Equal($"play 100\nwin {draw.tripple_winamount}\nclaim 0\ncancel 0\nnet {100 - draw.tripple_winamount}", game.info_txt.text);
    }

    [Fact]
    public void AViewShowsOnlyItsDates()
    {
        BetAllSingles();
        // Dates set to tomorrow exclude today's ticket, so the history is empty and the report
        // shows play 0.
        game.startDate = game.endDate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
        Run("ViewGameHistory");
        Assert.Equal("", game.info_txt.text);
        Run("ViewReport");
        Assert.StartsWith("play 0\n", game.info_txt.text);

        game.startDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        game.endDate = today;
        Run("ViewGameHistory");
        Assert.StartsWith(GameData.instance.placeBet.unique_id + " ", game.info_txt.text);
    }

    [Fact]
    public void AllClaimCreditsEveryUnclaimedWinOnce()
    {
        string id = UnclaimedWin();
        int win = GameData.instance.drawGame.tripple_winamount;

        Run("AllClaim");
        // The balance is the 900 left after the 100 bet plus the claimed win. A second AllClaim
        // finds nothing and pays nothing.
        Assert.Equal((900 + win).ToString(), game.balance_txt.text);
        Assert.EndsWith(" claimed", game.info_txt.text);
        Run("AllClaim");
        Assert.Equal("No unclaimed ticket", game.info_txt.text);
        Assert.Equal((900 + win).ToString(), game.balance_txt.text);
    }

    [Fact]
    public void ManualClaimDetailsClaimAndCancelActOnTheTypedTicket()
    {
        string won = UnclaimedWin();
        int win = GameData.instance.drawGame.tripple_winamount;
        BetAllSingles();
        string open = GameData.instance.placeBet.unique_id;

        Run("type " + won, "ManualClaim");
        Assert.EndsWith(" claimed", game.info_txt.text);
        // Two bets leave 800, and claiming the typed winning ticket adds its win.
        Assert.Equal((800 + win).ToString(), game.balance_txt.text);
        Run("Claim");
        Assert.Equal("No unclaimed win", game.info_txt.text);
        Run("Details");
        Assert.Equal(11, game.info_txt.text.Split('\n').Length);
        Assert.Contains("\nsingle 9: 10", game.info_txt.text);
        Run("Cancel");
        Assert.Equal("Play already drawn", game.info_txt.text);

        // The second ticket is undrawn, so it can be cancelled, which refunds its 100: 800 + win +
        // 100.
        Run("type " + open, "ManualClaim", "Cancel");
        Assert.EndsWith(" cancelled", game.info_txt.text);
        Assert.Equal((900 + win).ToString(), game.balance_txt.text);
        Run("Cancel");
        Assert.Equal("Ticket already cancelled", game.info_txt.text);

        // An empty entry and the unknown id 999 both give "Ticket not found".
        foreach (string typed in new[] { "", "999" })
        {
            Run("type " + typed, "ManualClaim");
            Assert.Equal("Ticket not found", game.info_txt.text);
        }
    }
}
