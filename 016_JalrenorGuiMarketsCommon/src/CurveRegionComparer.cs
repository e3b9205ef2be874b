namespace Jalrenor.Gui.Markets.Common
{
    using System.Collections.Generic;
    using Jalrenor.Gui.Common.Extensions;
    using DataContracts.Curve;

    /// <summary>
    /// Provides the comparison necessary to sort the CurveRegion collection in GlobalTimeZones on the control.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IComparer&lt;Jalrenor.DataContracts.Curve.CurveRegion&gt;" />
    public class CurveRegionComparer : IComparer<CurveRegion>
    {
        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>A negative integer if x &lt; y, zero if x == y or a positive integer if x &gt; y</returns>
        public int Compare(CurveRegion x, CurveRegion y)
        {
            // Equal regions must return zero before the fixed order below is applied.
            if (x == y)
            {
                return 0;
            }
            // Fixed order: Asia, then Americas, then Europe, then any other region.
            if (x == CurveRegion.Asia)
            {
                return -1;
            }
            if (x == CurveRegion.Americas)
            {
                return y == CurveRegion.Asia ? 1 : -1;
            }
            if (x == CurveRegion.Europe)
            {
                return y.In(CurveRegion.Asia, CurveRegion.Americas) ? 1 : -1;
            }

            // Any region outside the three named ones sorts after them.
            return 1;
        }
    }
}
