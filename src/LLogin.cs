/*
 * Runs sign-in: at start it fetches the Firebase device token and subscribes to web-service
 * replies, Facebook results and Database's remote-settings event. When remote settings arrive,
 * CheckUpdate may switch the login URL, then either holds the user at an update prompt or calls
 * AutoLogin, which resumes the saved current account. A manual, Facebook or phone-confirm login
 * reply stores curLoginData. That leads, directly or through the OTP popup, to
 * GetServerTimeFirstLogin, which writes the account into the saved list, makes it current, saves
 * and opens LMainOTP. Error 111 replies show a captcha image, and AUTHOR replies show an image
 * challenge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Messaging;
using Firebase.InstanceId;
using UnityEngine;
using UnityEngine.UI;

public class LLogin : UILayer
{
    /// <summary>
    /// Stays empty unless CheckUpdate finds a higher server version; while it is empty, AutoLogin
    /// runs.
    /// </summary>
    string newVersion = "";
    string urlUpdate = "";

    public InputField inpUsername;
    public InputField inpPass;
    public InputField inpCapcha;

    public GameObject gCapcha;
    /// <summary>
    /// The login reply shared by later steps: LoginOTP and GetServerTimeFirstLogin read it. On the
    /// AutoLogin path it stays null until a login reply sets it.
    /// </summary>
    WSLoginData curLoginData;
    public Image imgCapcha;

    public Text txtVersion;

    bool isRequestServerSetting;
    public ServerSetting serverSetting;

    public GameObject gAuthorImg;
    public InputField inputAuthor;
    public Image imgAuthor;

    /// <summary>
    /// Set from an AUTHOR reply; its UserId goes out with the typed answer in the phone-confirm
    /// request.
    /// </summary>
    MAuthorImageData authorData;

    public override void StartLayer()
    {
        base.StartLayer();
        // Attached once here; unlike the Facebook handler, ShowLayer and HideLayer do not touch
        // this one.
        WebServiceController.Instance.OnWebServiceResponse += OnWebServiceResponse;
        StartCoroutine(GetToken());
        FacebookManager.Instance.OnFacebookResult += OnFacebookResult;
        FacebookManager.Instance.InitFacebook();
        Database.Instance.OnCheckRemoteCompleteEvent += OnUpdateRemoteCompleteEvent;
    }

    public override void ShowLayer()
    {
        base.ShowLayer();
        // HideLayer removes the Facebook handler, so each show attaches it again, once.
        FacebookManager.Instance.OnFacebookResult -= OnFacebookResult;
        FacebookManager.Instance.OnFacebookResult += OnFacebookResult;
        inpUsername.text = "";
        inpPass.text = "";

        txtVersion.text = "version: " + Common.GetVersion();

        // Database's server-setting wait runs as a coroutine of this layer; remote settings are
        // acted on in OnUpdateRemoteCompleteEvent.
        StartCoroutine(Database.Instance.WaitServerSetting());
    }

    public override void FirstLoadLayer()
    {
        base.FirstLoadLayer();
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

        FacebookManager.Instance.OnFacebookResult -= OnFacebookResult;
    }

    /// <summary>
    /// Polls the Firebase task once per frame instead of blocking the main thread. If the task
    /// faulted, reading Result throws and tokenDevice keeps its old value.
    /// </summary>
    IEnumerator GetToken()
    {
        Task<string> t = FirebaseInstanceId.DefaultInstance.GetTokenAsync();
        while (!t.IsCompleted)
        {
            yield return new WaitForEndOfFrame();
        }
        WebServiceController.Instance.tokenDevice = t.Result;
    }

    public void ButtonLoginClickListener()
    {
        // Username and password are required. The captcha is checked only while its panel is
        // shown, yet inpCapcha.text is sent in every case.
        if (string.IsNullOrEmpty(inpUsername.text) || string.IsNullOrEmpty(inpPass.text))
        {
            NotifyController.Instance.Init("Vui lòng nhập đầy đủ thông tin!!!", NotifyController.TypeNotify.Error);
            return;
        }
        if(gCapcha.activeSelf)
        {
            if (string.IsNullOrEmpty(inpCapcha.text))
            {
                NotifyController.Instance.Init("Vui lòng nhập capcha!!!", NotifyController.TypeNotify.Error);
                return;
            }
        }
        UILayerController.Instance.ShowLoading();
        SendRequest.SendLoginRequest(inpUsername.text, inpPass.text, inpCapcha.text);
    }

    public void ButtonConfirmPhoneClickListener()
    {
        if(string.IsNullOrEmpty(inputAuthor.text))
        {
            NotifyController.Instance.Init("Vui lòng nhập đầy đủ thông tin!!!", NotifyController.TypeNotify.Error);
            return;
        }
        UILayerController.Instance.ShowLoading();
        // Reuses the UserId from the last AUTHOR reply; the answer arrives as ConfirmPhoneNumber.
        SendRequest.SendConfirmPhoneNumberRequest(authorData.UserId, inputAuthor.text);
    }

    public void CapchaInput()
    {
        // Upper-cases the captcha as it is typed, so the text sent with the login is upper-case.
        inpCapcha.text = inpCapcha.text.ToUpper();
    }

    public void ButtonLoginFBClickListener()
    {
        FacebookManager.Instance.FBlogin();
    }

    private void OnWebServiceResponse(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData)
    {
        switch (code)
        {
            case WebServiceCode.Code.Login:
                // Loading is hidden on every Login reply; the Check 0 branch shows it again for
                // the next request.
                UILayerController.Instance.HideLoading();
                WSBaseResponseData baseEx;
                if(status == WebServiceStatus.Status.OK)
                {
                    if(gAuthorImg.activeSelf)
                    {
                        gAuthorImg.SetActive(false);
                    }
                    // The login record is JSON nested inside the data field of the base reply, so
                    // it is parsed twice.
                    WSBaseResponseData response = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    curLoginData = JsonUtility.FromJson<WSLoginData>(response.data);
                    // Check 1 needs an OTP, and the popup's confirmation comes back here as
                    // LoginOTP. Check 0 skips it and keeps OldCode as Database.OTP_INPUT. Other
                    // values only leave loading hidden.
                    if (curLoginData.Check == 1)
                    {
                        gCapcha.SetActive(false);
                        ((LPopUpOTP)UILayerController.Instance.ShowLayer(UILayerKey.LPopUpOTP)).Init(curLoginData);

                    }
                    else if(curLoginData.Check == 0)
                    {
                        Database.Instance.OTP_INPUT = curLoginData.OldCode;
                        UILayerController.Instance.ShowLoading();
                        SendRequest.SendGetServerTimeFirstRequest(curLoginData.Username, curLoginData.SecretKey, curLoginData.UserId);
                    }
                }
                else if(status == WebServiceStatus.Status.AUTHOR)
                {
                    // An AUTHOR reply carries an encrypted base64 image: it is decrypted, then
                    // drawn into imgAuthor, and the answer field is cleared.
                    gAuthorImg.SetActive(true);
                    inputAuthor.text = "";
                    authorData = JsonUtility.FromJson<MAuthorImageData>(data);
                    StartCoroutine(Common.LoadImageFromBase64(imgAuthor, Common.Decrypt(authorData.img, "YOUR_APP_DECODE_KEY"), 0));
                }
                else if(status != WebServiceStatus.Status.SERVER_EXCEPTION)
                {
                    // Other failures, apart from server exceptions, act only on error 111, whose
                    // data field is the base64 captcha image. The captcha panel then stays shown
                    // until a Check 1 reply hides it.
                    baseEx = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    if(baseEx != null && baseEx.error == 111)
                    {
                        gCapcha.SetActive(true);
                        StartCoroutine(Common.LoadImageFromBase64(imgCapcha, baseEx.data, 0));
                    }
                }
                break;
            case WebServiceCode.Code.LoginOTP:
                // Loading stays up on success because GetServerTimeFirst follows at once, using
                // the same curLoginData.
                UILayerController.Instance.ShowLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    UILayerController.Instance.HideLayer(UILayerKey.LPopUpOTP);
                    SendRequest.SendGetServerTimeFirstRequest(curLoginData.Username, curLoginData.SecretKey, curLoginData.UserId);
                }
                else
                {
                    UILayerController.Instance.HideLoading();
                }
                
                break;
            // Answers both fresh logins, where curLoginData is set, and AutoLogin, which sends the
            // stored curAcc credentials.
            case WebServiceCode.Code.GetServerTimeFirstLogin:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    WSResponseData response = JsonUtility.FromJson<WSResponseData>(data);
                    WSBaseResponseData responseBase = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    DLocalModel model = new DLocalModel();
                    // The authorize token is stored before error is checked, so even a rejected
                    // reply replaces it.
                    WebServiceController.Instance.token = response.authorizeToken;
                    if (responseBase.error == 0)
                    {
                        // With no current account, a fresh entry built from curLoginData is
                        // appended.
                        if (Database.Instance.dLocal.curAcc == null)
                        {
                            model = new DLocalModel()
                            {
                                userName = curLoginData.Username,
                                token = curLoginData.SecretKey,
                                deviceId = SystemInfo.deviceUniqueIdentifier,
                                userId = curLoginData.UserId,
                                OTP = response.otp,
                                lastname = response.lastname,
                                phone = curLoginData.PhoneNumber
                            };
                            // A saved entry of the same user gives way to the new one.
                            Database.Instance.RemoveAccount(Database.Instance.GetAccountByID(curLoginData.UserId));
                            Database.Instance.dLocal.dLocalModel.Add(model);
                        }
                        else
                        {
                            // With a current account, curLoginData picks the entry by UserId; when
                            // curLoginData is null, as on the AutoLogin path, the current account
                            // itself is used.
                            if (curLoginData != null)
                            {
                                model = Database.Instance.GetAccountByID(curLoginData.UserId);
                            }
                            else
                            {
                                model = Database.Instance.dLocal.curAcc;
                            }
                            // An unknown UserId is appended as a new entry, and the old current
                            // account stays in the list.
                            if (model == null)
                            {
                                model = new DLocalModel()
                                {
                                    userName = curLoginData.Username,
                                    token = curLoginData.SecretKey,
                                    deviceId = SystemInfo.deviceUniqueIdentifier,
                                    userId = curLoginData.UserId,
                                    OTP = response.otp,
                                    lastname = response.lastname,
                                    phone = curLoginData.PhoneNumber
                                };
                                Database.Instance.dLocal.dLocalModel.Add(model);
                            }
                            else
                            {
                                // When model came from curAcc (curLoginData null), nothing is
                                // rebuilt and only lastname and OTP are refreshed below. Example:
                                // with list [A, B] and curAcc A, a manual login as B replaces B's
                                // entry at index 1, and that entry becomes current.
                                if (curLoginData != null)
                                {
                                    // A known account is replaced by a new model built from the
                                    // fresh login, with the server date set, in the old entry's
                                    // place in the list.
                                    int index = Database.Instance.dLocal.dLocalModel.IndexOf(model);
                                    model = new DLocalModel()
                                    {
                                        dateTime = response.GetDateTime(),
                                        userName = curLoginData.Username,
                                        token = curLoginData.SecretKey,
                                        userId = curLoginData.UserId,
                                        OTP = response.otp,
                                        deviceId = SystemInfo.deviceUniqueIdentifier,
                                        lastname = response.lastname,
                                        phone = curLoginData.PhoneNumber
                                    };
                                    Database.Instance.dLocal.dLocalModel[index] = model;
                                }
                            }
                        }
                        // Every branch reaches these lines, so the stored name and OTP seed match
                        // this reply.
                        model.lastname = response.lastname;
                        model.OTP = response.otp;
                        // The chosen entry becomes current and is saved before LMainOTP opens.
                        Database.Instance.dLocal.curAcc = model;
                        Database.Instance.SaveLocalData();
                        // Stored before LMainOTP.Init, which reads Database.money for the balance
                        // text.
                        Database.Instance.money = response.money;
                        ((LMainOTP)UILayerController.Instance.ShowLayer(UILayerKey.LMainOTP)).Init(Database.Instance.dLocal.curAcc, response.islock, response.isAgent);
                        // Level is 1 for agents and 0 otherwise; the request sends the account's
                        // id, name and phone.
                        WSSubLoginData dataForSubLogin = new WSSubLoginData()
                        {
                            id = model.userId,
                            displayname = model.lastname,
                            level = response.isAgent ? 1 : 0,
                            username = model.userName,
                            phone = model.phone,
                        };

                        SendRequest.SendSaveUserInfoMobileRequest(dataForSubLogin);
                    }
                    else
                    {
                        // A nonzero error returns to the login screen and leaves the saved
                        // accounts as they are.
                        UILayerController.Instance.GotoLogin();
                    }
                }
                break;
            case WebServiceCode.Code.GetServerTimeLogin:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    // Only a nonzero error acts here: LMainOTP signs the account out if it exists,
                    // otherwise login is shown directly. LMainOTP's own handler also answers this
                    // code while it is shown.
                    WSBaseResponseData response = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    if(response.error != 0)
                    {
                        LMainOTP mOTP = UILayerController.Instance.GetLayer<LMainOTP>();
                        if (mOTP != null)
                        {
                            mOTP.ButtonOutAccClickListener();
                        }
                        else
                            UILayerController.Instance.GotoLogin();
                    }
                }
                break;
            case WebServiceCode.Code.ConfirmPhoneNumber:
                // Handled the same way as a Login reply, for the answer to the phone-confirm
                // challenge.
                UILayerController.Instance.HideLoading();
                if(status == WebServiceStatus.Status.OK)
                {
                    if (gAuthorImg.activeSelf)
                    {
                        gAuthorImg.SetActive(false);
                    }
                    WSBaseResponseData response = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    curLoginData = JsonUtility.FromJson<WSLoginData>(response.data);
                    if (curLoginData.Check == 1)
                    {
                        gCapcha.SetActive(false);
                        ((LPopUpOTP)UILayerController.Instance.ShowLayer(UILayerKey.LPopUpOTP)).Init(curLoginData);

                    }
                    else if (curLoginData.Check == 0)
                    {
                        Database.Instance.OTP_INPUT = curLoginData.OldCode;
                        UILayerController.Instance.ShowLoading();
                        SendRequest.SendGetServerTimeFirstRequest(curLoginData.Username, curLoginData.SecretKey, curLoginData.UserId);
                    }
                }
                else if (status == WebServiceStatus.Status.AUTHOR)
                {
                    gAuthorImg.SetActive(true);
                    inputAuthor.text = "";
                    authorData = JsonUtility.FromJson<MAuthorImageData>(data);
                    StartCoroutine(Common.LoadImageFromBase64(imgAuthor, Common.Decrypt(authorData.img, "YOUR_APP_DECODE_KEY"), 0));
                }
                else if (status != WebServiceStatus.Status.SERVER_EXCEPTION)
                {
                    WSBaseResponseData confirmEx = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    if (confirmEx != null && confirmEx.error == 111)
                    {
                        gCapcha.SetActive(true);
                        StartCoroutine(Common.LoadImageFromBase64(imgCapcha, confirmEx.data, 0));
                    }
                }
                break;
        }
    }

    public void OnFacebookResult(FacebookManager.FacebookAction action, Facebook.Unity.IResult result, string data)
    {
        switch (action)
        {
            case FacebookManager.FacebookAction.Login:
                {
                    UILayerController.Instance.ShowLoading();
                    // Facebook sign-in reuses the login request with empty credentials, the flag
                    // set and the Facebook data; its reply arrives as Login.
                    SendRequest.SendLoginRequest(string.Empty, string.Empty, inpCapcha.text, true, data);
                    break;
                }
            case FacebookManager.FacebookAction.Logout:
            case FacebookManager.FacebookAction.GetAvatar:
                break;
        }
    }

    public void OnUpdateRemoteCompleteEvent()
    {
        // Without a network, loading is hidden and a retry popup calls Database.ReconnectInterNet.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UILayerController.Instance.HideLoading();
            StartCoroutine(CheckInternet());
        }
        else
        {
            serverSetting = Database.Instance.serverSetting;
            CheckUpdate();
        }
    }

    IEnumerator CheckInternet()
    {
        yield return new WaitForEndOfFrame();
        LPopup.OpenPopup("THÔNG BÁO", "Có lỗi khi cập nhật dữ liệu! Xin vui lòng thử lại!", Database.Instance.ReconnectInterNet,false,-1f);
    }

    void CheckUpdate()
    {
        // A non-empty backup URL that differs from the current one becomes the login URL.
        if (!string.IsNullOrEmpty(serverSetting.url_server_backup) && !serverSetting.url_server_backup.Equals(WebServiceController.urlLogin))
        {
            WebServiceController.urlLogin = serverSetting.url_server_backup;
        }
        // Only the Android fields are compared, each version string turned into a number by the
        // same money converter. A higher server number sets newVersion and the download URL.
        if (!string.IsNullOrEmpty(serverSetting.android_version) && Common.ConvertStringMoneyToNumber(serverSetting.android_version) > Common.ConvertStringMoneyToNumber(Common.versionAndroid))
        {
            newVersion = serverSetting.android_version;
            urlUpdate = serverSetting.android_url;
        }

        // With no pending update, AutoLogin runs with true, as if a popup had been confirmed.
        if (string.IsNullOrEmpty(newVersion))
        {
            UILayerController.Instance.HideLoading();
            AutoLogin(true);
        }
        else
        {
            UILayerController.Instance.HideLoading();
            LPopup.OpenPopup("THÔNG BÁO", serverSetting.content_download, OpenUpdateLink,false,-1f);
        }
    }

    public void OpenUpdateLink(bool isOK)
    {
        // The popup reopens with this same callback after each press, so login is not reached from
        // here while an update is pending.
        Application.OpenURL(urlUpdate);
        LPopup.OpenPopup("THÔNG BÁO", serverSetting.content_download, OpenUpdateLink, false, -1f);
    }

    /// <summary>
    /// Acts only on confirmation. With no current account, or an empty stored name, the login form
    /// stays open. Otherwise the stored name, token and userId resume the session, and the reply is
    /// handled as GetServerTimeFirstLogin.
    /// </summary>
    public void AutoLogin(bool isOK)
    {
        if(isOK)
        {
            if (Database.Instance.dLocal.curAcc == null)
            {
                UILayerController.Instance.HideLoading();
            }
            else
            {
                if (string.IsNullOrEmpty(Database.Instance.dLocal.curAcc.userName))
                {
                    UILayerController.Instance.HideLoading();
                }
                else
                {
                    UILayerController.Instance.ShowLoading();
                    SendRequest.SendGetServerTimeFirstRequest(Database.Instance.dLocal.curAcc.userName, Database.Instance.dLocal.curAcc.token, Database.Instance.dLocal.curAcc.userId);
                }
            }
        }
    }
}
