/*
 * Orders curve groups by where their Id appears in a supplied list. Listed groups come before
 * unlisted ones, unlisted groups fall back to ascending Id, and a null group sorts first.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Markets.Common.Comparers;

public class CurveGroupIdSequenceComparer(IList<int> order) : IComparer<CurveGroup>
{
    public int Compare(CurveGroup x, CurveGroup y)
    {
        if (x == y) return 0;

        if (x == null) return -1;
        if (y == null) return 1;

        int xIndex = order.IndexOf(x.Id);
        int yIndex = order.IndexOf(y.Id);

        if (xIndex != -1 && yIndex != -1)
        {
            if (xIndex < yIndex) return -1;
            if (xIndex > yIndex) return 1;

            return 0;
        }

        // Example with order [7, 3]: group 3 sorts before group 7, and unlisted group 5 sorts
        // after both.
        if (xIndex != -1 && yIndex == -1) return -1;
        if (xIndex == -1 && yIndex != -1) return 1;

        if (x.Id < y.Id) return -1;
        if (x.Id > y.Id) return 1;

        return 0;
    }
}
