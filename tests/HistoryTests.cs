/*
 * Drives the history screens through the player and counts rows in the rendered screen text. The
 * first fact checks that only an agent sees the history entry, then checks paging and category
 * switching. The second opens a row's detail to check copying the other party's name and which
 * rows offer a recall.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HistoryTests : AppTest
{
    static int Rows(string screen)
    {
        // Each rendered row shows its txtTo field under its object path, so counting "/txtTo: "
        // counts rows.
        return Regex.Matches(screen, "/txtTo: ").Count;
    }

    [Fact]
    public void HistoryIsForAgentsAndPagesRoundUp()
    {
        Start();
        Login("player1");
        Assert.False(Layer<LMainOTP>().gHistory.activeSelf);
        Run("LMainOTP.ButtonOutAccClickListener");
        Login("agent1");
        Assert.True(Layer<LMainOTP>().gHistory.activeSelf);
        // Category 3 gives 8 rows on page one and 4 on page two, shown as 1/2: 12 rows at 8 a page
        // round up to 2 pages.
        string screen = Run("LMainOTP.ButtonHistoryClickListener", "LMainHistory.ButtonClickListener 3");
        Assert.Contains("txtPage: 1/2", screen);
        Assert.Equal(8, Rows(screen));
        screen = Run("XOPageController.ButtonNextClickListener");
        Assert.Contains("txtPage: 2/2", screen);
        Assert.Equal(4, Rows(screen));
        // Next on the last page stays there, still 4 rows.
        Assert.Equal(4, Rows(Run("XOPageController.ButtonNextClickListener")));
        // Closing the list and picking category 6 loads a separate list of 2 rows.
        screen = Run("LHistory.Close", "LMainHistory.ButtonClickListener 6");
        Assert.Equal(2, Rows(screen));
        Assert.Contains("txtTo: admin", screen);
    }

    [Fact]
    public void DetailCopiesTheNameAndRecallsOnlyAUserSale()
    {
        Start();
        Login("agent1");
        // Opens the detail of the first row in category 3.
        Run("LMainOTP.ButtonHistoryClickListener", "LMainHistory.ButtonClickListener 3", "UIHistory.ButtonClickListener");
        // The same detail layer object is reused on each opening, so the later checks on detail
        // see the reopened layer.
        LHistoryDetail detail = Layer<LHistoryDetail>();
        Assert.True(detail.btRetrieve.gameObject.activeSelf);
        Assert.Contains("clipboard: player2\n", Run("LHistoryDetail.ButtonClickListener"));
        Assert.Contains("Thu hồi giao dịch thành công", Run("LHistoryDetail.ButtonRetrieveClickListener"));

        // OK closes the success popup; the first row of category 1 offers no recall.
        Run("LPopup.ButtonOkClickListener", "LHistoryDetail.Close", "LHistory.Close", "LMainHistory.ButtonClickListener 1", "UIHistory.ButtonClickListener");
        Assert.False(detail.btRetrieve.gameObject.activeSelf);
        Assert.Contains("clipboard: agent2\n", Run("LHistoryDetail.ButtonClickListener"));
        Run("LHistoryDetail.Close", "LHistory.Close", "LMainHistory.ButtonClickListener 6", "UIHistory.ButtonClickListener");
        Assert.False(detail.btRetrieve.gameObject.activeSelf);
        // The category 6 row shows the uppercase manual-transaction heading in its content.
        Assert.Contains("GIAO DỊCH THỦ CÔNG", detail.txtContent.text);
    }
}
