/*
 * Puts a recording layer in place of the history detail layer and drives the layer controller
 * directly to see which lifecycle calls a layer gets when it is shown, covered, uncovered and
 * cleared by GotoLogin. The recorder sits in its own namespace so it can share the real layer's
 * class name. Its call list grows across the whole test, so later checks read it by position.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Recording
{
    /// <summary>Test helper: stands in the detail layer's place and records the calls it gets.</summary>
    public class LHistoryDetail : UILayer
    {
        /// <summary>
        /// Each override only appends its name, so the list records the order of lifecycle calls.
        /// </summary>
        public List<string> calls = new List<string>();
        public override void StartLayer() { calls.Add("Start"); }
        public override void FirstLoadLayer() { calls.Add("FirstLoad"); }
        public override void ShowLayer() { calls.Add("Show"); }
        public override void ReloadLayer() { calls.Add("Reload"); }
        public override void EnableLayer() { calls.Add("Enable"); }
        public override void DisableLayer() { calls.Add("Disable"); }
        public override void OnLayerReOpenDone() { calls.Add("ReOpenDone"); }
        public override void HideLayer() { calls.Add("Hide"); }
    }
}

public class LayerTests : AppTest
{
    [Fact]
    public void StackShowsHidesAndTellsTheLayers()
    {
        Start();
        UILayerController controller = UILayerController.Instance;
        var recorder = new GameObject("LHistoryDetail").AddComponent<Recording.LHistoryDetail>();
        recorder.gameObject.SetActive(false);
        // Swaps the scene's registered layer for this key with the recorder, so ShowLayer can find
        // only the recorder.
        controller.layers.RemoveAll(l => l.Key == UILayerKey.LHistoryDetail);
        controller.layers.Add(recorder);

        Assert.Same(recorder, controller.ShowLayer(UILayerKey.LHistoryDetail));
        Assert.True(recorder.gameObject.activeSelf);
        Assert.True(controller.IsCurrentLayer(UILayerKey.LHistoryDetail));
        // A first show gives Start, then Show, then FirstLoad.
        Assert.Equal(new[] { "Start", "Show", "FirstLoad" }, recorder.calls);

        controller.ShowLayer(UILayerKey.LPopup);
        // Covering it with a popup gives Disable as the fourth call.
        Assert.Equal("Disable", recorder.calls[^1]);
        controller.HideLayer(UILayerKey.LPopup);
        // Uncovering gives Enable, Reload and ReOpenDone at indexes 4 to 6.
        Assert.Equal(new[] { "Enable", "Reload", "ReOpenDone" }, recorder.calls.GetRange(4, 3));

        controller.ShowLayer(UILayerKey.LLogin);
        Assert.True(controller.IsCurrentLayer(UILayerKey.LLogin));
        controller.ShowLayer(UILayerKey.LHistoryDetail);
        // Putting LLogin on top and then showing the already opened detail add no calls, so the
        // count stays at 7.
        Assert.Equal(7, recorder.calls.Count);

        controller.GotoLogin();
        // GotoLogin sends Hide as call 8, deactivates the object and leaves only LLogin to be
        // found.
        Assert.Equal("Hide", recorder.calls[^1]);
        Assert.False(recorder.gameObject.activeSelf);
        Assert.Null(controller.GetLayer(UILayerKey.LHistoryDetail));
        Assert.NotNull(controller.GetLayer<LLogin>());

        controller.ShowLayer(UILayerKey.LHistoryDetail);
        // Shown again after being cleared, it gets only Show, with no second Start or FirstLoad.
        Assert.Equal(new[] { "Show" }, recorder.calls.GetRange(8, recorder.calls.Count - 8));
    }
}
