/*
 * Main screen of the signed-in account. It shows an 8-digit code derived from the current UTC
 * minute and the account's stored fields, recomputed when a countdown to the next minute ends,
 * plus the balance, the lock state and one row per saved account. LLogin calls Init, which stores
 * the account in dData, builds the rows and starts a loop that checks the session every five
 * minutes. ShowLayer attaches the countdown, web and balance handlers and HideLayer detaches them,
 * so session, lock and retrieve replies are handled only in between.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security;
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class LMainOTP : UILayer
{
    public Text txtOTP;
    public Text txtName;
    public Text txtMoney;

    public XOCountDown xoClock;

    public Animator animLoad;

    public GameObject gItemPrefabs;
    public GameObject scroll;
    public Transform parent;
    public GameObject arrow;
    /// <summary>
    /// The account the code is built from; only Init sets it, so LoadData called from LLoginSub
    /// leaves it unchanged.
    /// </summary>
    DLocalModel dData;
    /// <summary>
    /// Rows of the saved-account list; ButtonItemOTP removes its own row when a non-current account
    /// is deleted.
    /// </summary>
    public List<ButtonItemOTP> ItemOtps;

    public GameObject gAgent;
    public GameObject gHistory;

    public Image imgLock;
    public Sprite[] sprLock;

    public bool isAgent;

    /// <summary>
    /// Server lock state: set by Init and by session checks, and flipped only after a successful
    /// LockUser reply.
    /// </summary>
    bool isLock;

    public override void StartLayer()
    {
        base.StartLayer();

    }

    public override void ShowLayer()
    {
        base.ShowLayer();
        xoClock.OnCountDownComplete += OnCountDownComplete;
        WebServiceController.Instance.OnWebServiceResponse += OnWebServiceResponse;
        Database.Instance.OnUserUpdateEvent += OnUserUpdateEvent;
    }

    public override void ReloadLayer()
    {
        base.ReloadLayer();
        // HideLayer stopped the poll, so a reload computes the code and starts the poll again.
        CaculatorOTP();
        StartCoroutine(CheckLogin());
    }

    public override void OnLayerReOpenDone()
    {
        base.OnLayerReOpenDone();
        CaculatorOTP();
    }

    public override void HideLayer()
    {
        base.HideLayer();
        xoClock.OnCountDownComplete -= OnCountDownComplete;
        WebServiceController.Instance.OnWebServiceResponse -= OnWebServiceResponse;
        Database.Instance.OnUserUpdateEvent -= OnUserUpdateEvent;
        // CheckLogin is this layer's only coroutine: the five-minute loop stops here.
        StopAllCoroutines();
    }

    private void OnCountDownComplete()
    {
        CaculatorOTP();
    }

    public void ButtonClickClistner()
    {
        UniClipboard.SetText(txtOTP.text.Replace(" ",string.Empty));
        NotifyController.Instance.Init("Sao chép thành công.", NotifyController.TypeNotify.Normal);
    }

    public void ButtonLoadClickListener(bool isDone)
    {
        animLoad.SetBool("isLoad", isDone);
    }

    public void ButtonShowClickListner()
    {
        if (scroll.activeSelf)
        {
            // The arrow turns first; the list is shown or hidden when the 0.1-second tween
            // completes.
            LeanTween.rotateZ(arrow, 0, 0.1f).setOnComplete(() =>
            {
                scroll.SetActive(false);
            });
        }
        else
        {
            LeanTween.rotateZ(arrow, 90, 0.1f).setOnComplete(() =>
            {
                scroll.SetActive(true);
            });
        }
    }

    public void ButtonAddAccClickListener()
    {
        animLoad.SetBool("isLoad", false);
        UILayerController.Instance.ShowLayer(UILayerKey.LLoginSub);
    }

    public void ButtonOutAccClickListener()
    {
        // The sign-out request reads curAcc before RemoveCurrentAccount runs; then the login layer
        // is shown.
        SendRequest.SendSignOutRequest(Database.Instance.dLocal.curAcc.userId, Database.Instance.dLocal.curAcc.token);
        Close();
        Database.Instance.dLocal.RemoveCurrentAccount();
        Database.Instance.SaveLocalData();
        UILayerController.Instance.GetLayer<LLogin>().ShowLayer();
    }

    public void ButtonHistoryClickListener()
    {
        ((LMainHistory)UILayerController.Instance.ShowLayer(UILayerKey.LMainHistory)).Init(dData);
    }

    public void ButtonTransferClickListener(int idx)
    {
        ((LTransferGO)UILayerController.Instance.ShowLayer(UILayerKey.LTransferGO)).Init((LTransferGO.TypeTransfer)idx);
    }

    public void ButtonLockClickListener()
    {
        // The lock and unlock texts come from Database; confirming sends the opposite of isLock.
        string s = isLock ? Database.Instance.string_unlock : Database.Instance.string_lock;
        LPopup.OpenPopup("THÔNG BÁO", "Tài khoản của bạn đang " + Common.FillColorString(isLock ? "KHÓA" : "MỞ KHÓA", Common.HEX_YELLOW)
            + "\n" + s, ConfirmLock, true, -1);
    }

    void ConfirmLock(bool isOk)
    {
        if(isOk)
        {
            SendRequest.SendLockUserRequest(!isLock);
        }
    }

    private void OnWebServiceResponse(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData)
    {
        switch (code)
        {
            case WebServiceCode.Code.GetServerTimeLogin:
                UILayerController.Instance.HideLoading();
                // Reply to the five-minute CheckLogin poll. A nonzero error drops the current
                // account, saves, returns to login and shows the server message; otherwise the
                // balance, authorize token and lock state are refreshed.
                WSBaseResponseData response = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                if (response != null)
                {
                    if (response.error != 0)
                    {
                        Database.Instance.dLocal.RemoveCurrentAccount();
                        Database.Instance.SaveLocalData();
                        UILayerController.Instance.GotoLogin();
                        LPopup.OpenPopup("THÔNG BÁO", response.message);
                    }
                    else
                    {
                        WSResponseData subResponse = JsonUtility.FromJson<WSResponseData>(data);
                        if (subResponse != null)
                        {
                            Database.Instance.UserUpdateMoney(subResponse.money);
                            WebServiceController.Instance.token = subResponse.authorizeToken;
                            isLock = subResponse.islock;
                            // Sprite 1 marks a locked account and sprite 0 an unlocked one.
                            imgLock.sprite = sprLock[isLock ? 1 : 0];
                        }
                    }
                }
                break;
            case WebServiceCode.Code.LockUser:
                UILayerController.Instance.HideLoading();
                WSBaseResponseData baseResponse = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                if(baseResponse != null && baseResponse.error == 0)
                {
                    isLock = !isLock;
                    LPopup.OpenPopup("THÔNG BÁO", baseResponse.message);
                    imgLock.sprite = sprLock[isLock ? 1 : 0];
                }
                break;
            case WebServiceCode.Code.RetrieveTransfer:
                UILayerController.Instance.HideLoading();
                // Only a zero error shows the server message; any other result just hides loading.
                WSBaseResponseData respon = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                if (respon != null)
                {
                    if (respon.error == 0)
                    {
                        LPopup.OpenPopup("THÔNG BÁO", respon.message);
                    }
                }
                break;
        }
    }

    public void OnUserUpdateEvent(double money)
    {
        // Amounts below 1e13 are formatted in full; larger amounts go through
        // ConvertSubMoneyString.
        string userMs = money < 1e13 ? Common.ConvertStringMoney(money) : Common.ConvertSubMoneyString(money, 5, false);
        txtMoney.text = "Số dư: " + Common.FillColorString(userMs, Common.HEX_BLUE);
    }

    public void Init(DLocalModel mData, bool isLock, bool isAgent = false)
    {
        dData = mData;
        this.isAgent = isAgent;
        this.isLock = isLock;
        imgLock.sprite = sprLock[isLock ? 1 : 0];
        // The agent panel follows Database.isLock, while the lock icon follows the isLock
        // argument; the history button needs an agent.
        gAgent.SetActive(!Database.Instance.isLock);
        gHistory.SetActive(isAgent);
        LoadData(mData);
        // Each Init starts another CheckLogin loop; HideLayer stops them all.
        StartCoroutine(CheckLogin());
        txtMoney.text = "Số dư: " + Common.FillColorString(Common.ConvertStringMoney(Database.Instance.money), Common.HEX_BLUE);
    }

    public void LoadData(DLocalModel mData)
    {
        txtName.text = Common.SetSizeString("Tài khoản: ", 35) + Common.FillColorString(mData.lastname, Common.HEX_GREEN);
        // One row per saved account; the old rows go first.
        foreach (ButtonItemOTP item in ItemOtps)
        {
            // Destroyed rows compare equal to null in Unity, for example a current-account row
            // that deleted itself but stayed in the list.
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        ItemOtps.Clear();
        foreach (DLocalModel model in Database.Instance.dLocal.dLocalModel)
        {
            ButtonItemOTP item = Instantiate(gItemPrefabs, parent).GetComponent<ButtonItemOTP>();
            item.gameObject.SetActive(true);
            // Each row is given the shown account's name, so only matching entries turn yellow.
            item.Init(new WSLoginData { Username = mData.userName }, model);
            ItemOtps.Add(item);
        }
        animLoad.SetBool("isLoad", false);
        CaculatorOTP();
    }

    public void UpdateMoney(double money)
    {
        Database.Instance.money = money;
        txtMoney.text = "Số dư: " + Common.ConvertStringMoney(money);
    }

    [ContextMenu("Test")]
    void CaculatorOTP()
    {
        string dateTime = DateTime.UtcNow.ToString("dd-MM-yyyy HH:mm");
        // The same stored fields within the same UTC minute give the same input string, and so the
        // same code.
        string input = dateTime + dData.userName + dData.deviceId + "_" + dData.OTP + dData.token;
        MD5 hash = MD5.Create();
        byte[] data = Encoding.ASCII.GetBytes(input);
        // The first four MD5 bytes are read as an Int32 in BitConverter's byte order, and the
        // absolute value is written in decimal, at most 10 digits.
        string result = Math.Abs(BitConverter.ToInt32(hash.ComputeHash(data),0)).ToString();
        string otp;
        // Short results are padded on the left, so "12345" becomes "00012345".
        if (result.Length < 8)
        {
            StringBuilder sb = new StringBuilder(result);
            for(int i = 0; i < 8-result.Length; i ++)
            {
                sb.Insert(0, '0');
            }
            result = sb.ToString();

        }
        // Longer results keep their first eight digits, so "2147483647" gives "21474836".
        otp = result.Substring(0, 8);
        txtOTP.text = otp;
        Database.Instance.SetOTP(otp);

        // Counts down to the next minute: at second 42 the clock runs 18 seconds, so the code
        // changes when the minute does.
        xoClock.Init(60-DateTime.UtcNow.Second);
        xoClock.StartCountDown();
    }

    IEnumerator CheckLogin()
    {
        while(true)
        {
            // Every 300 seconds the stored name, token and userId are sent, and the reply is
            // handled as GetServerTimeLogin.
            yield return new WaitForSeconds(60 * 5);
            SendRequest.SendGetServerTimeRequest(dData.userName, dData.token, dData.userId);
        }
    }
}
