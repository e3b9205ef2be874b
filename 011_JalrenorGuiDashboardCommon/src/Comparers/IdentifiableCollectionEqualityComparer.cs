/*
 * Compares two sequences of IIdentifiable items by Id, element by element. When ignoreOrder is
 * true, both sides are sorted by Id first. The hash is only the item count, so collections that
 * compare equal always hash alike.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Comparers
{
    public class IdentifiableCollectionEqualityComparer : EqualityComparer<IEnumerable<IIdentifiable>>
    {
        private readonly bool _ignoreOrder;

        public IdentifiableCollectionEqualityComparer(bool ignoreOrder = true)
        {
            _ignoreOrder = ignoreOrder;
        }

        public override bool Equals(IEnumerable<IIdentifiable> x, IEnumerable<IIdentifiable> y)
        {
            if (x == y) return true;

            if (x == null) return false;
            if (y == null) return false;

            if (!_ignoreOrder)
                return x.SequenceEqual(y, new IdentifiableEqualityComparer());

            // Sorting both sides makes [B, A] equal [A, B]. A duplicated Id must appear equally
            // often on each side, since SequenceEqual also needs equal lengths.
            return x.OrderBy(i => i.Id).SequenceEqual(y.OrderBy(i => i.Id), new IdentifiableEqualityComparer());
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public override int GetHashCode(IEnumerable<IIdentifiable> obj) => obj.Count();
    }
}
