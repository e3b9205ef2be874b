namespace Jalrenor.Gui.Common.Extensions;

public static class ObservableCollectionExtensions
{
    /// <summary>
    /// Adds the items one by one, so a bound collection raises one change per item.
    /// </summary>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
    }
}
