/// <summary>
/// Status codes sent with web service responses; LHistory counts only OK as success.
/// </summary>
public class WebServiceStatus
{
    public enum Status
    {
        OK = 1,
        ERROR = 2,
        CAPTCHA = 3,
        AUTHOR = 4,
        AUTHORIZATION_EXCEPTION = 100,
        SERVER_EXCEPTION = 101,
        INTERNET_ERROR = 102,
    }
}
