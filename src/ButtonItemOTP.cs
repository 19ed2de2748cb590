/*
 * A row in LMainOTP's saved-account list. Init shows the stored name, in yellow for the signed-in
 * user and white otherwise. A click deletes that account from Database, destroys the row and saves
 * the local data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonItemOTP : MonoBehaviour
{
    public Text txtName;
    WSLoginData dData;
    DLocalModel mData;
    
    public void Init(WSLoginData dData, DLocalModel mData)
    {
        this.mData = mData;
        this.dData = dData;
        txtName.text = Common.FillColorString(mData.userName, mData.userName.Equals(dData.Username) ? Common.HEX_YELLOW : Common.HEX_WHITE);
    }

    public void ButtonItemClickListener()
    {
        bool isCurrentAcc = this.mData.userName.Equals(this.dData.Username);
        bool isGoToLogin= false;
        LMainOTP mOTP = UILayerController.Instance.GetLayer<LMainOTP>();

        if (isCurrentAcc)
        {
            // The count is read before RemoveAccount runs, so a count of 1 means this current
            // account was the only saved one and login must follow.
            isGoToLogin = Database.Instance.dLocal.dLocalModel.Count <= 1;
        }
        else
        {
            mOTP.ItemOtps.Remove(this);
        }

        Database.Instance.RemoveAccount(this.mData);

        DestroyObject(gameObject);

        if (isGoToLogin)
        {
            // The last account is gone, so nothing logs in by itself on the next start.
            Database.Instance.dLocal.curAcc = null;
            mOTP.animLoad.SetBool("isLoad", false);
            UILayerController.Instance.GotoLogin();
        }
        Database.Instance.SaveLocalData();

    }
}
