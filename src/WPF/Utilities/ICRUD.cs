using System.ComponentModel;

namespace Utilities
{
    /// <summary>
    /// The rights a user has on what a window, page or control shows; a change of one raises
    /// PropertyChanged with its name.
    /// </summary>
    public interface ICRUD : INotifyPropertyChanged
    {
        bool CanCreate { get; }
        bool CanRead { get; }
        bool CanUpdate { get; }
        bool CanDelete { get; }
    }
}
