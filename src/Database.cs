/*
 * Keeps the app's shared state in one scene-persistent object. On Awake it loads a JSON-serialised
 * LocalDatabase of saved accounts from a local file, and it merges Unity Remote Settings into a
 * ServerSetting and the lock strings. Callers run WaitServerSetting as a coroutine: it forces a
 * remote fetch, then polls a flag that either HandleRemoteUpdate or RemoteSettingsUpdateCompleted
 * sets, and gives up after 30 seconds. Edits to dLocal stay in memory until SaveLocalData is
 * called. Balance changes go through UserUpdateMoney so that OnUserUpdateEvent subscribers see
 * them.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class Database : MonoBehaviour
{
    /// <summary>
    /// The first access searches the scene and caches the result. If no Database component exists
    /// yet, it returns null and searches again on the next access.
    /// </summary>
    public static Database Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Database>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Awake loads from this file name and SaveLocalData writes to it, so changing it stops earlier
    /// saved data from being read.
    /// </summary>
    public static string KEY_LOCALDATABASE = "localDatabase.xo";

    private static Database instance;
    public LoginType typeLogin = LoginType.None;
    public LocalDatabase dLocal;
    public string OTP_INPUT;
    /// <summary>
    /// Read and written only through GetOTP and SetOTP. It is never put into dLocal, so it does not
    /// survive a restart.
    /// </summary>
    private string CURRENT_OTP;
    public string string_lock = "SẢNH: LOCK <br><color=#ff00FF>NHÀ CÁI</color> đang bảo trì vui lòng tham gia sảnh khác!!!";
    public string string_unlock = "SẢNH: UNLOCK <br><color=#99FF33>Phần mềm RALVAREL</color> hỗ trợ cho anh em thao tác nhanh hơn.";
    /// <summary>
    /// Starts true and changes only when Remote Settings supply an isLock key. string_lock and
    /// string_unlock are likewise replaced by remote keys of the same names.
    /// </summary>
    public bool isLock = true;

    public double money;

    public event UserUpdateEvent OnUserUpdateEvent;

    public delegate void UserUpdateEvent(double money);

    public event CheckRemoteCompleteEvent OnCheckRemoteCompleteEvent;

    public delegate void CheckRemoteCompleteEvent();

    public enum LoginType
    {
        None = 0,
        Account = 1,
        Guest = 2,
        Facebook = 3,
    }

    private void Awake()
    {
        Screen.fullScreen = false;
        DontDestroyOnLoad(gameObject);
        // A missing or empty file gives a new LocalDatabase whose lists start empty. Otherwise the
        // JSON written by SaveLocalData is deserialised.
        string localDatabase = FileHelper.LoadTextFromFile(KEY_LOCALDATABASE);
        if (string.IsNullOrEmpty(localDatabase))
        {
            dLocal = new LocalDatabase();
        }
        else
        {
            dLocal = JsonUtility.FromJson<LocalDatabase>(localDatabase);
        }

        Application.runInBackground = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The handlers stay subscribed for the object's lifetime, which DontDestroyOnLoad extends
        // across scene loads.
        RemoteSettings.Updated += HandleRemoteUpdate;
        RemoteSettings.Completed += RemoteSettingsUpdateCompleted;
    }

    /// <summary>
    /// Completion flag polled by WaitServerSetting. It is cleared there before each forced fetch
    /// and set by either remote-settings callback.
    /// </summary>
    private bool isRequestServerSetting = false;
    public void Start()
    {
    }

    public void OnApplicationQuit()
    {
        // Ends the process at once instead of letting Unity finish shutting down, so any dLocal
        // changes not yet written by SaveLocalData are lost.
        Process.GetCurrentProcess().Kill();
    }

    public void UserUpdateMoney(double money)
    {
        this.money = money;

        if (OnUserUpdateEvent != null)
        {
            OnUserUpdateEvent(money);
        }
    }

    public void SaveLocalData()
    {
        string dataLocal = JsonUtility.ToJson(dLocal);
        FileHelper.WriteTextToFile(KEY_LOCALDATABASE, dataLocal);
    }

    /// <summary>
    /// Removes by reference, because DLocalModel does not override Equals. The argument must be the
    /// same instance held in the list, for example one returned by GetAccountByID.
    /// </summary>
    public void RemoveAccount(DLocalModel model)
    {
        dLocal.dLocalModel.Remove(model);
    }

    public DLocalModel GetAccountByID(string id)
    {
        // Returns the first entry whose userId matches exactly, or null. An entry with a null
        // userId throws NullReferenceException when it is compared.
        return dLocal.dLocalModel.FirstOrDefault(a => a.userId.Equals(id));
    }

    public bool IsAccountExits(string id)
    {
        return dLocal.dLocalModel.FirstOrDefault(a => a.userId.Equals(id)) != null;
    }

    public string GetOTP()
    {
        return CURRENT_OTP;
    }
    public void SetOTP(string otp)
    {
        CURRENT_OTP = otp;
    }

    /// <summary>
    /// A response code other than 200 or -1 overwrites the server fields with hard-coded defaults;
    /// userconfig and the lock fields are left untouched. With 200 or -1, whatever
    /// HandleRemoteUpdate merged stays in place. In every case it sets the flag and raises
    /// OnCheckRemoteCompleteEvent, so listeners still run after a failed fetch.
    /// </summary>
    public void RemoteSettingsUpdateCompleted(bool wasUpdatedFromServer, bool settingsChanged, int serverResponse)
    {
        if(serverResponse != 200 && serverResponse != -1)
        {
            serverSetting.android_url = "https://download.example/OTP/Android/ralvarel-otp.apk";
            serverSetting.android_version = Common.versionAndroid;
            serverSetting.content_download = "Hiện tại đã có phiên bản \"2.0.1\". Vui lòng cập nhập!!!";
            serverSetting.ios_url = "itms-services://?action=download-manifest&url=https://download.example/OTP/iOS/manifest.plist";
            serverSetting.ios_version = Common.versionIOS;
            serverSetting.time_out = 300;
            serverSetting.url_server = "https://api.example/";
            serverSetting.url_server_backup = "https://secure.api.example/api/";
        }

        isRequestServerSetting = true;

        if (OnCheckRemoteCompleteEvent != null)
        {
            OnCheckRemoteCompleteEvent();
        }
    }

    /// <summary>
    /// With no network it opens a retry popup but still goes on to force a fetch. It then yields
    /// once per frame, subtracting Time.deltaTime from a 30-second budget. At 60 fps that is about
    /// 1800 frames before it stops with only a warning, so callers cannot assume serverSetting was
    /// refreshed.
    /// </summary>
    public IEnumerator WaitServerSetting()
    {
        UILayerController.Instance.ShowLoading(false);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            LPopup.OpenPopup("THÔNG BÁO", "Có lỗi khi cập nhật dữ liệu! Xin vui lòng thử lại!", ReconnectInterNet, false, -1);
        }

        // Cleared before ForceUpdate so that a flag left set by an earlier fetch cannot end this
        // wait immediately.
        isRequestServerSetting = false;
        RemoteSettings.ForceUpdate();
        float timeOut = 30.0f;
        while (!isRequestServerSetting)
        {
            timeOut -= Time.deltaTime;
            if(timeOut < 0)
            {
                XODebug.LogWarning("Load Remote Setting TImeout");
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Starts from the ServerSetting constructor defaults. HandleRemoteUpdate then changes it key
    /// by key, and RemoteSettingsUpdateCompleted resets it after a failed response.
    /// </summary>
    public ServerSetting serverSetting;
    /// <summary>
    /// Copies only the keys that are present, so absent keys keep their current values. Any
    /// exception, such as user_config JSON that JsonMapper cannot parse, skips the remaining keys
    /// and leaves the flag unset. It then opens a popup whose OK answer restarts WaitServerSetting.
    /// </summary>
    void HandleRemoteUpdate()
    {
        try
        {
            if (RemoteSettings.HasKey("url_server"))
            {
                serverSetting.url_server = RemoteSettings.GetString("url_server", "http://portal.example/");
            }

            if (RemoteSettings.HasKey("url_server_backup"))
            {
                serverSetting.url_server_backup = RemoteSettings.GetString("url_server_backup", WebServiceController.urlLogin);
            }

            if (RemoteSettings.HasKey("android_version"))
            {
                serverSetting.android_version = RemoteSettings.GetString("android_version", Common.versionAndroid);
            }

            if (RemoteSettings.HasKey("ios_version"))
            {
                serverSetting.ios_version = RemoteSettings.GetString("ios_version", Common.versionIOS);
            }

            if (RemoteSettings.HasKey("android_url"))
            {
                serverSetting.android_url = RemoteSettings.GetString("android_url", "http://portal.example/");
            }

            if (RemoteSettings.HasKey("ios_url"))
            {
                serverSetting.ios_url = RemoteSettings.GetString("ios_url", "http://portal.example/");
            }

            if (RemoteSettings.HasKey("content_download"))
            {
                serverSetting.content_download = RemoteSettings.GetString("content_download", "http://portal.example/");
            }

            if (RemoteSettings.HasKey("string_lock"))
            {
                // Writes through Instance rather than this, which is the same object only while
                // Instance resolves to this component.
                Instance.string_lock = RemoteSettings.GetString("string_lock", "http://portal.example/");
            }

            if (RemoteSettings.HasKey("string_unlock"))
            {
                Instance.string_unlock = RemoteSettings.GetString("string_unlock", "http://portal.example/");
            }

            if (RemoteSettings.HasKey("isLock"))
            {
                Instance.isLock = RemoteSettings.GetBool("isLock",false);
            }

            if (RemoteSettings.HasKey("time_out"))
            {
                serverSetting.time_out = RemoteSettings.GetInt("time_out", 300);
            }

            if (RemoteSettings.HasKey("user_config"))
            {
                // Parsed with LitJson into a new UserConfig, which replaces any earlier one.
                serverSetting.userconfig = JsonMapper.ToObject<UserConfig>(RemoteSettings.GetString("user_config"));
            }

            XODebug.LogWarning("serverSetting " + JsonUtility.ToJson(serverSetting));

            // Setting the flag here can end WaitServerSetting before the Completed callback
            // arrives.
            isRequestServerSetting = true;
        }
        catch (Exception)
        {
            LPopup.OpenPopup("THÔNG BÁO", "Có lỗi khi cập nhật dữ liệu! Xin vui lòng thử lại!", ReconnectInterNet, false, -1);
        }
        
    }

    public void ReconnectInterNet(bool isOK)
    {
        // Only a true answer restarts the wait. False leaves the settings as they are.
        if (isOK)
        {
            StartCoroutine(WaitServerSetting());
        }

    }
}

/// <summary>
/// One saved account entry inside LocalDatabase.dLocalModel. Database matches entries by userId,
/// and RemoveCurrentAccount matches them by userName.
/// </summary>
[System.Serializable]
public class DLocalModel
{
    public string userName;
    public string userId;
    public string token;
    public string OTP;
    public string lastname;
    public DateTime dateTime;
    public string deviceId;
    public string phone;
}

/// <summary>
/// Root object that is saved to and loaded from the local file. It holds the saved accounts, the
/// current account and a separate list of sub-login users.
/// </summary>
[System.Serializable]
public class LocalDatabase
{
    public List<DLocalModel> dLocalModel;
    public DLocalModel curAcc;

    public List<WSSubLoginData> users;

    public LocalDatabase()
    {
        dLocalModel = new List<DLocalModel>();
        users = new List<WSSubLoginData>();
    }

    /// <summary>
    /// Requires curAcc to be non-null. It removes the first entry with the same userName, which
    /// need not be the same instance, then clears curAcc. If nothing matches, Remove(null) removes
    /// nothing and only curAcc is cleared.
    /// </summary>
    public void RemoveCurrentAccount()
    {
        dLocalModel.Remove(dLocalModel.FirstOrDefault(a => a.userName.Equals(curAcc.userName)));

        curAcc = null;
    }

    /// <summary>
    /// Returns the stored user with us.id only if its phone and level also equal those of us. A
    /// missing id and a mismatch both return null, so callers cannot tell them apart; for example,
    /// the same id with a different level gives null.
    /// </summary>
    public WSSubLoginData GetUser(WSSubLoginData us)
    {
        //check exits
        WSSubLoginData user = users.FirstOrDefault(a => a.id.Equals(us.id));
        if (user != null)
        {
            if (!user.phone.Equals(us.phone))
            {
                return null;
            }
            if (user.level != us.level)
            {
                return null;
            }
        }
        return user;
    }

    /// <summary>
    /// Upserts by id. An existing entry is updated in place; otherwise a new object with the fields
    /// of us is appended, so the list never holds us itself. Nothing is written to disk here.
    /// </summary>
    public void AddUser(WSSubLoginData us)
    {
        //check exits
        WSSubLoginData user = users.FirstOrDefault(a => a.id.Equals(us.id));
        if (user != null)
        {
            user.id = us.id;
            user.username = us.username;
            user.displayname = us.displayname;
            user.level = us.level;
            user.phone = us.phone;
        }
        else
        {
            users.Add(new WSSubLoginData()
            {
                id = us.id,
                username = us.username,
                displayname = us.displayname,
                level = us.level,
                phone = us.phone
            });
        }
    }
}

/// <summary>
/// Server endpoints, store versions and download text. The constructor seeds defaults but leaves
/// url_server null and time_out 0 until remote settings or the failure branch assign them.
/// </summary>
[System.Serializable]
public class ServerSetting
{
    public string url_server;
    public string url_server_backup;
    public string android_version;
    public string ios_version;
    public string android_url;
    public string ios_url;
    public string content_download;
    public int time_out;

    public UserConfig userconfig;

    public ServerSetting()
    {
        url_server_backup = WebServiceController.urlLogin;
        android_version = Common.versionAndroid;
        ios_version = Common.versionIOS;
        android_url = "http://portal.example/";
        ios_url = "http://portal.example/";
        content_download = "Hiện tại đã có phiên bản mới ";
        userconfig = null;
    }
}
[System.Serializable]
public class AssetBundleSetting
{
    public string link;
    public List<AssetBundleSettingItem> data;
}
[System.Serializable]
public class AssetBundleSettingItem
{
    public string name;
    public int version;
}
[System.Serializable]
public class UserConfig
{
    public string link;
    public string id;
    public string username;
    public string displayname;
    public string level;
    public string phone;
}
