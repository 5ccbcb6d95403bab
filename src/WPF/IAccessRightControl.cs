using Utilities;

namespace WPF
{
    /// <summary>
    /// A window, page or control whose inputs follow the user's rights.
    /// </summary>
    public interface IAccessRightControl
    {
        ICRUD Access { get; set; }
    }
}
