// The framework's age value (whole years between two dates).
namespace framework_library
{
    public class oAge
    {
        public int years { get; set; }
    }
}
