/*
 * Tests LocalDatabase in memory with no scene or service. Users come from a small factory that
 * varies id, phone and level. The facts check when a stored user is found again, how adding stores
 * and replaces users, and how removing the current account matches entries.
 */
using Xunit;

public class LocalDatabaseTests
{
    static WSSubLoginData User(string id, string phone, int level)
    {
        return new WSSubLoginData { id = id, username = "u" + id, displayname = "U", phone = phone, level = level };
    }

    [Fact]
    public void GetUserOnlyWhenPhoneAndLevelStillMatch()
    {
        var db = new LocalDatabase();
        Assert.Null(db.GetUser(User("1", "09", 0)));
        db.AddUser(User("1", "09", 0));
        Assert.NotNull(db.GetUser(User("1", "09", 0)));
        // Same id but a changed phone, or on the next line a changed level, gives null.
        Assert.Null(db.GetUser(User("1", "08", 0)));
        Assert.Null(db.GetUser(User("1", "09", 1)));
    }

    [Fact]
    public void AddUserStoresACopyAndUpdatesById()
    {
        var db = new LocalDatabase();
        WSSubLoginData user = User("1", "09", 0);
        db.AddUser(user);
        user.phone = "07";
        // Changing the caller's object after AddUser leaves the stored entry as it was, so AddUser
        // keeps its own copy.
        Assert.Equal("09", db.users[0].phone);
        db.AddUser(User("1", "08", 1));
        // Adding the same id again replaces the entry in place: still one user, now with level 1.
        Assert.Single(db.users);
        Assert.Equal(1, db.users[0].level);
    }

    [Fact]
    public void RemoveCurrentAccountMatchesByUserName()
    {
        var db = new LocalDatabase();
        db.dLocalModel.Add(new DLocalModel { userName = "a", userId = "1" });
        db.dLocalModel.Add(new DLocalModel { userName = "b", userId = "2" });
        // The userId differs but the userName matches, and "b" is still removed, so entries are
        // matched by name; curAcc is then cleared.
        db.curAcc = new DLocalModel { userName = "b", userId = "other" };
        db.RemoveCurrentAccount();
        Assert.Null(db.curAcc);
        Assert.Equal("a", Assert.Single(db.dLocalModel).userName);
    }
}
