/*
 * Runs each login path through the player against the test's service and checks the rendered
 * screen text, Database.Instance and the saved local database file. A second Start in one test
 * restarts over the same data directory, which is how the tests check what a saved account does at
 * the next start. Some flows need a code the service last issued, read from server.LastCode.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests : AppTest
{
    [Fact]
    public void SavedAccountLogsInByItselfAtStart()
    {
        Start();
        Login("player1");
        // The restart uses the saved account and reaches the main screen with its display name,
        // with nothing typed.
        Assert.Contains("Người Chơi 1", Start());
        Assert.True(IsTop(UILayerKey.LMainOTP));
    }

    [Fact]
    public void OfflineStartOffersARetry()
    {
        // Offline at start shows the update error. Reachability is restored before OK so the retry
        // gets through, and it ends on the login layer.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Contains("Có lỗi khi cập nhật dữ liệu!", Start());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("LPopup.ButtonOkClickListener");
        Assert.True(IsTop(UILayerKey.LLogin));
    }

    [Fact]
    public void NewerAndroidVersionCannotBePassed()
    {
        Settings("\"android_version\":\"2.0.1\",\"content_download\":\"Có bản mới\",");
        Assert.Contains("Có bản mới", Start());
        // The version message comes back after OK and the popup stays on top, so the update cannot
        // be passed.
        Assert.Contains("Có bản mới", Run("LPopup.ButtonOkClickListener"));
        Assert.True(IsTop(UILayerKey.LPopup));
    }

    [Fact]
    public void PasswordLoginOpensTheMainScreenAndSavesTheAccount()
    {
        Start();
        string screen = Login("player1");
        // The player's screen text names the top layer on a "| top: " line.
        Assert.Contains("| top: LMainOTP", screen);
        Assert.Matches("txtOTP: [0-9]{8}\n", screen);
        Assert.Contains("Người Chơi 1", screen);
        Assert.Contains("5,000,000", screen);
        // The saved file under the data directory holds the account by user name.
        Assert.Contains("\"userName\":\"player1\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, Database.KEY_LOCALDATABASE)));
        Assert.Equal("1001", Assert.Single(Database.Instance.dLocal.users).id);
    }

    [Fact]
    public void LoginToASavedAccountLeavesOneFreshEntryOfIt()
    {
        Start();
        Login("player1");
        // A key the server no longer takes: the next start's login is refused.
        Database.Instance.dLocal.curAcc.token = "bad";
        Database.Instance.SaveLocalData();
        // This restart's saved login is refused; player2 then logs in and signs out.
        Start();
        Login("player2");
        Run("LMainOTP.ButtonOutAccClickListener");
        // No current account left: player1's entry is still saved.
        Login("player1");
        // Logging in to the saved player1 leaves one entry, and that entry is the current account
        // object itself.
        Assert.Same(Database.Instance.dLocal.curAcc, Assert.Single(Database.Instance.dLocal.dLocalModel));

        Database.Instance.dLocal.curAcc.token = "bad";
        Database.Instance.SaveLocalData();
        Start();
        // With a bad key again, the restart falls back to the login layer.
        Assert.True(IsTop(UILayerKey.LLogin));
        Login("player1");
        DLocalModel saved = Assert.Single(Database.Instance.dLocal.dLocalModel);
        Assert.Same(Database.Instance.dLocal.curAcc, saved);
        // The stale entry is replaced by one holding a new token, not joined by a second.
        Assert.NotEqual("bad", saved.token);
    }

    [Fact]
    public void EmptyFieldsAndAWrongPasswordAreRefused()
    {
        Start();
        Assert.Contains("notify: Vui lòng nhập đầy đủ thông tin!!!", Login("player1", ""));
        Login("player1", "wrong");
        Assert.True(IsTop(UILayerKey.LLogin));
        // A wrong password keeps the login layer on top and sets no current account.
        Assert.Null(Database.Instance.dLocal.curAcc);
    }

    [Fact]
    public void CaptchaIsAskedAfterAFailedTry()
    {
        Start();
        Login("player1", "wrong");
        // After one failed try the next try shows the captcha image instead of logging in.
        string screen = Login("player1");
        Assert.Contains("gCapcha/imgCapcha: 120x40", screen);
        Assert.Contains("notify: Vui lòng nhập capcha!!!", Run("LLogin.ButtonLoginClickListener"));
        // The captcha is typed in lower case; after the CapchaInput handler the field equals
        // server.LastCode exactly.
        Run("LLogin.inpCapcha=" + server.LastCode.ToLower(), "LLogin.CapchaInput");
        Assert.Equal(server.LastCode, Layer<LLogin>().inpCapcha.text);
        Assert.Contains("| top: LMainOTP", Run("LLogin.ButtonLoginClickListener"));
    }

    [Fact]
    public void PhoneConfirmationShowsTheImageThenLogsIn()
    {
        Start();
        // phoneuser must confirm a phone, shown with an image; an empty number is refused, a
        // filled one logs in.
        Assert.Contains("gAuthorImg/imgAuthor: 120x40", Login("phoneuser"));
        Assert.Contains("notify: Vui lòng nhập đầy đủ thông tin!!!", Run("LLogin.ButtonConfirmPhoneClickListener"));
        Run("LLogin.inputAuthor=0966666666", "LLogin.ButtonConfirmPhoneClickListener");
        Assert.True(IsTop(UILayerKey.LMainOTP));
    }

    [Fact]
    public void SmsCodePopupLogsInWithTheRightCode()
    {
        Start();
        Assert.Contains("| top: LPopUpOTP", Login("smsuser"));
        Assert.Contains("notify: Vui lòng nhập đầy đủ thông tin!!!", Run("LPopUpOTP.ButtonConfirmClickListener"));
        // A wrong code keeps the code popup on top; the code the service issued then logs in.
        Run("LPopUpOTP.inpOTP=000", "LPopUpOTP.ButtonConfirmClickListener");
        Assert.True(IsTop(UILayerKey.LPopUpOTP));
        Assert.Contains("Người Dùng SMS", Run("LPopUpOTP.inpOTP=" + server.LastCode, "LPopUpOTP.ButtonConfirmClickListener"));
    }

    [Fact]
    public void FacebookLogin()
    {
        Start();
        // The Facebook button logs in with no fields filled.
        Assert.Contains("Người Dùng Facebook", Run("LLogin.ButtonLoginFBClickListener"));
    }
}
