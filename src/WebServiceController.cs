using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends the game's web service requests as coroutines and raises OnWebServiceResponse on the
/// frame loop with the answer.
/// </summary>
public class WebServiceController : MonoBehaviour
{
    public static WebServiceController Instance;

    public static string urlLogin = "https://secure.api.example/api/";

    public string token;
    public string tokenDevice;
    public string dataGame;

    public delegate void WebServiceResponseDelegate(WebServiceCode.Code code, WebServiceStatus.Status status, string data, string baseData);

    public event WebServiceResponseDelegate OnWebServiceResponse;

    void Awake()
    {
        Instance = this;
    }

    public void SendPostRequest(WebServiceCode.Code code, BaseRequest request, bool isShowError = true)
    {
        StartCoroutine(Send(code, UnityWebRequest.Post(urlLogin + code, request.GetWWWForm()), false, isShowError));
    }

    /// <summary>
    /// dataGame is added to the address as the query.
    /// </summary>
    public void SendGetRequest(WebServiceCode.Code code, bool isShowError)
    {
        StartCoroutine(Send(code, UnityWebRequest.Get(urlLogin + code + dataGame), true, isShowError));
    }

    /// <summary>
    /// Posts the form and raises nothing with the answer.
    /// </summary>
    public void SendPostRequest(string url, WWWForm form)
    {
        StartCoroutine(Send(WebServiceCode.Code.Error, UnityWebRequest.Post(url, form), false, false, false));
    }

    /// <summary>
    /// A POST answer is the envelope {error, message, status, data}; a GET answer is the raw JSON,
    /// raised as both data and baseData.
    /// </summary>
    private IEnumerator Send(WebServiceCode.Code code, UnityWebRequest www, bool isGet, bool isShowError, bool isRaise = true)
    {
        if (!string.IsNullOrEmpty(token))
        {
            www.SetRequestHeader("Authorization", "Bearer " + token);
        }
        yield return www.SendWebRequest();

        WebServiceStatus.Status status = WebServiceStatus.Status.OK;
        string data = "";
        string baseData = "";
        if (www.isNetworkError)
        {
            status = WebServiceStatus.Status.INTERNET_ERROR;
        }
        else if (www.isHttpError)
        {
            status = WebServiceStatus.Status.SERVER_EXCEPTION;
        }
        else if (isGet)
        {
            data = baseData = www.downloadHandler.text;
        }
        else
        {
            baseData = www.downloadHandler.text;
            WSBaseResponseData response = JsonUtility.FromJson<WSBaseResponseData>(baseData);
            status = (WebServiceStatus.Status)response.status;
            data = response.data;
        }
        XODebug.Log(code + " " + status + " " + baseData + " " + www.error);
        www.Dispose();

        if (!isRaise)
        {
            yield break;
        }
        if (status != WebServiceStatus.Status.OK && isShowError)
        {
            ServerErrorController.ShowServerError(status);
        }
        if (OnWebServiceResponse != null)
        {
            OnWebServiceResponse(code, status, data, baseData);
        }
    }
}
