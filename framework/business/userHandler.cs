// The framework's user helper; only its user-type enum is used (values as the literal userType tests in src/).
namespace framework_business
{
    public static class userHandler
    {
        public enum userTypes { Student = 1, SuperUser = 5 }
    }
}
