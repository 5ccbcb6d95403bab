namespace Utilities
{
    /// <summary>
    /// An item a filter can be matched against.
    /// </summary>
    public interface IIdentifiable
    {
    }

    /// <summary>
    /// A filter that tells whether an item passes it.
    /// </summary>
    public interface IFilterMatchIdentifiable
    {
        bool FilterMatch(IIdentifiable identifiable);
    }
}
