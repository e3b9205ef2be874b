/*
 * Carries the filter label and the curve group ids to filter by, as published by the curve group
 * selection service.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.CurveSettings.Services
{
    public class CurveGroupFilterArgs
    {
        public CurveGroupFilterArgs(string filterText, IList<int> curveGroupIds)
        {
            FilterText = filterText;
            CurveGroupIds = curveGroupIds;
        }

        public string FilterText { get; }
        public IList<int> CurveGroupIds { get; }
    }
}
