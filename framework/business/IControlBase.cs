// The framework's interface of embedded module controls (files, user link) that reload themselves from the session.
namespace framework_business
{
    public interface IControlBase
    {
        void ReloadControl();
    }
}
