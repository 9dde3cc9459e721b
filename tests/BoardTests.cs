/*
 * Checks the betting board of the game scene. Each test gets a fresh scene from Play, with 1000
 * credit and a test server, and drives it through Run, which hands each line to the scene's
 * Command. It then reads back labels, stake arrays, markers and the balance. A chip value is
 * picked with OnCoinClick before slot clicks stake it, so most checks compare the balance text
 * with 1000 minus the stakes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class BoardTests : Play
{
    [Fact]
    public void OpenGameShowsTheServersStartData()
    {
        GameData.StartGame start = GameData.instance.startGame;
        // This plays one step of Time.deltaTime, a single frame, before the labels are read.
        Run("wait 0.02");

        Assert.Equal("1000", game.balance_txt.text);
        // The timer shows 119 minus the server's game time, so a game time of 19 reads "100".
        Assert.Equal((119 - start.tripple_gametime).ToString(), game.timer_txt.text);
        Assert.Equal(start.tripple_doublebonus[0] + "X", game.wheel_center.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(start.tripple_history_draw_time[i], game.time_history[i].text);
            Assert.Equal(start.tripple_history_tripples[i].ToString(), game.triple_history[i].text);
            Assert.Equal(start.tripple_history_doubles[i].ToString(), game.double_history[i].text);
            Assert.Equal(start.tripple_history_singles[i].ToString(), game.single_history[i].text);
        }
        // The three reel states, joined in order, spell the win position: "3", "0" and "5" give
        // "305", which is also the newest triple history entry.
        Assert.Equal(start.tripple_win_position, game._triple.state + game._double.state + game._single.state);
        Assert.Equal(int.Parse(start.tripple_win_position), start.tripple_history_tripples[0]);
        Assert.False(game.block_panel.activeSelf);
    }

    [Fact]
    public void OnlyThePickedChipSpins()
    {
        Run("OnCoinClick 10", "OnCoinClick 500");

        Assert.Equal(500, game.selected_coin);
        // Quaternion equality is exact here, so only the spinning chip, index 6, differs from
        // identity.
        Assert.Equal(new[] { 6 }, Enumerable.Range(0, 8).Where(i => game.chips[i].transform.rotation != Quaternion.identity));
    }

    [Fact]
    public void StakesFollowTheBalanceAndAChipAboveItIsRefused()
    {
        // With a chip of 10, single 3 and double 7 take 10 each and slot 7 of panel 3 takes two
        // chips, 20. The total is 40, which leaves 960.
        Run("OnCoinClick 10", "OnSingleClick 3", "OnDoubleClick 7", "TriplePanelSelection 3", "OnTripleClick 7", "OnTripleClick 7");

        Assert.Equal("10", Marker(game.s_buttons[3]));
        Assert.Equal("10", Marker(game.d_buttons[7]));
        Assert.Equal("20", Marker(game.t_buttons[7]));
        Assert.Equal(20, game.bet_3[7]);
        Assert.Equal("40", game.play.text);
        Assert.Equal("960", game.balance_txt.text);

        // A chip of 1000 is more than the 960 left, so every click is refused and single 3 keeps
        // its one chip.
        Run("OnCoinClick 1000", "OnSingleClick 3", "OnDoubleClick 7", "OnTripleClick 7");
        Assert.Equal(40, game.totalbet);
        Assert.Equal("960", game.balance_txt.text);
        Assert.Equal(new[] { 10 }, game.single_bet_list[3].slot_bet);
    }

    [Fact]
    public void SwitchingPanelShowsItsLabelsAndStakesAboveTheMask()
    {
        Run("OnCoinClick 5", "OnTripleClick 7", "TriplePanelSelection 3");

        // On panel 3, slot 7 is labelled with the panel digit and then the slot, "307". Its marker
        // is hidden because the 5 was staked on panel 0.
        Assert.Equal("307", game.t_buttons[7].GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("307", game.t_buttons[7].transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Null(Marker(game.t_buttons[7]));
        Assert.True(game.t_panels[3].transform.GetSiblingIndex() > game.mask.transform.GetSiblingIndex());

        Run("TriplePanelSelection 0");
        Assert.Equal("5", Marker(game.t_buttons[7]));
    }

    [Fact]
    public void RightClickTakesBackTheLastChipOnly()
    {
        // The right click takes back only the last chip, 20, which leaves the 5 and a balance of
        // 995.
        Run("OnCoinClick 5", "OnSingleClick 2", "OnCoinClick 20", "OnSingleClick 2", "OnRightClick 2 1");

        Assert.Equal("5", Marker(game.s_buttons[2]));
        Assert.Equal("995", game.balance_txt.text);

        // Slot 4 holds no stake, so these right clicks change neither the total of 5 nor the
        // balance.
        Run("OnRightClick 4 1", "OnRightClick 4 2", "OnRightClick 4 3");
        Assert.Equal(5, game.bet_single.Sum() + game.bet_double.Sum() + game.bet_0.Sum());
        Assert.Equal("995", game.balance_txt.text);
    }

    [Fact]
    public void RandomPicksClearFirstAndStakeDistinctSlots()
    {
        // The random pick first returns the single's 20 and then stakes three distinct doubles of
        // 20, leaving 1000 - 60 = 940.
        Run("OnCoinClick 20", "OnSingleClick 1", "OnRandomClickDouble 3");
        Assert.Equal(0, game.bet_single.Sum());
        Assert.Equal(3, game.bet_double.Count(b => b == 20));
        Assert.Equal("940", game.balance_txt.text);

        Run("TriplePanelSelection 4", "OnRandomClickTripple 5");
        Assert.Equal(0, game.bet_double.Sum());
        Assert.Equal(5, game.bet_4.Count(b => b == 20));
        Assert.Equal(5, game.t_buttons.Count(b => Marker(b) == "20"));
    }

    [Fact]
    public void RowsAndColumnsCoverTheirTenSlots()
    {
        // Row 30 covers doubles 30 to 39 and column 4 covers 4, 14 … 94, so 34 gets 4. On panel 9,
        // row 50 and column 1 overlap at 51. Forty stakes of 2 cost 80, which leaves 920.
        Run("OnCoinClick 2", "DoubleRowSelection 30", "DoubleColumnSelection 4", "TriplePanelSelection 9", "TrippleRowSelection 50", "TrippleColumnSelection 1");

        Assert.Equal(Enumerable.Range(30, 10).Concat(Enumerable.Range(0, 10).Select(i => i * 10 + 4)).Distinct().OrderBy(i => i), Enumerable.Range(0, 100).Where(i => game.bet_double[i] > 0));
        Assert.Equal(4, game.bet_double[34]);
        Assert.Equal(Enumerable.Range(0, 100).Where(i => i / 10 == 5 || i % 10 == 1), Enumerable.Range(0, 100).Where(i => game.bet_9[i] > 0));
        Assert.Equal("4", Marker(game.t_buttons[51]));
        Assert.Equal("920", game.balance_txt.text);
    }

    [Fact]
    public void RowsColumnsAndRandomPicksNeedTheWholeCostInTheBalance()
    {
        // After single 0 takes 100, 900 is left, but a row or column costs ten chips, 1000, so all
        // four are refused.
        Run("OnCoinClick 100", "OnSingleClick 0", "DoubleRowSelection 0", "DoubleColumnSelection 0", "TrippleRowSelection 0", "TrippleColumnSelection 0");
        Assert.Equal(100, game.totalbet);

        // Eleven chips cost 1100, more than the 1000 left once the single is cleared, so nothing
        // is staked, yet the pick has already cleared the board.
        Run("OnRandomClickDouble 11", "OnRandomClickTripple 11");
        Assert.Equal(0, game.totalbet);

        // Ten chips cost exactly the 1000 balance, so they are accepted and leave 0.
        Run("OnRandomClickDouble 10");
        Assert.Equal("0", game.balance_txt.text);
    }

    [Fact]
    public void ClearTakesEveryStakeOff()
    {
        // Clear on panel 1 also removes the stake on panel 5, and all 150 go back to the balance.
        Run("OnCoinClick 50", "OnSingleClick 0", "OnDoubleClick 99", "TriplePanelSelection 5", "OnTripleClick 0", "TriplePanelSelection 1", "Clear_BTN");

        Assert.Equal(0, game.bet_single.Sum() + game.bet_double.Sum() + game.bet_5.Sum());
        Assert.Empty(game.triple5_bet_list[0].slot_bet);
        Assert.Null(Marker(game.d_buttons[99]));
        Assert.Equal("", game.play.text);
        Assert.Equal("1000", game.balance_txt.text);
    }

    [Fact]
    public void DoubleDoublesEveryStakeWhileTheTotalIsBelowWhatIsLeft()
    {
        // The three stakes of 100 total 300, and Double takes the total to 600, with the triple
        // slot holding two chips.
        Run("OnCoinClick 100", "OnSingleClick 0", "OnDoubleClick 1", "OnTripleClick 2", "Double_BTN");
        Assert.Equal("600", game.play.text);
        Assert.Equal(new[] { 100, 100 }, game.triple0_bet_list[2].slot_bet);

        // The 600 total is not below the 400 left, so a second Double changes nothing.
        Run("Double_BTN");
        Assert.Equal("600", game.play.text);
        Assert.Equal("400", game.balance_txt.text);
    }

    [Fact]
    public void SoundAutoClaimAndPrintSwitch()
    {
        // The muted stub source records no clip, so "placeyourbet" is a clip played before
        // SpeakerOnOff.
        Run("SpeakerOnOff", "OnCoinClick 2");
        Assert.True(scene.speaker.mute);
        Assert.Equal("mute", game.sound_icon.GetComponent<Image>().sprite.name);
        Assert.Equal("placeyourbet", scene.speaker.lastClip.name);

        // The first toggle sets auto_claim to 1, and the next one sets it back to 2.
        Run("SpeakerOnOff", "toggle");
        Assert.Equal("unmute", game.sound_icon.GetComponent<Image>().sprite.name);
        Assert.Equal(1, game.tripple_SO.auto_claim);

        Run("toggle", "PrintOnOff");
        Assert.Equal(2, game.tripple_SO.auto_claim);
        Assert.False(game.tripple_SO.print_stat);
    }

    [Fact]
    public void CloseLoadsTheLobbyWithTheCredit()
    {
        // Closing with an unsent stake of 10 loads the LY scene and leaves the user's credit at
        // 1000.
        Run("OnCoinClick 10", "OnSingleClick 1", "CloseTripple");

        Assert.Equal("LY", SceneManager.loadedScene);
        Assert.Equal("1000", UserData.instance.userdata.usercredit);
    }
}
