namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

using System;
using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.Common;

/// <summary>
/// Defines the <see cref="IAnchorPointIndexService" />.
/// </summary>
public interface IAnchorPointIndexService
{
    /// <summary>
    /// The GetPriceCurveAnchorPoints.
    /// </summary>
    /// <param name="curveId">The curveId<see cref="int"/>.</param>
    /// <returns>The <see cref="IObservable{List{AnchorPointDefinition}}"/>.</returns>
    IObservable<List<AnchorPointDefinition>> GetPriceCurveAnchorPoints(int curveId);
}
