/*
 * One pooled row in the history list. LHistory fills it with either a normal or a manual
 * transaction record, and a click opens the detail layer with the record that matches the row's
 * type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHistory : MonoBehaviour
{
    public Text txtTime;
    public Text txtMoney;
    public Text txtTo;
    public Image imgGr;
    public Color[] colorGr;

    private TransactionHistoryDto data;
    private TransactionManualListDto dataManual;
    private LHistory.HistoryType type;

    public void Load(TransactionHistoryDto data, int idx, LHistory.HistoryType type)
    {
        this.data = data;
        this.type = type;

        // Even rows take colorGr[0] and odd rows colorGr[1], so colorGr needs at least two
        // entries.
        imgGr.color = colorGr[idx % 2 == 0 ? 0 : 1];

        txtTime.text = data.GetDateTime().ToString();
        txtMoney.text = Common.ConvertSubMoneyString(data.AmountChange, 3, false);
        // Both buy types show the source user; all other types show the target user.
        txtTo.text = type == LHistory.HistoryType.HistoryBuyForUser || type == LHistory.HistoryType.HistoryBuyForAgent ? data.SourceUserName : data.TargetUserName;
    }

    public void Load(TransactionManualListDto data, int idx, LHistory.HistoryType type)
    {
        this.dataManual = data;
        this.type = type;

        imgGr.color = colorGr[idx % 2 == 0 ? 0 : 1];

        txtTime.text = data.GetDateTime().ToString();
        txtMoney.text = Common.ConvertSubMoneyString(data.Amount, 3, false);
        txtTo.text = data.CreatorUserName;
    }

    public void ButtonClickListener()
    {
        // Uses the same split at HistoryProfit as LHistory. A pooled row may still hold a record
        // from an earlier load, so the type decides which record is passed on.
        if(type < LHistory.HistoryType.HistoryProfit)
            ((LHistoryDetail)UILayerController.Instance.ShowLayer(UILayerKey.LHistoryDetail)).Init(this.data, this.type);
        else
            ((LHistoryDetail)UILayerController.Instance.ShowLayer(UILayerKey.LHistoryDetail)).Init(this.dataManual);
    }
}
