/*
 * Treats two IIdentifiable values as equal when they are the same reference, or both non-null with
 * equal Id. The hash uses Id alone, which keeps it consistent with Equals.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Comparers
{
    public class IdentifiableEqualityComparer : EqualityComparer<IIdentifiable>
    {
        public override bool Equals(IIdentifiable x, IIdentifiable y)
        {
            if (x == y) return true;

            if (x == null) return false;
            if (y == null) return false;

            return x.Id == y.Id;
        }

        public override int GetHashCode(IIdentifiable obj) => obj.Id.GetHashCode();
    }
}
