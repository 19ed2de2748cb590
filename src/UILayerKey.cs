/// <summary>
/// One key per layer; each name equals its layer class.
/// </summary>
public enum UILayerKey
{
    LLogin,
    LLoginSub,
    LMainOTP,
    LPopUpOTP,
    LMainHistory,
    LHistory,
    LHistoryDetail,
    LTransferGO,
    LPopup,
}
