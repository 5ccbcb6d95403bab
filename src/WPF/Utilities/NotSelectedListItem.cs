namespace Utilities
{
    /// <summary>
    /// The "nothing chosen" entry of a list; DefaultItemToNullConverter turns it into null.
    /// </summary>
    public class NotSelectedListItem
    {
    }
}
