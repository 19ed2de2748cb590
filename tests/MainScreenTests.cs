/*
 * Checks the main screen after login: the eight-digit code it shows and copies, the balance text
 * and the periodic session check, the lock toggle, signing out, and the rows of saved accounts.
 * Expected codes come from ApiServer.ComputeOtp with the current UTC time and the account's user
 * name, device id, OTP value and token. Time-based behaviour is driven with player.Wait, which
 * lets that much frame time pass.
 */
using System;
using UnityEngine;
using Xunit;

public class MainScreenTests : AppTest
{
    static string Expected(DLocalModel acc)
    {
        return ApiServer.ComputeOtp(DateTime.UtcNow, acc.userName, acc.deviceId, acc.OTP, acc.token);
    }

    [Fact]
    public void OtpIsTheAccountsEightDigitsForThisMinuteAndCopies()
    {
        // Waits out the last seconds of a minute, so login and the comparison fall in the same
        // minute and the shown and expected codes come from the same time.
        while (DateTime.UtcNow.Second > 55)
        {
            System.Threading.Thread.Sleep(200);
        }
        Start();
        Login("player1");
        LMainOTP main = Layer<LMainOTP>();
        DLocalModel acc = Database.Instance.dLocal.curAcc;
        Assert.Equal(Expected(acc), main.txtOTP.text);
        Assert.Contains("notify: Sao chép thành công.", Run("LMainOTP.ButtonClickClistner"));
        Assert.Equal(main.txtOTP.text, GUIUtility.systemCopyBuffer);

        // Another account gives another code; a short hash is padded on the left.
        var other = new DLocalModel { userName = "x", deviceId = acc.deviceId, OTP = acc.OTP, token = acc.token };
        // Tries user0, user1 and so on until the expected code starts with 0, so the checks below
        // cover the left padding to eight digits.
        for (int i = 0; !Expected(other).StartsWith("0"); i++)
        {
            other.userName = "user" + i;
        }
        main.Init(other, false);
        Assert.NotEqual(Expected(acc), main.txtOTP.text);
        Assert.Equal(Expected(other), main.txtOTP.text);
        Assert.Equal(8, main.txtOTP.text.Length);

        // Clearing the text and letting 61 seconds pass shows that the code is drawn again on its
        // own within a minute.
        main.txtOTP.text = "";
        player.Wait(61);
        Assert.Equal(Expected(other), main.txtOTP.text);
    }

    [Fact]
    public void BalanceIsShortFromE13AndTheSessionCheckUpdatesIt()
    {
        Start();
        Login("player1");
        LMainOTP main = Layer<LMainOTP>();
        // 2e13 is shown short as 20T, while UpdateMoney(1) writes the full label.
        main.OnUserUpdateEvent(2e13);
        Assert.Contains("20T", main.txtMoney.text);
        main.UpdateMoney(1);
        Assert.Equal("Số dư: 1", main.txtMoney.text);
        // After 300 seconds the session check has fetched the service's balance of 5,000,000.
        player.Wait(300);
        Assert.Contains("5,000,000", main.txtMoney.text);
    }

    [Fact]
    public void RefusedSessionCheckRemovesTheAccount()
    {
        Start();
        Login("player1");
        // The token is changed only in memory; the next session check is refused, the main layer
        // closes and the saved accounts are emptied.
        Database.Instance.dLocal.curAcc.token = "bad";
        player.Wait(300);
        Assert.Contains("Phiên đăng nhập đã hết hạn", player.Screen());
        Assert.Null(Layer<LMainOTP>());
        Assert.Empty(Database.Instance.dLocal.dLocalModel);
    }

    [Fact]
    public void LockFlipsOnlyWhenConfirmed()
    {
        Start();
        Login("player1");
        LMainOTP main = Layer<LMainOTP>();
        Assert.Contains("MỞ KHÓA", Run("LMainOTP.ButtonLockClickListener"));
        Run("LPopup.ButtonCancelClickListener");
        // Cancelling leaves the first lock sprite in place.
        Assert.Same(main.sprLock[0], main.imgLock.sprite);
        Assert.Contains("Khóa tài khoản thành công", Run("LMainOTP.ButtonLockClickListener", "LPopup.ButtonOkClickListener"));
        Assert.Same(main.sprLock[1], main.imgLock.sprite);
        // Once locked, the next press asks with the other wording, shown as the word between tags.
        Assert.Contains(">KHÓA<", Run("LPopup.ButtonOkClickListener", "LMainOTP.ButtonLockClickListener"));
    }

    [Fact]
    public void SignOutRemovesTheAccountAndShowsLogin()
    {
        Start();
        Login("player1");
        Run("LMainOTP.ButtonOutAccClickListener");
        Assert.True(IsTop(UILayerKey.LLogin));
        // Sign-out removes the saved account, so a restart also stays on the login layer.
        Assert.Empty(Database.Instance.dLocal.dLocalModel);
        Start();
        Assert.True(IsTop(UILayerKey.LLogin));
    }

    [Fact]
    public void AddedAccountJoinsTheRowsAndRowsCanBeRemoved()
    {
        Start();
        Login("player1");
        Assert.Contains("notify: Vui lòng nhập đầy đủ thông tin!!!", Run("LMainOTP.ButtonAddAccClickListener", "LLoginSub.ButtonLoginClickListener"));
        // The sub-login follows the same steps as the main login: a wrong password, then a
        // captcha, then a code field.
        Run("LLoginSub.inpUsername=agent1", "LLoginSub.inpPass=wrong", "LLoginSub.ButtonLoginClickListener");
        Assert.Contains("gCapcha/imgCapcha: 120x40", Run("LLoginSub.inpPass=123456", "LLoginSub.ButtonLoginClickListener"));
        Assert.Contains("gOTP/inpOTP", Run("LLoginSub.inpCapcha=" + server.LastCode, "LLoginSub.ButtonLoginClickListener"));
        Run("LLoginSub.inpOTP=" + server.LastCode, "LLoginSub.ButtonLoginOTPClickListener");
        Assert.Equal(2, Database.Instance.dLocal.dLocalModel.Count);

        LMainOTP main = Layer<LMainOTP>();
        Assert.False(main.scroll.activeSelf);
        string rows = Run("LMainOTP.ButtonShowClickListner");
        // The current account's name is yellow and any other account's name is white.
        Assert.Contains("txtName: <color=#FFD800>player1</color>", rows);
        Assert.Contains("txtName: <color=#FFFFFF>agent1</color>", rows);
        Run("LMainOTP.ButtonLoadClickListener true");
        Assert.True(main.animLoad.GetBool("isLoad"));

        // "#2" picks the second object with that name, agent1's row; pressing it drops the row and
        // its saved entry.
        Assert.DoesNotContain("agent1", Run("ButtonItemOTP#2.ButtonItemClickListener"));
        Assert.Single(Database.Instance.dLocal.dLocalModel);

        // Removals are saved: a new start keeps them.
        Start();
        Assert.Equal("player1", Assert.Single(Database.Instance.dLocal.dLocalModel).userName);
        main = Layer<LMainOTP>();
        // Removing the only row, the current account, goes to login and clears isLoad; the next
        // start finds nothing saved.
        Run("LMainOTP.ButtonShowClickListner", "LMainOTP.ButtonLoadClickListener true", "ButtonItemOTP.ButtonItemClickListener");
        Assert.True(IsTop(UILayerKey.LLogin));
        Assert.False(main.animLoad.GetBool("isLoad"));
        Start();
        Assert.True(IsTop(UILayerKey.LLogin));
        Assert.Empty(Database.Instance.dLocal.dLocalModel);
    }
}
