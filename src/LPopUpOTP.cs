/*
 * Popup where the player types the one-time code that finishes a login. Init stores the login
 * reply and clears the field, and it must run before confirming, because the confirm handler reads
 * the user id, secret key and username from that reply. Confirming shows loading, stores the code
 * in Database and sends the login OTP request.
 */
using UnityEngine;
using UnityEngine.UI;
public class LPopUpOTP : UILayer
{
    public InputField inpOTP;
    public Text txtBtLoginOTP;
    public Button btAccept;
    private WSLoginData mData;
    public override void StartLayer()
    {
        base.StartLayer();
       
    }
    public override void ShowLayer()
    {
        base.ShowLayer();
        inpOTP.text = "";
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
    }
    public void TextOTPValueChange()
    {
        // The accept button is enabled only while there is text, and the typed code is forced to
        // upper case.
        btAccept.interactable = !string.IsNullOrEmpty(inpOTP.text);
        inpOTP.text = inpOTP.text.ToUpper();
    }
    public void ButtonConfirmClickListener()
    {
        // An empty code shows an error and sends nothing.
        if (string.IsNullOrEmpty(inpOTP.text))
        {
            NotifyController.Instance.Init("Vui lòng nhập đầy đủ thông tin!!!", NotifyController.TypeNotify.Error);
            return;
        }
        UILayerController.Instance.ShowLoading();
        Database.Instance.OTP_INPUT = inpOTP.text;
        SendRequest.SendLoginOTPRequest(mData.UserId, inpOTP.text, mData.SecretKey,mData.Username);
    }

    public void Init(WSLoginData mData)
    {
        this.mData = mData;
        inpOTP.text = "";
    }
}
