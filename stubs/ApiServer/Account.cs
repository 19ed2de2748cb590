// Stand-in for the game's web service: one account from the data file plus its in-memory state.
using System.Text.Json.Serialization;

public class Account
{
    public string Id { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public string Phone { get; set; }
    public string DisplayName { get; set; }
    public bool IsAgent { get; set; }
    public double Balance { get; set; }
    public string OtpSeed { get; set; }
    public bool Sms { get; set; }
    public bool ConfirmPhone { get; set; }
    public bool Facebook { get; set; }
    public string SecretKey { get; set; }

    [JsonIgnore] public bool WantsCaptcha { get; set; }
    [JsonIgnore] public string CaptchaCode { get; set; }
    [JsonIgnore] public string SmsCode { get; set; }
    [JsonIgnore] public HashSet<string> ConfirmedDevices { get; } = new HashSet<string>();
    [JsonIgnore] public string LastDeviceId { get; set; } = "";
    [JsonIgnore] public bool IsLock { get; set; }
}
