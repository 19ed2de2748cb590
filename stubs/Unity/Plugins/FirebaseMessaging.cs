// Stand-in for the Firebase.Messaging plug-in: the files name its namespace and use none of it.
namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
    }
}
