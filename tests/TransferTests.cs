/*
 * Drives the transfer layer through the player. Transfer types a receiver name and ends that
 * input, which looks the name up; it types an amount and runs its change handler; then it types a
 * note and presses send. The facts check refusals made on the client, refusals from the service
 * for a wrong code or too small a balance, transfers to agents only, and the agent list tab.
 */
using Xunit;

public class TransferTests : AppTest
{
    string Transfer(string name, string money, string content = "quà")
    {
        // The order matters: the name is looked up before the amount is typed, and the change
        // handler reformats the amount, e.g. 20000 becomes "20,000".
        Run("LTransferGO.inputNameAgent=" + name, "LTransferGO.EndInput", "LTransferGO.inputMoney=" + money, "LTransferGO.InputFieldValueChange");
        return Run("LTransferGO.inputContent=" + content, "LTransferGO.ButtonChuyenClickListener");
    }

    [Fact]
    public void ToAPlayerWithTheCurrentOtp()
    {
        Start();
        Login("player1");
        Run("LMainOTP.ButtonTransferClickListener 0");
        LTransferGO transfer = Layer<LTransferGO>();
        // Pressing send with nothing filled is refused at the name first.
        Assert.Contains("notify: Tên người chơi không hợp lệ.", Run("LTransferGO.ButtonChuyenClickListener"));
        Transfer("nobody", "20000");
        // An unknown name shows gCancel, and a known name shows gCheck.
        Assert.True(transfer.gCancel.activeSelf);
        Assert.Contains("notify: Cần chuyển tối thiểu là 10,000", Transfer("player2", "9999"));
        Assert.True(transfer.gCheck.activeSelf);
        // An empty note is refused, and the amount stays formatted as 20,000.
        Assert.Contains("notify: Vui lòng nhập đầy đủ thông tin.", Transfer("player2", "20000", ""));
        Assert.Equal("20,000", transfer.inputMoney.text);
        Run("LTransferGO.ButtonHuyClickListener");
        // Cancel clears both the name and the amount and hides gCheck.
        Assert.Equal("", transfer.inputNameAgent.text + transfer.inputMoney.text);
        Assert.False(transfer.gCheck.activeSelf);

        string screen = Transfer("player2", "15000");
        // 5,000,000 − 15,000 = 4,985,000, shown both in the success text and on the main screen.
        Assert.Contains("Chuyển tiền thành công\n Số dư: 4,985,000 King", screen);
        Assert.Contains("4,985,000", Layer<LMainOTP>().txtMoney.text);
    }

    [Fact]
    public void ServerRefusesAWrongOtpAndAShortBalance()
    {
        Start();
        Login("player2");
        Run("LMainOTP.ButtonTransferClickListener 0");
        string otp = Database.Instance.GetOTP();
        Database.Instance.SetOTP("00000000");
        // The service refuses the wrong stored code, so the layer stays on top.
        Transfer("player1", "20000");
        Assert.True(IsTop(UILayerKey.LTransferGO));
        Database.Instance.SetOTP(otp);
        // With the right code, 2,000,000 is more than the 1,000,000 balance, so the service
        // refuses it and the balance is unchanged.
        Transfer("player1", "2000000");
        Assert.True(IsTop(UILayerKey.LTransferGO));
        Assert.Equal(1000000, Database.Instance.money);
    }

    [Fact]
    public void ToAnAgentLooksUpAgentsOnly()
    {
        Start();
        Login("player1");
        Assert.Contains("Chuyển King cho đại lý", Run("LMainOTP.ButtonTransferClickListener 1"));
        // On the agent tab a player's name is not found; an agent's name is, and 5,000,000 −
        // 20,000 = 4,980,000.
        Transfer("player2", "20000");
        Assert.True(Layer<LTransferGO>().gCancel.activeSelf);
        Assert.Contains("Số dư: 4,980,000 King", Transfer("agent1", "20000"));
    }

    [Fact]
    public void AgentListLoadsOnceAndPicksAnAgent()
    {
        Start();
        Login("player1");
        string screen = Run("LMainOTP.ButtonTransferClickListener 1", "LTransferGO.ButtonTabAgentClickListener 2");
        Assert.Contains("txtName: agent2", screen);
        // Neighbouring rows get different background colours.
        Assert.NotEqual(((UIAgentItem)player.Find("UIAgentItem")).imgBg.color, ((UIAgentItem)player.Find("UIAgentItem#2")).imgBg.color);
        // Picking the second agent switches the type to TransferToAgent and fills in the checked
        // name.
        Run("UIAgentItem#2.ButtonSelectAgent");
        LTransferGO transfer = Layer<LTransferGO>();
        Assert.Equal(LTransferGO.TypeTransfer.TransferToAgent, transfer.Type);
        Assert.Equal("agent2", transfer.inputNameAgent.text);
        Assert.True(transfer.gCheck.activeSelf);
        server.Stop();
        // With the service stopped, the tab still lists agent2, so the list from the first load is
        // kept.
        Assert.Contains("txtName: agent2", Run("LTransferGO.ButtonTabAgentClickListener 2"));
    }
}
