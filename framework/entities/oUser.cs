// The framework's user, setup, account and e-mail objects (pal_User, pal_vUserShared, pal_Setup).
using System;

namespace framework_business
{
    /// <summary>
    /// Passing an oUser to exception.HandleException logs it as "user" plus its recId, since that
    /// method reads any property named recId.
    /// </summary>
    [Serializable]
    public class oUser
    {
        public int recId { get; set; }
        public string name { get; set; } = "";
        public int userType { get; set; }
        public int mimicUserType { get; set; }
    }

    [Serializable]
    public class ovUserShared
    {
        public int recId { get; set; }
        public string name { get; set; } = "";
        public string email { get; set; } = "";
        public string userDisplay { get; set; } = "";
    }

    [Serializable]
    public class oSetup
    {
        public int recId { get; set; }
        public string code { get; set; } = "";
    }

    [Serializable]
    public class oAccount
    {
        public int recId { get; set; }
        public int surfaceItemId { get; set; }
    }

    /// <summary>
    /// communication.SendAnEmail passes fromAddress and toAddress to MailMessage, which rejects
    /// empty addresses, so the "" defaults make sending fail and return false; bccAddress is added
    /// only when not empty, and Body is sent as HTML.
    /// </summary>
    [Serializable]
    public class oEmail
    {
        public string fromAddress { get; set; } = "";
        public string toAddress { get; set; } = "";
        public string bccAddress { get; set; } = "";
        public string Body { get; set; } = "";
    }
}
