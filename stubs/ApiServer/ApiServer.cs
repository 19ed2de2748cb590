// Stand-in for the game's web service: HttpListener server answering the app's /api/<Code> calls.
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class ApiServer
{
    private const int OK = 1, ERROR = 2, CAPTCHA = 3, AUTHOR = 4;
    private const string Expired = "Phiên đăng nhập đã hết hạn, vui lòng đăng nhập lại!";
    private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAHgAAAAoCAAAAAAQgWH5AAAAK0lEQVR42u3NMQ0AAAwDoPo33ZpYsgcMkD6JWCwWi8VisVgsFovFYrFYfGcs0K5PRsg8wgAAAABJRU5ErkJggg==";
    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private readonly int port;
    private readonly ApiData data;
    private readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
    private readonly object gate = new object();
    private HttpListener listener;

    public ApiServer(int port, string dataPath)
    {
        this.port = port;
        data = ApiData.Load(dataPath);
    }

    public string LastCode { get; private set; }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    public static string ComputeOtp(DateTime utc, string userName, string deviceId, string otpSeed, string secretKey)
    {
        string input = utc.ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture) + userName + deviceId + "_" + otpSeed + secretKey;
        byte[] hash = MD5.HashData(Encoding.ASCII.GetBytes(input));
        string result = Math.Abs((long)BitConverter.ToInt32(hash, 0)).ToString().PadLeft(8, '0');
        return result.Substring(0, 8);
    }

    public void Start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        try
        {
            listener?.Close();
        }
        catch (Exception)
        {
        }
    }

    private void Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => Serve(context));
        }
    }

    private void Serve(HttpListenerContext context)
    {
        int status = 500;
        string body = "";
        try
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath;
            string code = path.StartsWith("/api/") ? path.Substring(5).Trim('/') : "";
            var form = ReadForm(request);
            string auth = request.Headers["Authorization"] ?? "";
            lock (gate)
            {
                Account caller = auth.StartsWith("Bearer ") && tokens.TryGetValue(auth.Substring(7).Trim(), out var found) ? found : null;
                (status, body) = Handle(code, request.HttpMethod, request.QueryString, form, caller);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine($"Request failed: {e.Message}");
        }
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
        }
    }

    private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (!request.HasEntityBody)
        {
            return form;
        }
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        foreach (string pair in reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    private (int, string) Handle(string code, string method, NameValueCollection query, Dictionary<string, string> f, Account caller)
    {
        if (code == "GetAllAgent")
        {
            return (200, Serialize(data.Accounts.Where(a => a.IsAgent).Select(a => new { tenantId = 1, name = a.DisplayName, userName = a.UserName, emailAddress = "", phoneNumber = a.Phone, address = "", Level = 1 })));
        }
        if (code == "GetLogAgent" && method == "GET")
        {
            return caller == null ? (401, "") : (200, Serialize(Page(data.Transfers.Where(t => t.Source == caller.UserName || t.Target == caller.UserName).OrderByDescending(t => t.CreationTime).Select(HistoryDto), query["pageNum"], query["pageSize"])));
        }
        string body = code switch
        {
            "Login" => Login(f, false),
            "LoginSub" => Login(f, true),
            "ConfirmPhoneNumber" => ConfirmPhone(f),
            "LoginOTP" => LoginOtp(f, false),
            "LoginOTPSub" => LoginOtp(f, true),
            "GetServerTimeFirstLogin" or "GetServerTimeLogin" => GetServerTime(f),
            "SignOut" => SignOut(f),
            "FindUser" => Find(F(f, "userName"), false),
            "FindAgent" => Find(F(f, "agentName"), true),
            "TransferGOToUser" => TransferGo(f, caller, false),
            "TransferGOToAgent" => TransferGo(f, caller, true),
            "GetLogAgent" => Log(f, false),
            "GetLogAgentManual" => Log(f, true),
            "LockUser" => LockUser(f, caller),
            "RetrieveTransfer" => Retrieve(f, caller),
            "SaveUserInfoMobile" => SaveUserInfo(f),
            _ => null,
        };
        return body == null ? (404, "") : (200, body);
    }

    private string Login(Dictionary<string, string> f, bool sub)
    {
        if (F(f, "IsFacebooklogin").Equals("true", StringComparison.OrdinalIgnoreCase))
        {
            var fb = F(f, "FacebookToken") == "" ? null : data.Accounts.FirstOrDefault(a => a.Facebook);
            return fb == null ? Env(1, ERROR, "Đăng nhập Facebook thất bại", "") : LoginResult(fb, F(f, "DeviceId"), sub);
        }
        var acc = ByName(F(f, "UserName"));
        if (acc == null)
        {
            return Env(1, ERROR, "Sai tên đăng nhập hoặc mật khẩu", "");
        }
        if (acc.WantsCaptcha && !string.Equals(F(f, "StrOtp"), acc.CaptchaCode, StringComparison.OrdinalIgnoreCase))
        {
            acc.CaptchaCode = MakeCode("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 4);
            Announce($"Captcha for {acc.UserName}", acc.CaptchaCode);
            return Env(111, CAPTCHA, "Vui lòng nhập mã xác nhận", BlankPng);
        }
        if (acc.Password != F(f, "Password"))
        {
            acc.WantsCaptcha = true;
            acc.CaptchaCode = null;
            return Env(1, ERROR, "Sai tên đăng nhập hoặc mật khẩu", "");
        }
        acc.WantsCaptcha = false;
        acc.CaptchaCode = null;
        return LoginResult(acc, F(f, "DeviceId"), sub);
    }

    private string LoginResult(Account acc, string deviceId, bool sub)
    {
        if (acc.ConfirmPhone && !acc.ConfirmedDevices.Contains(deviceId))
        {
            return Env(0, AUTHOR, "Vui lòng xác nhận số điện thoại", new { img = EncryptedImage(), UserId = acc.Id });
        }
        int check = sub || acc.Sms ? 1 : 0;
        if (check == 1)
        {
            acc.SmsCode = MakeCode("0123456789", 6);
            Announce($"SMS code for {acc.UserName}", acc.SmsCode);
        }
        return Env(0, OK, "Thành công", new { SecretKey = acc.SecretKey, Username = acc.UserName, UserId = acc.Id, Check = check, OldCode = "", PhoneNumber = acc.Phone });
    }

    private string ConfirmPhone(Dictionary<string, string> f)
    {
        var acc = ById(F(f, "Userid"));
        if (acc == null || F(f, "code") != acc.Phone)
        {
            return Env(1, ERROR, "Số điện thoại không đúng", "");
        }
        acc.ConfirmedDevices.Add(F(f, "DeviceId"));
        return LoginResult(acc, F(f, "DeviceId"), false);
    }

    private string LoginOtp(Dictionary<string, string> f, bool sub)
    {
        var acc = ById(F(f, "Userid"));
        if (acc == null || acc.SmsCode == null || F(f, "Code") != acc.SmsCode)
        {
            return Env(1, ERROR, "Mã OTP không đúng", "");
        }
        acc.SmsCode = null;
        return sub ? ServerTime(acc, F(f, "DeviceId")) : Env(0, OK, "Thành công", "");
    }

    private string GetServerTime(Dictionary<string, string> f)
    {
        var acc = ById(F(f, "UserId"));
        return acc == null || F(f, "SecretKey") != acc.SecretKey ? Env(1, ERROR, Expired, "") : ServerTime(acc, F(f, "DeviceId"));
    }

    private string ServerTime(Account acc, string deviceId)
    {
        acc.LastDeviceId = deviceId;
        string token = Guid.NewGuid().ToString("N");
        tokens[token] = acc;
        return Env(0, OK, "Thành công", new { time = JsonDate(DateTimeOffset.UtcNow), otp = acc.OtpSeed, lastname = acc.DisplayName, authorizeToken = token, money = acc.Balance, isAgent = acc.IsAgent, islock = acc.IsLock });
    }

    private string SignOut(Dictionary<string, string> f)
    {
        var acc = ById(F(f, "UserId"));
        if (acc != null && F(f, "SecretKey") == acc.SecretKey)
        {
            acc.SecretKey = Guid.NewGuid().ToString("N");
        }
        return Env(0, OK, "Đăng xuất thành công", "");
    }

    private string Find(string name, bool agent)
    {
        var acc = data.Accounts.FirstOrDefault(a => a.UserName == name && a.IsAgent == agent);
        object inner = acc == null
            ? new { error = 1, message = "Tài khoản không tồn tại", data = (object)null }
            : new { error = 0, message = "Thành công", data = (object)new { level = agent ? 1 : 0, userId = acc.Id } };
        return Env(0, OK, "Thành công", inner);
    }

    private string TransferGo(Dictionary<string, string> f, Account caller, bool toAgent)
    {
        if (caller == null)
        {
            return Env(1, ERROR, Expired, "");
        }
        string id = F(f, "EffectedUserID"), name = F(f, "EffectedUserName");
        var target = toAgent
            ? data.Accounts.FirstOrDefault(a => a.IsAgent && a.UserName == name)
            : data.Accounts.FirstOrDefault(a => !a.IsAgent && (id != "" ? a.Id == id : a.UserName == name));
        if (target == null || target == caller)
        {
            return Env(1, ERROR, "Tài khoản không tồn tại", "");
        }
        if (!double.TryParse(F(f, "Amount"), NumberStyles.Float, CultureInfo.InvariantCulture, out double amount) || amount <= 0)
        {
            return Env(1, ERROR, "Số tiền không hợp lệ", "");
        }
        var now = DateTime.UtcNow;
        string otp = F(f, "Otp");
        if (otp != CallerOtp(caller, now) && otp != CallerOtp(caller, now.AddMinutes(-1)))
        {
            return Env(1, ERROR, "Mã OTP không đúng", "");
        }
        if (caller.Balance < amount)
        {
            return Env(1, ERROR, "Số dư không đủ", "");
        }
        data.Transfers.Add(new Transfer { TransGuid = Guid.NewGuid().ToString("D"), CreationTime = DateTimeOffset.UtcNow, Source = caller.UserName, Target = target.UserName, Amount = amount, PreviousBalance = caller.Balance, CurrentBalance = caller.Balance - amount, Note = F(f, "Note") });
        caller.Balance -= amount;
        target.Balance += amount;
        return Env(0, OK, "Chuyển tiền thành công", new { moneyAdd = 0, moneyDeduct = (long)amount, userMoney = caller.Balance });
    }

    private string Log(Dictionary<string, string> f, bool manual)
    {
        var acc = ById(F(f, "UserId"));
        if (acc == null || F(f, "SecretKey") != acc.SecretKey)
        {
            return Env(1, ERROR, Expired, "");
        }
        int.TryParse(F(f, "Type"), out int type);
        var rows = manual
            ? data.ManualEntries.Where(m => m.TargetUserName == acc.UserName && m.Type == type).OrderByDescending(m => m.CreationTime).Select(ManualDto)
            : data.Transfers.Where(t => Matches(t, acc, type)).OrderByDescending(t => t.CreationTime).Select(HistoryDto);
        return Env(0, OK, "Thành công", Page(rows, F(f, "PageNum"), F(f, "pageSize")));
    }

    private bool Matches(Transfer t, Account acc, int type)
    {
        bool outgoing = t.Source == acc.UserName, incoming = t.Target == acc.UserName;
        bool otherAgent = ByName(outgoing ? t.Target : t.Source)?.IsAgent == true;
        return type switch
        {
            1 => outgoing && otherAgent,
            2 => incoming && otherAgent,
            3 => outgoing && !otherAgent,
            4 => incoming && !otherAgent,
            _ => false,
        };
    }

    private string LockUser(Dictionary<string, string> f, Account caller)
    {
        if (caller == null)
        {
            return Env(1, ERROR, Expired, "");
        }
        caller.IsLock = F(f, "lockUser").Equals("true", StringComparison.OrdinalIgnoreCase);
        return Env(0, OK, caller.IsLock ? "Khóa tài khoản thành công" : "Mở khóa tài khoản thành công", "");
    }

    private string Retrieve(Dictionary<string, string> f, Account caller)
    {
        if (caller == null)
        {
            return Env(1, ERROR, Expired, "");
        }
        var t = data.Transfers.FirstOrDefault(x => string.Equals(x.TransGuid, F(f, "TransGuid"), StringComparison.OrdinalIgnoreCase) && x.Source == caller.UserName && !x.Retrieved);
        if (t == null)
        {
            return Env(1, ERROR, "Không tìm thấy giao dịch", "");
        }
        var target = ByName(t.Target);
        if (target == null || target.Balance < t.Amount)
        {
            return Env(1, ERROR, "Số dư người nhận không đủ để thu hồi", "");
        }
        target.Balance -= t.Amount;
        caller.Balance += t.Amount;
        t.Retrieved = true;
        return Env(0, OK, "Thu hồi giao dịch thành công", "");
    }

    private string SaveUserInfo(Dictionary<string, string> f)
    {
        Console.WriteLine("SaveUserInfoMobile: " + string.Join(", ", f.Select(p => $"{p.Key}={p.Value}")));
        return Env(0, OK, "Thành công", "");
    }

    private object HistoryDto(Transfer t) => new { CreationTime = JsonDate(t.CreationTime), SourceUserName = Label(t.Source), TargetUserName = Label(t.Target), t.PreviousBalance, AmountChange = t.Amount, t.CurrentBalance, t.Note, TransGUID = t.TransGuid };

    private object ManualDto(ManualEntry m) => new { CreationTime = JsonDate(m.CreationTime), m.CreatorUserName, m.TargetUserName, TransactionManualTypeName = m.TypeName, m.Amount, m.Note };

    private static object Page(IEnumerable<object> rows, string pageNum, string pageSize)
    {
        var all = rows.ToList();
        int num = int.TryParse(pageNum, out int n) && n > 0 ? n : 1;
        int size = int.TryParse(pageSize, out int s) && s > 0 ? s : 10;
        return new { Count = all.Count, Entities = all.Skip((num - 1) * size).Take(size).ToList() };
    }

    private string CallerOtp(Account acc, DateTime utc) => ComputeOtp(utc, acc.UserName, acc.LastDeviceId, acc.OtpSeed, acc.SecretKey);

    private string Label(string userName) => ByName(userName)?.IsAgent == true ? userName : userName + " (U)";

    private Account ByName(string userName) => data.Accounts.FirstOrDefault(a => a.UserName == userName);

    private Account ById(string id) => data.Accounts.FirstOrDefault(a => a.Id == id);

    private static string F(Dictionary<string, string> f, string key) => f.TryGetValue(key, out var v) ? v : "";

    private static string JsonDate(DateTimeOffset time) => $"/Date({time.ToUnixTimeMilliseconds()})/";

    private static string Serialize(object value) => JsonSerializer.Serialize(value, JsonOptions);

    private static string Env(int error, int status, string message, object payload) => Serialize(new { error, message, status, data = payload as string ?? Serialize(payload) });

    private void Announce(string what, string code)
    {
        LastCode = code;
        Console.WriteLine($"{what}: {code}");
    }

    private static string MakeCode(string alphabet, int length)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            sb.Append(alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]);
        }
        return sb.ToString();
    }

    private static string EncryptedImage()
    {
        using var des = TripleDES.Create();
        byte[] key = MD5.HashData(Encoding.UTF8.GetBytes("YOUR_APP_DECODE_KEY"));
        des.Key = key.Concat(key.Take(8)).ToArray();
        return Convert.ToBase64String(des.EncryptEcb(Encoding.UTF8.GetBytes(BlankPng), PaddingMode.PKCS7));
    }
}
