/*
 * A paged history screen for one saved account. Init sets the page count and the first page of
 * data, then LoadHistory or LoadHistoryManual fills gContent with pooled UIHistory rows. Choosing
 * a page sends a web request. Its response comes through the WebServiceController event, which the
 * layer handles only between ShowLayer and HideLayer, and it replaces the held data before the
 * rows are rebuilt. The type decides the data shape: HistoryProfit and above use the manual record
 * and endpoint.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LHistory : UILayer
{
    [Header("--------------------------------------------------")]
    [Space(40)]
    public XOPageController xoPageController;
    public XOObjectPoolManager xoUserPoolManager;

    public GameObject gContent;

    public HistoryType type;

    private DLocalModel acc;

    private WSHistoryTransferData history;
    private WSHistoryTransferManualData historyManual;

    public enum HistoryType
    {
        HistorySaleForAgent = 1,
        HistoryBuyForAgent = 2,
        HistorySaleForUser = 3,
        HistoryBuyForUser = 4,
        HistoryProfit = 5,
        HistoryTransactionManual = 6,
    }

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

    public override void DisableLayer()
    {
        base.DisableLayer();
    }

    public override void HideLayer()
    {
        base.HideLayer();

        WebServiceController.Instance.OnWebServiceResponse -= OnWebServiceResponse;
    }

    public void OnSelectPage(int page)
    {
        UILayerController.Instance.ShowLoading();
        // Asks for 8 rows per page, matching the divide by 8 in Init. Types 5 and 6 call
        // GetLogAgentManual, and lower types call GetLogAgent. Init must have set acc first.
        SendRequest.SendGetHistoryRequest(acc.userId, this.type, acc.userName, acc.token, 8, page, type >= HistoryType.HistoryProfit ? WebServiceCode.Code.GetLogAgentManual : WebServiceCode.Code.GetLogAgent);
    }

    private void OnWebServiceResponse(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData)
    {
        // Both codes hide the loading indicator even on failure. Only an OK status replaces the
        // data and redraws, so a failed page request keeps the previous rows on screen.
        switch (code)
        {
            case WebServiceCode.Code.GetLogAgent:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    this.history = JsonUtility.FromJson<WSHistoryTransferData>(data);
                    LoadHistory();
                }
                break;
            case WebServiceCode.Code.GetLogAgentManual:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    this.historyManual = JsonUtility.FromJson<WSHistoryTransferManualData>(data);
                    LoadHistoryManual();
                }
                break;
        }
    }

    public void Init(HistoryType type, WSHistoryTransferData history, DLocalModel acc)
    {
        this.type = type;
        this.history = history;
        this.acc = acc;

         // Rounds up: a Count of 17 gives 17 / 8 = 2.125, so 3 pages, and a Count of 0 gives 0
         // pages.
         xoPageController.InitPage(Mathf.CeilToInt(this.history.Count / 8f), OnSelectPage);

        LoadHistory();
    }

    private void LoadHistory()
    {
        // Every row goes back to the pool first, so no rows from the previous page remain; a page
        // with no entries shows an empty list.
        xoUserPoolManager.GiveBackAll();
        if (this.history.Entities == null || this.history.Entities.Count <= 0)
        {
            return;
        }
        // The running index lets UIHistory alternate row colours.
        int idx = 0;
        foreach(var data in this.history.Entities)
        {
            UIHistory uIHistory = xoUserPoolManager.BorrowObject<UIHistory>();
            uIHistory.Load(data, idx, this.type);
            uIHistory.transform.SetParent(gContent.transform);
            uIHistory.gameObject.SetActive(true);

            idx++;
        }
    }
    public void Init(HistoryType type, WSHistoryTransferManualData history, DLocalModel acc)
    {
        this.type = type;
        this.historyManual = history;
        this.acc = acc;

        xoPageController.InitPage(Mathf.CeilToInt(this.historyManual.Count / 8f), OnSelectPage);

        LoadHistoryManual();
    }

    private void LoadHistoryManual()
    {
        xoUserPoolManager.GiveBackAll();
        if (this.historyManual.Entities == null || this.historyManual.Entities.Count <= 0)
        {
            return;
        }
        int idx = 0;
        foreach (var data in this.historyManual.Entities)
        {
            UIHistory uIHistory = xoUserPoolManager.BorrowObject<UIHistory>();
            uIHistory.Load(data, idx, this.type);
            uIHistory.transform.SetParent(gContent.transform);
            uIHistory.gameObject.SetActive(true);

            idx++;
        }
    }
}
