/*
 * Builds small scene components on new game objects in a started scene and steps them with
 * PlayerLoop.RunFrame and player.Wait, checking the result after each step. The second fact calls
 * a request helper and a layer method directly rather than through a button, then lets the player
 * settle before checking.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : AppTest
{
    [Fact]
    public void SceneParts()
    {
        Start();
        var rotate = new GameObject("spinner").AddComponent<AutoRotate>();
        rotate.velocity = new Vector3(0, 0, 90);
        PlayerLoop.RunFrame(1);
        // Velocity times the frame time: 90 × 1 = 90 degrees.
        Assert.Equal(90, rotate.transform.localEulerAngles.z);
        rotate.StopRotate();
        PlayerLoop.RunFrame(1);
        rotate.Reload();
        // After StopRotate, Reload puts the angle back to 0.
        Assert.Equal(0, rotate.transform.localEulerAngles.z);

        var hide = new GameObject("hint").AddComponent<AutoHide>();
        hide.time = 2;
        hide.gameObject.SetActive(false);
        // Switching the object off and on starts the hide timer; 2.5 seconds exceeds the 2-second
        // time, so it is hidden.
        hide.gameObject.SetActive(true);
        player.Wait(2.5f);
        Assert.False(hide.gameObject.activeSelf);

        var degree = new GameObject("degree").AddComponent<TextDegree>();
        degree.txtDegree = degree.gameObject.AddComponent<Text>();
        degree.Init(1500);
        // A positive value gets a plus sign, separators and light green; a negative one on the
        // next line turns red.
        Assert.Equal("+1,500", degree.txtDegree.text);
        Assert.Equal(Common.ParseColor(Common.HEX_GREEN_LIGHT), degree.txtDegree.color);
        degree.Init(-5);
        Assert.Equal(Common.ParseColor(Common.HEX_RED), degree.txtDegree.color);
        degree.InitNoColor(0);
        Assert.Equal("0", degree.txtDegree.text);

        var buttonObject = new GameObject("button");
        buttonObject.SetActive(false);
        buttonObject.AddComponent<Image>();
        var button = buttonObject.AddComponent<XOButton>();
        button.sprDisable = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());
        buttonObject.SetActive(true);
        button.XOInteractable = false;
        Assert.Same(button.sprDisable, buttonObject.GetComponent<Image>().sprite);
        button.XOInteractable = true;
        // Setting XOInteractable true leaves the Image with no sprite, as it was before the button
        // was disabled.
        Assert.Null(buttonObject.GetComponent<Image>().sprite);

        UniClipboard.SetText("abc");
        Assert.Equal("abc", UniClipboard.GetText());
        new GameObject("keep").AddComponent<DestroyGameController>();

        UILayerController.Instance.ShowLoading();
        player.Wait(61);
        // ShowLoading() hides itself within 61 seconds; with false the next lines show it stays
        // up.
        Assert.False(UILayerController.Instance.loading.gameObject.activeSelf);
        UILayerController.Instance.ShowLoading(false);
        player.Wait(61);
        Assert.True(UILayerController.Instance.loading.gameObject.activeSelf);
    }

    [Fact]
    public void CallsWithNoCallerYet()
    {
        Start();
        Login("agent1");
        Run("LMainOTP.ButtonHistoryClickListener", "LMainHistory.ButtonClickListener 3");
        SendRequest.SendGetHistoryPageRequest(1, 20, WebServiceCode.Code.GetLogAgent);
        player.Settle();
        // Settle lets the direct request's reply arrive; the list then holds 18 children.
        Assert.Equal(18, Layer<LHistory>().gContent.transform.childCount);

        Run("LHistory.Close", "LMainHistory.Close", "LMainOTP.ButtonTransferClickListener 0");
        Layer<LTransferGO>().LoadAgent(LTransferGO.TypeTransfer.TransferToAgent, new MAgentItem { userName = "agent2" });
        Assert.Equal("agent2", Layer<LTransferGO>().inputNameAgent.text);
        // LoadAgent fills in the agent's name and leaves gCheck hidden.
        Assert.False(Layer<LTransferGO>().gCheck.activeSelf);
    }
}
