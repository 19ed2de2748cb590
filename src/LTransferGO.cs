/*
 * Lets the player move King currency to another player or to an agent, or browse an agent list,
 * all in one layer whose mode is Type. Init, LoadData, LoadAgent and tab clicks set Type and call
 * Reload, which resets the inputs and shows the widgets that mode uses. When name entry ends, a
 * FindUser or FindAgent lookup is sent, and its reply toggles gCheck or gCancel. The confirm
 * button then sends a transfer request. OnWebServiceResponse, subscribed only while the layer is
 * shown, handles lookup, transfer and agent-list replies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTransferGO : UILayer
{
    /// <summary>
    /// The numeric values double as tab indices, because SelectButton casts the int it receives
    /// straight to this enum.
    /// </summary>
    public enum TypeTransfer
    {
        TransferToUser = 0,
        TransferToAgent = 1,
        Agent = 2,
    }
    /// <summary>
    /// Result of the last FindUser or FindAgent reply; in TransferToUser mode its data.userId is
    /// the transfer target.
    /// </summary>
    private MCheckAgent mCheck;
    private double money;
    [Space(20)]
    private string inputOld = "";

    public TypeTransfer Type = TypeTransfer.TransferToUser;
    public Image imgIcon;
    public List<Image> imgButton;
    public Sprite[] sprIcon;
    public Sprite[] selectButton;
    public Text txtTitle;
    public GameObject gTab;

    public GameObject txtTile;
    public GameObject gCheck;
    public GameObject gCancel;
    public GameObject gTitleAgent;
    public GameObject btCancel;
    public GameObject btOK;
    public InputField inputNameAgent;
    public InputField inputMoney;
    public InputField inputContent;

    public LoopVerticalScrollRect scroll;

    /// <summary>
    /// Agent list from the first GetAllAgent reply; while it is non-null, SelectTab reshows the
    /// list instead of requesting it again.
    /// </summary>
    private MAgentData mAgentData;

    public override void StartLayer()
    {
        base.StartLayer();
       
    }
    public override void ShowLayer()
    {
        base.ShowLayer();
        // Subscribing here and unsubscribing in HideLayer limits reply handling to the time the
        // layer is shown; a Show without a matching Hide would add the handler twice.
        WebServiceController.Instance.OnWebServiceResponse += OnWebServiceResponse;
    }
    public override void HideLayer()
    {
        base.HideLayer();
        WebServiceController.Instance.OnWebServiceResponse -= OnWebServiceResponse;
    }
    void OnWebServiceResponse(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData)
    {
        // Lookup replies from either mode share one path, and so do both transfer replies.
        switch (code)
        {
            case WebServiceCode.Code.FindUser:
            case WebServiceCode.Code.FindAgent:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    // LoadCheck then shows gCheck when the reply's error is 0 and gCancel
                    // otherwise.
                    mCheck = JsonUtility.FromJson<MCheckAgent>(data);
                    LoadCheck(mCheck);
                }
                else
                {
                    UILayerController.Instance.HideLoading();
                }
                break;
            case WebServiceCode.Code.TransferGOToUser:
            case WebServiceCode.Code.TransferGOToAgent:
                      UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    WSBaseResponse mBaseResponse = JsonUtility.FromJson<WSBaseResponse>(baseData);
                    // Status OK alone is not success: the base envelope's error must also be 0
                    // before the layer closes and the balance in Database is replaced with
                    // userMoney.
                    if (mBaseResponse.error == 0)
                    {
                        UILayerController.Instance.HideLayer(UILayerKey.LTransferGO);
                        MPurchase mData = JsonUtility.FromJson<MPurchase>(data);
                        Database.Instance.UserUpdateMoney(mData.userMoney);
                        LPopup.OpenPopup("THÔNG BÁO", mBaseResponse.message + "\n Số dư: " + Common.ConvertStringMoney(mData.userMoney) + " King", -1f);
                    }
                }
                break;
            case WebServiceCode.Code.GetAllAgent:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    // The agent list is read from baseData after Common.ConvertJsonDatas, not from
                    // data.
                    mAgentData = JsonUtility.FromJson<MAgentData>(Common.ConvertJsonDatas(baseData));
                    scroll.gameObject.SetActive(true);
                    scroll.Load(mAgentData.datas, true);
                }
                break;
        }
    }
    public void ButtonChuyenClickListener()
    {
        // Clicks are ignored unless this layer is the current one in UILayerController.
        if (!UILayerController.Instance.IsCurrentLayer(UILayerKey.LTransferGO)) return;

        // gCheck is shown only by a successful lookup reply or by LoadData, so a name that failed
        // or was never checked is rejected here.
        if (!gCheck.activeSelf)
        {
            NotifyController.Instance.Init("Tên người chơi không hợp lệ.", NotifyController.TypeNotify.Error);
            return;
        }
        if (string.IsNullOrEmpty(inputNameAgent.text) || string.IsNullOrEmpty(inputMoney.text) || string.IsNullOrEmpty(inputContent.text))
        {
            NotifyController.Instance.Init("Vui lòng nhập đầy đủ thông tin.", NotifyController.TypeNotify.Error);
            return;
        }
        // The text is parsed with Common.GetInputFieldNumber, so the money-formatted text that
        // InputFieldValueChange writes is read back as a number; any amount below 10000 is refused
        // before a request goes out.
        money = Common.GetInputFieldNumber(inputMoney.text);
        if (money < 10000)
        {
            NotifyController.Instance.Init("Cần chuyển tối thiểu là 10,000", NotifyController.TypeNotify.Error);
            return;
        }       
       UILayerController.Instance.ShowLoading();
        // No request is sent for Agent mode, where Reload hides the OK button.
        switch (Type)
        {
            case TypeTransfer.TransferToUser:
               
                // inputOld, the name last looked up, is sent rather than the live field text,
                // together with the OTP kept in Database.
                SendRequest.SendTransferGoUserRequest(mCheck.data.userId, inputOld, money, Database.Instance.GetOTP(), inputContent.text);
                break;
            case TypeTransfer.TransferToAgent:
                
                SendRequest.SendTransferGoAgentRequest(inputOld, money, Database.Instance.GetOTP(), inputContent.text);
                break;
        }
    }

    /// <summary>
    /// Clears the form and both markers; inputOld is reset so that the next EndInput looks the name
    /// up again, even if it is the same name.
    /// </summary>
    public void ButtonHuyClickListener()
    {
        inputNameAgent.text = "";
        inputMoney.text = "";
        inputContent.text = "";
        inputOld = "";
        gCheck.SetActive(false);
        gCancel.SetActive(false);
    }

    public void EndInput()
    {
        if (inputOld.Equals(inputNameAgent.text))
        {
            return;
        }
        inputOld = inputNameAgent.text;
        CheckAgent(inputNameAgent.text);
    }

    public void CheckAgent(string name)
    {
        switch (Type)
        {
            case TypeTransfer.TransferToUser:
                // An empty name just hides both markers and sends no request.
                if (string.IsNullOrEmpty(name))
                {
                    gCancel.SetActive(false);
                    gCheck.SetActive(false);
                    return;
                }
                // Both markers are hidden while the lookup is in flight, so the confirm button
                // rejects input until the reply arrives.
                gCancel.SetActive(false);
                gCheck.SetActive(false);
                UILayerController.Instance.ShowLoading();
                SendRequest.SendFindUserRequest(inputNameAgent.text);
                break;
            case TypeTransfer.TransferToAgent:
                if (string.IsNullOrEmpty(name))
                {
                    gCancel.SetActive(false);
                    gCheck.SetActive(false);
                    return;
                }
                gCancel.SetActive(false);
                gCheck.SetActive(false);
                UILayerController.Instance.ShowLoading();
                SendRequest.SendFindAgentRequest(inputNameAgent.text);
                break;
        }
    }

    public void LoadCheck(MCheckAgent check)
    {
        gCancel.SetActive(check.error != 0);
        gCheck.SetActive(check.error == 0);
    }

    /// <summary>
    /// Keeps the amount field formatted as money on each edit. An empty field becomes "0";
    /// otherwise the parsed number is re-rendered with Common.ConvertStringMoney and the caret is
    /// moved to the end, so typing continues after the reformatted text.
    /// </summary>
    public void InputFieldValueChange()
    {
        if (string.IsNullOrEmpty(inputMoney.text))
        {
            inputMoney.text = 0 + "";
        }
        else
        {
            double number = Common.GetInputFieldNumber(inputMoney.text);
            inputMoney.text = Common.ConvertStringMoney(number);
            inputMoney.MoveTextEnd(false);
        }
    }

    public void ButtonTabAgentClickListener(int type)
    {
        SelectButton(type);
    }

    /// <summary>
    /// Sets the mode from outside. Only TransferToUser takes the first title and icon; every other
    /// mode uses the agent ones.
    /// </summary>
    public void Init(TypeTransfer type)
    {
        Type = type;
        txtTitle.text = type == TypeTransfer.TransferToUser ? "Chuyển King cho người chơi" : "Chuyển King cho đại lý";
        imgIcon.sprite = sprIcon[type == TypeTransfer.TransferToUser ? 0 : 1];
        scroll.gameObject.SetActive(false);
        Reload();
        SelectTab();
    }
    /// <summary>
    /// Fills the agent transfer form with a name chosen from the list. gCheck is set directly, so
    /// no lookup is made and mCheck is left as it was.
    /// </summary>
    public void LoadData(string name)
    {
        Type = TypeTransfer.TransferToAgent;
        Reload();
        SelectTab();
        inputOld = name;
        inputNameAgent.text = name;
        gCheck.SetActive(true);
    }
    public void LoadAgent(TypeTransfer type, MAgentItem mData = null)
    {
        Type = type;
        Reload();
        if(mData != null)
        {
            inputNameAgent.text = mData.userName;
        }
    }
    /// <summary>
    /// Resets the inputs and markers, then shows controls by mode: Agent hides all inputs and
    /// buttons and shows gTitleAgent, while TransferToUser hides the tab bar and shows txtTile. The
    /// agent list scroll is hidden in every mode here.
    /// </summary>
    public void Reload()
    {
        inputOld = "";
        gCancel.SetActive(false);
        gCheck.SetActive(false);

        btCancel.SetActive(Type != TypeTransfer.Agent);
        btOK.SetActive(Type != TypeTransfer.Agent);
        inputContent.gameObject.SetActive(Type != TypeTransfer.Agent);
        inputContent.text = "";
        inputMoney.gameObject.SetActive(Type != TypeTransfer.Agent);
        inputMoney.text = "";
        inputNameAgent.gameObject.SetActive(Type != TypeTransfer.Agent);
        inputNameAgent.text = "";

        txtTile.SetActive(Type == TypeTransfer.TransferToUser);
        gTab.SetActive(Type != TypeTransfer.TransferToUser);
        gTitleAgent.SetActive(Type == TypeTransfer.Agent);

        scroll.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies tab visuals and mode-specific loading, and TransferToUser changes nothing here.
    /// Agent mode fetches the list only on first use.
    /// </summary>
    void SelectTab()
    {
        switch (Type)
        {
            case TypeTransfer.TransferToUser:
                break;
            case TypeTransfer.TransferToAgent:                
                // selectButton[0] goes to the tab of the active mode, which is imgButton[1] for
                // TransferToAgent and imgButton[0] for Agent.
                imgButton[1].sprite = selectButton[0];
                imgButton[0].sprite = selectButton[1];
                Reload();
                break;
            case TypeTransfer.Agent:
                Reload();
                imgButton[0].sprite = selectButton[0];
                imgButton[1].sprite = selectButton[1];
                if (mAgentData == null)
                {
                    UILayerController.Instance.ShowLoading();
                    SendRequest.SendGetDaiLyData();                    
                }
                else
                {
                    scroll.gameObject.SetActive(true);
                }
                break;
        }
    }    

    void SelectButton(int type)
    {
        // Clicking the active tab does nothing, so the inputs are not reset.
        if (type == (int)Type) return;

        Type = (TypeTransfer)type;
        SelectTab();
    }
}
