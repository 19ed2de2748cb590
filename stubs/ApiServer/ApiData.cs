// Stand-in for the game's web service: the data file model (accounts, transfers, manual entries).
using System.Text.Json;

public class ApiData
{
    public List<Account> Accounts { get; set; } = new List<Account>();
    public List<Transfer> Transfers { get; set; } = new List<Transfer>();
    public List<ManualEntry> ManualEntries { get; set; } = new List<ManualEntry>();

    public static ApiData Load(string path)
    {
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        return JsonSerializer.Deserialize<ApiData>(File.ReadAllText(path), options) ?? new ApiData();
    }
}
