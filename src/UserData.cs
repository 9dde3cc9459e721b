using System;

/// <summary>
/// The player signed in.
/// </summary>
public class UserData
{
    public static UserData instance = new UserData();

    public User userdata = new User();

    [Serializable]
    public class User
    {
        public string username;
        public string usercredit;
    }
}
