// Stand-in for the game's web service: one manual balance entry made by an administrator.
public class ManualEntry
{
    public DateTimeOffset CreationTime { get; set; }
    public string CreatorUserName { get; set; }
    public string TargetUserName { get; set; }
    public int Type { get; set; }
    public string TypeName { get; set; }
    public double Amount { get; set; }
    public string Note { get; set; }
}
