/*
 * Latest live price for one tenor on one linked curve. The tenor and curve are fixed at
 * construction, while mid price, direction, staleness and timestamp are updated in place.
 */
using System;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Models
{
    public class LivePriceInfo
    {
        public LivePriceInfo(ITenor tenor, LinkedCurve linkedCurve)
        {
            Tenor = tenor;
            // The linked curve is exposed under the name CurveId.
            CurveId = linkedCurve;
        }

        public LinkedCurve CurveId { get; }
        public ITenor Tenor { get; }
        public double? MidPrice { get; set; }
        public PriceDirection PriceDirection { get; set; }
        public bool IsStale { get; set; }
        public DateTime? Timestamp { get; set; }
    }
}
