/*
 * Shows the history menu for one account handed over by LMainOTP. A button picks a
 * LHistory.HistoryType and sends a request, and the reply opens LHistory with that type, the
 * parsed data and the account. Transfer-log replies (GetLogAgent) and manual-log replies
 * (GetLogAgentManual) parse into different types. The handler is attached from ShowLayer to
 * HideLayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class LMainHistory : UILayer
{
    DLocalModel acc;

    /// <summary>
    /// Kept between request and reply, so a second click before the reply changes the type LHistory
    /// receives.
    /// </summary>
    LHistory.HistoryType type;

    public Text txtName;

    public override void StartLayer()
    {
        base.StartLayer();
    }

    public override void ShowLayer()
    {
        base.ShowLayer();
        WebServiceController.Instance.OnWebServiceResponse += OnWebServiceResponse;
    }

    public override void ReloadLayer()
    {
        base.ReloadLayer();
    }

    public override void EnableLayer()
    {
        base.EnableLayer();
    }

    public override void OnLayerReOpenDone()
    {
        base.OnLayerReOpenDone();
    }

    public override void DisableLayer()
    {
        base.DisableLayer();
    }

    public override void HideLayer()
    {
        base.HideLayer();
        WebServiceController.Instance.OnWebServiceResponse -= OnWebServiceResponse;
    }

    private void OnWebServiceResponse(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData)
    {
        switch (code)
        {
            case WebServiceCode.Code.GetLogAgent:
                {
                    UILayerController.Instance.HideLoading();
                    // A reply that arrives after another layer has come on top is dropped, though
                    // loading is still hidden.
                    if (status == WebServiceStatus.Status.OK && UILayerController.Instance.IsCurrentLayer(UILayerKey.LMainHistory))
                    {
                        WSHistoryTransferData response = JsonUtility.FromJson<WSHistoryTransferData>(data);
                        ((LHistory)UILayerController.Instance.ShowLayer(UILayerKey.LHistory)).Init(type, response, acc);
                    }
                }
                break;
            case WebServiceCode.Code.GetLogAgentManual:
                {
                    UILayerController.Instance.HideLoading();
                    if (status == WebServiceStatus.Status.OK && UILayerController.Instance.IsCurrentLayer(UILayerKey.LMainHistory))
                    {
                        WSHistoryTransferManualData response = JsonUtility.FromJson<WSHistoryTransferManualData>(data);
                        ((LHistory)UILayerController.Instance.ShowLayer(UILayerKey.LHistory)).Init(type, response, acc);
                    }
                }
                break;
        }
    }

    public void Init(DLocalModel acc)
    {
        this.acc = acc;
        // Only the display name is shown; the id, name and token are kept for the requests.
        txtName.text = acc.lastname;
    }

    public void ButtonClickListener(int idx)
    {
        // idx is cast straight to the enum, so each button must pass the numeric value of its
        // type.
        type = (LHistory.HistoryType)idx;
        UILayerController.Instance.ShowLoading();
        // Asks for page 1 with 8 rows; types below HistoryProfit use the transfer log and the
        // others the manual log.
        SendRequest.SendGetHistoryRequest(acc.userId, type, acc.userName, acc.token, 8, 1, type < LHistory.HistoryType.HistoryProfit ? WebServiceCode.Code.GetLogAgent : WebServiceCode.Code.GetLogAgentManual);
    }
}
