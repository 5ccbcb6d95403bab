namespace Utilities
{
    /// <summary>
    /// An item the select window shows and filters by its name.
    /// </summary>
    public interface INameAndID
    {
        string Name { get; }
    }
}
