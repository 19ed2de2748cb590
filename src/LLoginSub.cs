/*
 * Adds a second account while one is signed in, in two steps. Credentials go out as LoginSub,
 * whose reply is kept in currAcc and opens the OTP panel; then the OTP goes out as LoginOTPSub. A
 * confirmed OTP appends the account to Database's saved list, saves, closes this layer and
 * rebuilds LMainOTP's rows, and the signed-in account stays current. The web handler is attached
 * in ShowLayer and removed in HideLayer, so replies are handled only while the layer is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class LLoginSub : UILayer
{
    public InputField inpUsername;
    public InputField inpPass;
    public InputField inpOTP;
    public InputField inpCapcha;
    public GameObject gLogin;
    public GameObject gOTP;
    public GameObject gCapcha;
    /// <summary>
    /// The reply to the credential step; its UserId, SecretKey and Username are sent with the OTP
    /// and stored in the new entry.
    /// </summary>
    public WSLoginData currAcc;
    public Image imgCapcha;
    public Text txtBtLoginOTP;

    /// <summary>
    /// Index 0 colors the OTP button text when the field has text, and index 1 when it is empty.
    /// </summary>
    public Color[] colorButton;
    
    public override void StartLayer()
    {
        base.StartLayer();
    }

    public override void ShowLayer()
    {
        base.ShowLayer();
        WebServiceController.Instance.OnWebServiceResponse += OnWebServiceResponse;

        inpUsername.text = "";
        inpPass.text = "";
        inpOTP.text = "";

        // Each show restarts at the credential panel; the captcha panel is left as it was.
        gLogin.SetActive(true);
        gOTP.SetActive(false);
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

    private void OnWebServiceResponse(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData)
    {
        switch (code)
        {
            case WebServiceCode.Code.LoginSub:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    // Unlike LLogin's reply, data parses straight into WSLoginData.
                    currAcc = JsonUtility.FromJson<WSLoginData>(data);
                    gOTP.SetActive(true);
                }
                else if (status != WebServiceStatus.Status.SERVER_EXCEPTION)
                {
                    // Error 111 asks for a captcha, as on the main login.
                    WSBaseResponseData baseEx = JsonUtility.FromJson<WSBaseResponseData>(baseData);
                    if (baseEx != null && baseEx.error == 111)
                    {
                        gCapcha.SetActive(true);
                        StartCoroutine(Common.LoadImageFromBase64(imgCapcha, baseEx.data, 0));
                    }
                }
                break;
            case WebServiceCode.Code.LoginOTPSub:
                UILayerController.Instance.HideLoading();
                if (status == WebServiceStatus.Status.OK)
                {
                    // The confirmed account joins the saved list, built as LLogin builds one.
                    WSResponseData response = JsonUtility.FromJson<WSResponseData>(data);
                    // The entry is appended without a search for the same UserId, so signing in to
                    // an already saved user adds a second entry.
                    Database.Instance.dLocal.dLocalModel.Add(new DLocalModel()
                    {
                        userName = currAcc.Username,
                        token = currAcc.SecretKey,
                        deviceId = SystemInfo.deviceUniqueIdentifier,
                        userId = currAcc.UserId,
                        OTP = response.otp,
                        lastname = response.lastname,
                        phone = currAcc.PhoneNumber
                    });
                    Database.Instance.SaveLocalData();
                    Close();
                    // LoadData is given curAcc, so the rows are rebuilt but the account whose code
                    // is shown does not change.
                    UILayerController.Instance.GetLayer<LMainOTP>().LoadData(Database.Instance.dLocal.curAcc);
                }
                break;
        }
    }

    public void ButtonLoginClickListener()
    {
        if (string.IsNullOrEmpty(inpUsername.text) || string.IsNullOrEmpty(inpPass.text))
        {
            NotifyController.Instance.Init("Vui lòng nhập đầy đủ thông tin!!!", NotifyController.TypeNotify.Error);
            return;
        }
        if (gCapcha.activeSelf)
        {
            if (string.IsNullOrEmpty(inpCapcha.text))
            {
                NotifyController.Instance.Init("Vui lòng nhập capcha!!!", NotifyController.TypeNotify.Error);
                return;
            }
        }
        UILayerController.Instance.ShowLoading();
        SendRequest.SendLoginSubRequest(inpUsername.text, inpPass.text, inpCapcha.text);
    }

    public void ButtonLoginOTPClickListener()
    {
        if (string.IsNullOrEmpty(inpOTP.text))
        {
            NotifyController.Instance.Init("Vui lòng nhập đầy đủ thông tin!!!", NotifyController.TypeNotify.Error);
            return;
        }
        UILayerController.Instance.ShowLoading();
        SendRequest.SendLoginOTPSubRequest(currAcc.UserId, inpOTP.text, currAcc.SecretKey,currAcc.Username);
    }

    public void ButtonCloseClickListener()
    {
        // Only hides the OTP panel; currAcc keeps the last credential reply.
        gOTP.SetActive(false);
    }

    public void TextOTPValueChange()
    {
        txtBtLoginOTP.color = string.IsNullOrEmpty(inpOTP.text) ? colorButton[1] : colorButton[0];
    }
}
