namespace Jalrenor.Gui.Common;

/// <summary>
/// Two sequences are equal when they hold equal items in the same order.
/// </summary>
public class CollectionEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
{
    public bool Equals(IEnumerable<T>? x, IEnumerable<T>? y) =>
        ReferenceEquals(x, y) || (x != null && y != null && x.SequenceEqual(y));

    public int GetHashCode(IEnumerable<T> obj) =>
        obj.Aggregate(17, (hash, item) => hash * 31 + (item?.GetHashCode() ?? 0));
}
