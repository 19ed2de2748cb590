// Stand-in for the game's web service: one currency transfer between two accounts.
public class Transfer
{
    public string TransGuid { get; set; }
    public DateTimeOffset CreationTime { get; set; }
    public string Source { get; set; }
    public string Target { get; set; }
    public double Amount { get; set; }
    public double PreviousBalance { get; set; }
    public double CurrentBalance { get; set; }
    public string Note { get; set; }
    public bool Retrieved { get; set; }
}
