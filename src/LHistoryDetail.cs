/*
 * Fills a detail panel for one history entry with amount, IDs, counterpart name, note and date as
 * colored rich text. The entry is either a transfer (TransactionHistoryDto) or a manual entry
 * (TransactionManualListDto). The name kept by Init is what the copy button puts on the clipboard.
 * The retrieve button sends the entry's TransGUID, and LMainOTP handles the reply under
 * RetrieveTransfer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LHistoryDetail : UILayer
{
    public Text txtContent;

    string name;

    public Button btRetrieve;

    TransactionHistoryDto data;

    public void Init(TransactionHistoryDto data, LHistory.HistoryType type)
    {
        this.data = data;
        // Buy types show the sender's name with a "from" label; every other type shows the
        // receiver's name with a "to" label.
        name = type == LHistory.HistoryType.HistoryBuyForUser || type == LHistory.HistoryType.HistoryBuyForAgent ? data.SourceUserName : data.TargetUserName;
        string prefix = type == LHistory.HistoryType.HistoryBuyForUser || type == LHistory.HistoryType.HistoryBuyForAgent ? "\nTừ\n" : "\nĐến\n";
        bool display = ((LMainOTP)UILayerController.Instance.GetLayer(UILayerKey.LMainOTP)).isAgent;
        // Retrieve is shown only for HistorySaleForUser entries, and only when LMainOTP was set up
        // as an agent.
        btRetrieve.gameObject.SetActive(type == LHistory.HistoryType.HistorySaleForUser && display);
        txtContent.text = "Thông tin chi tiết hóa đơn" 
            + "\n\n\nSố tiền\n" + Common.FillColorString(Common.ConvertStringMoney(data.AmountChange) + " KING", Common.HEX_BLACK)
            + "\n\nMã giao dịch\n" + Common.FillColorString(data.ConvertTransID(), Common.HEX_BLACK)
            + prefix + Common.FillColorString(name, Common.HEX_BLACK)
            + "\nNội dung\n" + Common.FillColorString(data.Note, Common.HEX_BLACK)
            + "\nNgày\n" + Common.FillColorString(data.GetDateTime().ToString(), Common.HEX_BLACK);
    }

    public void Init(TransactionManualListDto data)
    {
        // Manual entries hide retrieve, whose handler reads the data field that this overload
        // leaves unset; the creator's name is the one copied.
        btRetrieve.gameObject.SetActive(false);
        name = data.CreatorUserName;
        txtContent.text = "Thông tin chi tiết hóa đơn"
            + "\n\n\nSố tiền\n" + Common.FillColorString(Common.ConvertStringMoney(data.Amount) + " KING", Common.HEX_BLACK)
            + "\n\nLoại\n" + Common.FillColorString(data.TransactionManualTypeName.ToUpper(), Common.HEX_BLACK)
            + "\nTừ\n" + Common.FillColorString(data.CreatorUserName, Common.HEX_BLACK)
            + "\nNội dung\n" + Common.FillColorString(data.Note, Common.HEX_BLACK)
            + "\nNgày\n" + Common.FillColorString(data.GetDateTime().ToString(), Common.HEX_BLACK);
    }

    public void ButtonClickListener()
    {
        // A " (U)" tag is stripped before copying, so "abc (U)" is copied as "abc".
        if (name.Contains(" (U)"))
        {
            name = name.Replace(" (U)", string.Empty);
        }
        UniClipboard.SetText(name);
        NotifyController.Instance.Init("Sao chép tên nhân vật thành công.", NotifyController.TypeNotify.Normal);
    }

    public void ButtonRetrieveClickListener()
    {
        UILayerController.Instance.ShowLoading();
        SendRequest.SendRetrieveRequest(data.TransGUID);
    }
}
